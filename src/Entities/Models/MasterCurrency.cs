using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The exchange rates in force from EffectiveFrom.
    /// </summary>
    public class MasterCurrency : BaseMasterEntity, IEffectiveFrom
    {
        public DateTime EffectiveFrom { get; set; }
        public decimal Dollar { get; set; }
        public decimal Euro { get; set; }
        public decimal EuroPP { get; set; }
    }
}
