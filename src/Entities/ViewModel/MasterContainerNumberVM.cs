using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    public class CreateMasterContainerNumberVM
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string SeedingCustomerTypeValue { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
        /// <summary>The delivery and freight terms by name, as the Excel sheet gives them.</summary>
        public string DeliveryTerm { get; set; }
        public string FrieghtTerm { get; set; }
        public int? MasterDeliveryTermId { get; set; }
        public int? MasterFrieghtTermId { get; set; }
        public string PF { get; set; }
        public string Remark { get; set; }
        public string CountryFactorSpare { get; set; }
        public string CountryFactorUnits { get; set; }
        public string DiscountSpare { get; set; }
        public string DiscountUnit { get; set; }
        /// <summary>The sheet's OverWrite flag: 0 refuses a row that exists, 2 adds missing terms.</summary>
        public string IsOverWrite { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditMasterContainerNumberVM : CreateMasterContainerNumberVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class ViewMasterContainerNumberVM : CreateMasterContainerNumberVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the uploaded sheet under its column names, with its row number and what became of it.
    /// </summary>
    public class BulkMasterContainerNumberVM
    {
        public string OverWrite { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string CustomerType { get; set; }
        public string PaymentTermType { get; set; }
        public string DeliveryTerm { get; set; }
        public string FrieghtTerm { get; set; }
        public string PF { get; set; }
        public string Remark { get; set; }
        public string CountryFactorSpare { get; set; }
        public string CountryFactorUnits { get; set; }
        public string DiscountSpare { get; set; }
        public string DiscountUnit { get; set; }
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkMasterContainerResponseVM
    {
        public List<BulkMasterContainerNumberVM> SuccessList { get; set; }
        public List<BulkMasterContainerNumberVM> FailedList { get; set; }
    }
}
