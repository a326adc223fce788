/*
 * Defines the data shapes that customer requests and responses carry, and uses ASP.NET Core's
 * IFormFile for uploaded files. LogUpdateVM holds audit stamps, and CustomerDetailVM adds the
 * stored customer fields on top of it. Two branches extend CustomerDetailVM: MasterCustomerVM adds
 * the display names for reading, and CreateMasterCustomerVM, with EditMasterCustomerVM below it,
 * adds text names next to the ids for writing. Bulk upload rows are all text and come back split
 * into a success list and a failed list. The remaining types are small carriers for filters,
 * approval steps, attachments, contacts, validation results and mail data.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>Who made a record and when, and who changed it last.</summary>
    public class LogUpdateVM
    {
        /// <summary>
        /// All three audit values are nullable, so a record built without them holds null rather
        /// than 0 or DateTime.MinValue; MasterAttachmentVM also inherits these stamps.
        /// </summary>
        public int? CreatedById { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? UpdatedById { get; set; }
    }

    /// <summary>The fields of a customer that are stored as they are given.</summary>
    public class CustomerDetailVM : LogUpdateVM
    {
        /// <summary>
        /// Every type that extends this one shares these fields, so adding or renaming one changes
        /// MasterCustomerVM, CreateMasterCustomerVM and EditMasterCustomerVM together.
        /// </summary>
        public string Name { get; set; }
        public string CustomerCode { get; set; }
        public string SAPNo { get; set; }
        public string BillingAddress { get; set; }
        public string ShippingAddress { get; set; }
        public string Address2 { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string WEB { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// CreationDate is a separate property from the inherited CreatedDate, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public DateTime? CreationDate { get; set; }
        /// <summary>
        /// The country, state, district, branch and sales office ids are plain int and hold 0 when
        /// a request leaves them out; the other ids are int? and hold null instead.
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
        public int? MasterPaymentTermId { get; set; }
        /// <summary>
        /// Three payment term ids sit side by side (the term itself, the current one and the
        /// proposed one), and CreateMasterCustomerVM mirrors them with the PaymentTerm,
        /// CurrentPaymentTerm and ProposedPaymentTerm names.
        /// </summary>
        public int? CurrentMasterPaymentTermId { get; set; }
        public int? ProposedMasterPaymentTermId { get; set; }
        public int? MasterApplicationId { get; set; }
        public int? MasterIndustryTypeId { get; set; }
        public int? MasterContainerNumberId { get; set; }
        public int? MasterDispatchPlantId { get; set; }
        public int? MasterTaxClassId { get; set; }
        /// <summary>
        /// The Seeding...Value fields hold the seeded value as text, not an id.
        /// </summary>
        public string SeedingCustomerTypeValue { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
        public string SeedingCustomerCategoryValue { get; set; }
        public string SeedingCompanyTypeValue { get; set; }
        public string PF { get; set; }
        public string CountryFactorUnits { get; set; }
        public string CountryFactorSpare { get; set; }
        public string DiscountSpare { get; set; }
        public string DiscountUnit { get; set; }
        public string PanNo { get; set; }
        public string GstNo { get; set; }
        /// <summary>
        /// Turnover, credit limit, billing amount and the PF, country factor and discount fields
        /// are strings, so any number in them stays text here and nothing at this level checks its
        /// format.
        /// </summary>
        public string ApproximateTurnOver { get; set; }
        public string MachineManufacturedType { get; set; }
        public string BuyingFromName { get; set; }
        public string ShortVisitReport { get; set; }
        public string CustomerCompetitor { get; set; }
        public string DesiredCreditLimit { get; set; }
        public DateTime? VisitedDate { get; set; }
        public string VisitedByName { get; set; }
        public string BillingAmount { get; set; }
        public string CreditLimit { get; set; }
        public string AccountingDescription { get; set; }
        /// <summary>The employees (MasterEmployee ids) that the customer master's and the payment terms' approvals wait for.</summary>
        public int? WaitingEmployeeId { get; set; }
        public int? PaymentTypeWaitingEmployeeId { get; set; }
        /// <summary>
        /// This list is inherited by every customer shape; EditMasterCustomerVM also declares its
        /// own customerContactInformations list, so an edit carries two separate contact lists.
        /// </summary>
        public List<CustomerContactInformationVM> CustomerContactInformation { get; set; }
    }

    /// <summary>
    /// A customer with the names of what it points at, its attachments and approval history. As Add's
    /// CustomerTemp it is a new customer: its address lines join into the addresses.
    /// </summary>
    public class MasterCustomerVM : CustomerDetailVM
    {
        public int CustomerId { get; set; }
        /// <summary>
        /// Unlike CreateMasterCustomerVM, this IsActive has no initializer, so a newly built
        /// instance starts as false.
        /// </summary>
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
        /// <summary>
        /// Each of the three addresses has a combined field and four line fields.
        /// </summary>
        public string RegisteredOfficeAddress { get; set; }
        public string RegisteredOfficeLine1 { get; set; }
        public string RegisteredOfficeLine2 { get; set; }
        public string RegisteredOfficeLine3 { get; set; }
        public string RegisteredOfficeLine4 { get; set; }
        public string PhysicalAddress { get; set; }
        public string PhysicalLine1 { get; set; }
        public string PhysicalLine2 { get; set; }
        public string PhysicalLine3 { get; set; }
        public string PhysicalLine4 { get; set; }
        public string GSTAddress { get; set; }
        public string GSTLine1 { get; set; }
        public string GSTLine2 { get; set; }
        public string GSTLine3 { get; set; }
        public string GSTLine4 { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public string PaymentApprovalStatusValue { get; set; }
        public string MasterCountry { get; set; }
        public string MasterState { get; set; }
        public string MasterStateSapCode { get; set; }
        public string MasterDistrict { get; set; }
        public string MasterCity { get; set; }
        public string MasterRegionName { get; set; }
        public string MasterSalesOffice { get; set; }
        public string MasterSalesOfficeSapCode { get; set; }
        public string MasterSalesOfficeOAEmail { get; set; }
        public string MasterSalesOfficeGroup { get; set; }
        public string MasterIndustryType { get; set; }
        public string MasterIndustrySapCode { get; set; }
        public string SeedingCustomerCategory { get; set; }
        public string MasterPaymentTerm { get; set; }
        public string MasterPaymentTermSapCode { get; set; }
        public string MasterTaxClass { get; set; }
        public string MasterContainerNumber { get; set; }
        public string DispatchPlant { get; set; }
        public string DispatchPlantSapCode { get; set; }
        public string MasterFrieghtTerm { get; set; }
        public string MasterFrieghtSapCode { get; set; }
        public string MasterDeliveryTerm { get; set; }
        public string MasterDeliverySapCode { get; set; }
        public string MasterTransporterTerm { get; set; }
        public string MasterTransporterSapCode { get; set; }
        public string MasterGstTerm { get; set; }
        public string CreatedByName { get; set; }
        public List<ViewAttachmentVM> Attachments { get; set; }
        public List<ViewApprovalHistoryVM> ApprovalHistory { get; set; }
        /// <summary>Add's: the stored attachments to keep with the new customer; the filled customer form.</summary>
        public List<MasterAttachmentVM> CustomerCreditAttachment { get; set; }
        /// <summary>
        /// Here CustomerAttachment holds uploaded files (IFormFile), while CreateMasterCustomerVM
        /// declares a property of the same name holding stored MasterAttachmentVM entries; the two
        /// classes do not inherit from each other, so the names do not clash.
        /// </summary>
        public List<IFormFile> CustomerAttachment { get; set; }
    }

    /// <summary>
    /// Adds no members of its own, so it carries exactly the same data as MasterCustomerVM.
    /// </summary>
    public class ViewMasterCustomerVM : MasterCustomerVM
    {
    }

    /// <summary>
    /// A new customer. Create and the Excel load name what it points at by id or, from the sheet, by name; Add
    /// sends it as CustomerTemp with its attachments.
    /// </summary>
    public class CreateMasterCustomerVM : CustomerDetailVM
    {
        public int Id { get; set; }
        /// <summary>
        /// Defaults to true, so a new or edited customer counts as active unless the request sends
        /// false; EditMasterCustomerVM inherits this default.
        /// </summary>
        public bool IsActive { get; set; } = true;
        /// <summary>
        /// Kept as the sheet's text, not a number or bool.
        /// </summary>
        public string IsOverWrite { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Branch { get; set; }
        public string SalesOffice { get; set; }
        public string OAEmail { get; set; }
        public string DeliveryTerms { get; set; }
        public string GSTTerms { get; set; }
        public string FreightTerms { get; set; }
        public string TransporterTerms { get; set; }
        public string PaymentTerm { get; set; }
        public string CurrentPaymentTerm { get; set; }
        public string ProposedPaymentTerm { get; set; }
        public string Application { get; set; }
        public string IndustryType { get; set; }
        public string ContainerNumber { get; set; }
        public string DispatchPlant { get; set; }
        public string TaxClass { get; set; }
        public string ContactPersonName { get; set; }
        public string ContactPersonEmail { get; set; }
        public string ContactPersonMobile { get; set; }
        /// <summary>
        /// CustomerAttachmentList and EditMasterCustomerVM's customerAttachments have the same
        /// element type but are separate lists.
        /// </summary>
        public List<CustomerAttachmentVM> CustomerAttachmentList { get; set; }
        /// <summary>
        /// Nesting MasterCustomerVM means this request also carries that class's IFormFile list and
        /// its stored credit attachments.
        /// </summary>
        public MasterCustomerVM CustomerTemp { get; set; }
        public List<MasterAttachmentVM> CustomerAttachment { get; set; }
        public List<MasterAttachmentVM> SupportedDocuments { get; set; }
        public string RegisteredOfficeAddress { get; set; }
        /// <summary>
        /// The credit bureau data travels as one JSON string; it is not parsed into fields at this
        /// level.
        /// </summary>
        public string CreditBureauJson { get; set; }
        public string createdByEmail { get; set; }
    }

    /// <summary>
    /// A customer's change. UpdateCustomer reads it from the JSON form field (CompanyName is its Name), with the
    /// contacts and attachments it adds.
    /// </summary>
    public class EditMasterCustomerVM : CreateMasterCustomerVM
    {
        /// <summary>
        /// Being bool?, it has three states: null when the request leaves it out, false, and true.
        /// </summary>
        public bool? IsForceEdit { get; set; }
        /// <summary>
        /// CompanyName has no storage of its own: reading it returns Name and setting it overwrites
        /// Name, so setting CompanyName to "Acme" and then Name to "Beta" leaves both reading
        /// "Beta".
        /// </summary>
        public string CompanyName { get => Name; set => Name = value; }
        public string UseAddress { get; set; }
        /// <summary>
        /// This list is separate from the inherited CustomerContactInformation, so code that reads
        /// one sees nothing placed in the other.
        /// </summary>
        public List<CustomerContactInformationVM> customerContactInformations { get; set; }
        public List<CustomerAttachmentVM> customerAttachments { get; set; }
    }

    /// <summary>Each field given narrows the list: text to the customers that contain it, ids to those equal.</summary>
    public class ViewCustomerByFilterVM
    {
        public string Name { get; set; }
        public string SAPNo { get; set; }
        /// <summary>
        /// The ids are int?, so a filter that is not given is null rather than 0.
        /// </summary>
        public int? MasterSalesOfficeId { get; set; }
        public int? MasterBranchId { get; set; }
        public string SeedingCustomerTypeValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
    }

    /// <summary>
    /// One approval step of a customer: its approval type (Customer or Payment), what is done (an ApprovalEvent)
    /// with remarks, and, for an approval that goes on, the employee who approves next.
    /// </summary>
    public class ApprovalHistoryVM : ApprovalEventVM
    {
        public int MasterCustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAprovalTypeValue { get; set; }
        /// <summary>
        /// Nullable, so a step with no following approver carries null.
        /// </summary>
        public int? NextEmployeeId { get; set; }
    }

    /// <summary>An attachment of a customer: the file that comes with it, or where it is stored.</summary>
    public class CustomerAttachmentVM : DocumentAttachmentVM
    {
    }

    /// <summary>An attachment of Add, stored by the controller; AttachmentId names its sub-attachment type.</summary>
    public class MasterAttachmentVM : LogUpdateVM
    {
        /// <summary>
        /// FileName and FilePath are plain strings; the file itself is not part of this type.
        /// </summary>
        public string FileName { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// Nullable, so an attachment may have no sub-attachment type.
        /// </summary>
        public int? MasterSubAttachmentTypeId { get; set; }
    }

    public class CustomerContactInformationVM
    {
        /// <summary>
        /// The contact's audit fields are its own CreatedBy and CreatedDate, not LogUpdateVM's
        /// CreatedById, because this class does not extend LogUpdateVM.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>A row of the customer sheet under its column names, with its row number and what became of it.</summary>
    public class BulkMasterCustomerVM
    {
        /// <summary>
        /// Every column of the row is a string, so the cells are kept as text exactly as read.
        /// </summary>
        public string OverWrite { get; set; }
        public string SAPNo { get; set; }
        public string Name { get; set; }
        public string BillingAddress { get; set; }
        public string ShippingAddress { get; set; }
        public string Address2 { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string Pincode { get; set; }
        public string CustomerType { get; set; }
        public string Region { get; set; }
        public string Branch { get; set; }
        public string SalesOffice { get; set; }
        public string OAEmail { get; set; }
        public string CustomerCategory { get; set; }
        public string Phone { get; set; }
        public string WEB { get; set; }
        public string CompanyType { get; set; }
        public string ApproximateTurnOver { get; set; }
        public string MachineManufactured { get; set; }
        public string BuyingFrom { get; set; }
        public string ShortVisitReport { get; set; }
        public string CustomerCompetitor { get; set; }
        public string ContainerNumber { get; set; }
        public string Note { get; set; }
        public string ContactPersonName { get; set; }
        public string ContactPersonEmail { get; set; }
        public string ContactPersonMobile { get; set; }
        public string IndustryType { get; set; }
        public string Application { get; set; }
        public string PaymentTermsType { get; set; }
        public string PaymentTerm { get; set; }
        public string GstNo { get; set; }
        public string PanNo { get; set; }
        public string TaxClass { get; set; }
        public string DispatchPlant { get; set; }
        public string DeliveryTerms { get; set; }
        public string TransporterTerms { get; set; }
        public string GSTTerms { get; set; }
        public string FreightTerms { get; set; }
        public string PF { get; set; }
        public string CountryFactorUnits { get; set; }
        public string CountryFactorSpare { get; set; }
        public string DiscountSpare { get; set; }
        public string DiscountUnit { get; set; }
        public string ProposedPaymentTerm { get; set; }
        public string CurrentPaymentTerm { get; set; }
        /// <summary>
        /// StatusMessage and RowNumber are not sheet columns: they record the outcome of the row
        /// and where it sits in the sheet.
        /// </summary>
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkMasterCustomerResponseVM
    {
        /// <summary>
        /// The rows are split between these two lists by their outcome.
        /// </summary>
        public List<BulkMasterCustomerVM> SuccessList { get; set; }
        public List<BulkMasterCustomerVM> FailedList { get; set; }
    }

    /// <summary>Whether a customer may be saved, and why not.</summary>
    public class CustomerValidationVM
    {
        public bool IsValidSave { get; set; }
        /// <summary>
        /// Errors is a single string, not a list, so several problems must share that one text.
        /// </summary>
        public string Errors { get; set; }
    }

    public class ServiceResultVM
    {
        /// <summary>
        /// Pairs a success flag with one error text.
        /// </summary>
        public bool Success { get; set; }
        public string Error { get; set; }
    }

    /// <summary>A mail about a customer: to the employees it waits for, from the employee (a user id) who changed it.</summary>
    public class CustomerEmailInforesmation
    {
        /// <summary>
        /// Nullable, so the mail may be built with no employee.
        /// </summary>
        public int? employeeId { get; set; }
        public string layoutUrl { get; set; }
        public int masterCustomerId { get; set; }
        /// <summary>
        /// masterContractId is a plain int and holds 0 when it is not set.
        /// </summary>
        public int masterContractId { get; set; }
        public string note { get; set; }
        /// <summary>
        /// Defaults to false when it is not set.
        /// </summary>
        public bool causingUpdate { get; set; }
    }
}
