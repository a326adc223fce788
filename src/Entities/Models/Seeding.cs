using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A row of a fixed list: records elsewhere keep its Code (in their Seeding...Value fields);
    /// Value is the text that is shown.
    /// </summary>
    public abstract class SeedingEntity
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
    }

    public class SeedingCustomerType : SeedingEntity { }
    public class SeedingData : SeedingEntity { }
    public class SeedingLinkCategory : SeedingEntity { }
    public class SeedingLinkType : SeedingEntity { }
    public class SeedingMasterType : SeedingEntity { }
    public class SeedingOEFType : SeedingEntity { }
    public class SeedingPaymentTermType : SeedingEntity { }
    public class SeedingQuotationType : SeedingEntity { }
    public class SeedingTextRequiredOnInvoice : SeedingEntity { }

    /// <summary>
    /// Customer categories can also be edited, with the edit lock of the masters.
    /// </summary>
    public class SeedingCustomerCategory : BaseMasterEntity
    {
        public string Code { get; set; }
        public string Value { get; set; }
    }
}
