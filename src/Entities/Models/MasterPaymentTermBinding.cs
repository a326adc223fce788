using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A payment term bound to a payment term type.
    /// </summary>
    public class MasterPaymentTermBinding : BaseMasterEntity
    {
        public int MasterPaymentTermId { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
    }
}
