/*
 * Holds a customer record with its contact people, attachments and approval steps. Each child row
 * points back to the customer through MasterCustomerId. The customer refers to other masters only
 * by id and has no navigation properties to them. It carries two separate approvals, the customer
 * master and its payment terms, each with its own status and waiting employee.
 */
using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A customer. The places, organisation, terms, plant and container it names are kept by id; the employees
    /// its two approvals wait for (the customer master and its payment terms) are MasterEmployee ids.
    /// </summary>
    public class MasterCustomer : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
        public string CustomerCode { get; set; }
        public string SAPNo { get; set; }
        public string BillingAddress { get; set; }
        public string ShippingAddress { get; set; }
        public string Address2 { get; set; }
        public string RegisteredOfficeAddress { get; set; }
        public string PhysicalAddress { get; set; }
        public string GSTAddress { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string WEB { get; set; }
        public string Note { get; set; }
        public DateTime? CreationDate { get; set; }
        /// <summary>
        /// Country, state, district, branch and sales office are non-nullable ints, so every stored
        /// customer carries a value for each. City, the terms, application, industry, container,
        /// dispatch plant and tax class may be null.
        /// </summary>
        public int MasterCountryId { get; set; }
        public int MasterStateId { get; set; }
        public int MasterDistrictId { get; set; }
        public int? MasterCityId { get; set; }
        public int MasterBranchId { get; set; }
        public int MasterSalesOfficeId { get; set; }
        public int? MasterDeliveryTermId { get; set; }
        public int? MasterGstTermId { get; set; }
        public int? MasterFrieghtTermId { get; set; }
        public int? MasterTransporterTermId { get; set; }
        /// <summary>
        /// Three separate payment-term ids are held side by side, and nothing in this class relates
        /// them to one another.
        /// </summary>
        public int? MasterPaymentTermId { get; set; }
        public int? CurrentMasterPaymentTermId { get; set; }
        public int? ProposedMasterPaymentTermId { get; set; }
        public int? MasterApplicationId { get; set; }
        public int? MasterIndustryTypeId { get; set; }
        public int? MasterContainerNumberId { get; set; }
        public int? MasterDispatchPlantId { get; set; }
        public int? MasterTaxClassId { get; set; }
        public string SeedingCustomerTypeValue { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
        public string SeedingCustomerCategoryValue { get; set; }
        public string SeedingCompanyTypeValue { get; set; }
        /// <summary>
        /// PF, the country factors and the discounts are strings here, as they are on
        /// MasterContainerNumber, so any arithmetic on them must parse them first.
        /// </summary>
        public string PF { get; set; }
        public string CountryFactorUnits { get; set; }
        public string CountryFactorSpare { get; set; }
        public string DiscountSpare { get; set; }
        public string DiscountUnit { get; set; }
        public string PanNo { get; set; }
        public string GstNo { get; set; }
        public string ApproximateTurnOver { get; set; }
        public string MachineManufacturedType { get; set; }
        public string BuyingFromName { get; set; }
        public string ShortVisitReport { get; set; }
        public string CustomerCompetitor { get; set; }
        public string DesiredCreditLimit { get; set; }
        public DateTime? VisitedDate { get; set; }
        public string VisitedByName { get; set; }
        /// <summary>
        /// Credit bureau data is stored as one text column, and this class gives it no structure.
        /// </summary>
        public string CreditBureauJson { get; set; }
        public string BillingAmount { get; set; }
        public string CreditLimit { get; set; }
        public string AccountingDescription { get; set; }
        /// <summary>Where the customer master's approval stands (an ApprovalStatus), and whom it waits for.</summary>
        public string SeedingApprovalStatusValue { get; set; }
        public int? WaitingEmployeeId { get; set; }
        /// <summary>Where the payment terms' approval stands, and whom it waits for.</summary>
        public string PaymentApprovalStatusValue { get; set; }
        /// <summary>
        /// The payment approval has its own waiting employee, so the two approvals can wait for
        /// different people at the same time.
        /// </summary>
        public int? PaymentTypeWaitingEmployeeId { get; set; }
        /// <summary>The employee who approved it last.</summary>
        public int? ApprovedById { get; set; }
        /// <summary>
        /// Contact people and attachments are child collections keyed back by MasterCustomerId.
        /// </summary>
        public List<MasterCustomerContactInformation> CustomerContactInformation { get; set; }
        public List<MasterCustomerAttachment> Attachments { get; set; }
    }

    /// <summary>
    /// A contact person of a customer, with a name, mobile number and e-mail, plus who stored the
    /// row and when.
    /// </summary>
    public class MasterCustomerContactInformation
    {
        public int Id { get; set; }
        public int MasterCustomerId { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>
    /// Adds only the customer link and a creation date to the shared attachment fields.
    /// </summary>
    public class MasterCustomerAttachment : DocumentAttachment
    {
        public int MasterCustomerId { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>
    /// One step of a customer's approval: who acted (FromEmployeeId, a MasterEmployee id), what they did, and
    /// whom the customer went to.
    /// </summary>
    public class MasterCustomerApprovalHistory : ApprovalHistory
    {
        /// <summary>
        /// Ties the step to its customer; the event, status, from and to employees, remarks and
        /// date come from ApprovalHistory.
        /// </summary>
        public int MasterCustomerId { get; set; }
        public string CustomerAprovalTypeValue { get; set; }
        /// <summary>
        /// Nullable, so a step can be stored without recording who created it.
        /// </summary>
        public int? CreatedBy { get; set; }
    }
}
