using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A container number with the commercial terms that go with it. The delivery and freight
    /// terms are masters of their own, kept here by id.
    /// </summary>
    public class MasterContainerNumber : BaseMasterEntity
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string SeedingCustomerTypeValue { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
        public int? MasterDeliveryTermId { get; set; }
        public int? MasterFrieghtTermId { get; set; }
        public string PF { get; set; }
        public string Remark { get; set; }
        public string CountryFactorSpare { get; set; }
        public string CountryFactorUnits { get; set; }
        public string DiscountSpare { get; set; }
        public string DiscountUnit { get; set; }
    }
}
