using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The range of discount allowed on a quotation type, in effect from a date.
    /// </summary>
    public class MasterDiscount : BaseMasterEntity, IEffectiveFrom
    {
        public string SeedingQuotationTypeValue { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public decimal MinDiscount { get; set; }
        public decimal MaxDiscount { get; set; }
    }
}
