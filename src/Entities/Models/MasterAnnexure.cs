using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The annexure text of quotations, in effect from a date.
    /// </summary>
    public class MasterAnnexure : BaseMasterEntity, IEffectiveFrom
    {
        public string Description { get; set; }
        public DateTime EffectiveFrom { get; set; }
    }
}
