using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A payment term of one payment term type (the seeding list's value, stored as it is).
    /// </summary>
    public class MasterPaymentTerm : BaseMasterEntity
    {
        public string Code { get; set; }
        public string Term { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
    }
}
