using Microsoft.AspNetCore.Http;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// A new quotation. IsSelfApproved: the creator approves it at once, so that its approvals start on creation.
    /// </summary>
    public class CreateQuotationHeaderVM
    {
        public int MasterCustomerId { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public string SeedingCurrencyTypeValue { get; set; }
        public string Remarks { get; set; }
        public bool IsSelfApproved { get; set; }
        public int? MasterSalesOfficeId { get; set; }
        public List<QuotationDetailVM> QuotationDetails { get; set; } = new List<QuotationDetailVM>();
        public List<QuotationAttachmentVM> QuotationAttachmentList { get; set; }
    }

    public class EditQuotationHeaderVM : CreateQuotationHeaderVM
    {
        public int Id { get; set; }
        public string QuoteNumber { get; set; }
        public bool? IsForceEdit { get; set; }
        public int? UserId { get; set; }
    }

    public class QuotationDetailVM
    {
        public int Id { get; set; }
        public string SeedingOrderTypeValue { get; set; }
        public string Description { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? LPEuro { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public decimal? TotalLineAmount { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string FileType { get; set; }
        public IFormFile Attachment { get; set; }
    }

    public class QuotationAttachmentVM : AttachmentModelVM
    {
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A quotation with its customer's name, lines, attachments, history and approved discounts; after a create
    /// or an edit, whether its approvals started (IsSelfApproved) and the employees its PP and SD approvals wait
    /// for (0 where none).
    /// </summary>
    public class ViewQuotationHeaderByIdVM
    {
        public int Id { get; set; }
        public string QuoteNumber { get; set; }
        public DateTime Date { get; set; }
        public int MasterCustomerId { get; set; }
        public string MasterCustomerName { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public string SeedingCurrencyTypeValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public string Remarks { get; set; }
        public int? EditingBy { get; set; }
        public int? CreatedBy { get; set; }
        public bool IsSelfApproved { get; set; }
        public int WaitingEmployeePP { get; set; }
        public int WaitingEmployeeSD { get; set; }
        public int? MasterSalesOfficeId { get; set; }
        /// <summary>The title of its PDF.</summary>
        public string printType { get; set; }
        public List<QuotationDetailVM> QuotationDetails { get; set; }
        public List<QuotationAttachmentVM> Attachments { get; set; }
        public List<QuotationHistoryVM> QuotationHistory { get; set; }
        public QuotationApprovedDiscountLogVM ApprovedDiscountLog { get; set; }
        /// <summary>The approval PDF's figures (printPDF works them out); the rates and air freight are the quotation's own where it has them, which none stores yet.</summary>
        public decimal? TotalAmount { get; set; }
        public decimal? TotalDiscount { get; set; }
        public decimal? DiscPer { get; set; }
        public decimal? AirFreight { get; set; }
        public decimal? EuroPP { get; set; }
        public decimal? EuroRegular { get; set; }
        public decimal? EuroQuartley { get; set; }
    }

    public class QuotationApprovedDiscountLogVM
    {
        public List<QuotationApprovedDiscountLogDetailsVM> QuotationApprovedDiscountLogDetails { get; set; }
    }

    public class QuotationHistoryVM
    {
        public string SeedingQuotationTypeValue { get; set; }
        public string SeedingApprovalEventValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public int? FromEmployeeId { get; set; }
        public int? ToEmployeeId { get; set; }
        public string Remarks { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>What an approver does to the approval of one quotation type of a quotation (an ApprovalEvent).</summary>
    public class QuotationApprovalHistoryVM : ApprovalEventVM
    {
        public int QuotationHeaderId { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public string CustomerName { get; set; }
    }

    /// <summary>An approval step of a quotation, with the employee it now waits for, else its creator (DocumentOwnerId).</summary>
    public class QuotationApprovalResponseVM : ApprovalResponseVM
    {
        public int? DocumentOwnerId { get; set; }
    }

    /// <summary>A quotation type's approval of a quotation, as the pending list shows it.</summary>
    public class QuotationApprovalVM
    {
        public int Id { get; set; }
        public int QuotationHeaderId { get; set; }
        public string QuotationHeaderQuoteNumber { get; set; }
        public string QuotationHeaderMasterCustomerName { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public decimal AverageDiscount { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>The approval with the quotation's lines of its type, their tech data and its history.</summary>
    public class QuotationApprovalByIdVM : QuotationApprovalVM
    {
        public List<QuotationDetailVM> QuotationDetails { get; set; }
        public List<QuotationXMLTechDataVM> TechData { get; set; }
        public List<QuotationHistoryVM> History { get; set; }
    }

    public class QuotationXMLTechDataVM
    {
        public int QuotationDetailId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class CreatePerformaInvoiceHeaderVM
    {
        public int QuotationHeaderId { get; set; }
        public int? ShipToPartyCustomerId { get; set; }
        public DateTime Date { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>A proforma invoice with its quotation's number, customer and lines, and its ship-to party.</summary>
    public class ViewPerformaInvoiceHeaderByIdVM
    {
        public int Id { get; set; }
        public int QuotationHeaderId { get; set; }
        public string QuoteNumber { get; set; }
        public string CustomerName { get; set; }
        public string BillingAddress { get; set; }
        public DateTime Date { get; set; }
        public string Remarks { get; set; }
        public int? EditingBy { get; set; }
        public int? ShipToPartyCustomerId { get; set; }
        public string ShipToPartyCustomer { get; set; }
        public string ShippingAddress { get; set; }
        public string ShipToPartyGstNo { get; set; }
        public string ShipToPartyPanNo { get; set; }
        public string ShipToPartyState { get; set; }
        public string ShipToPartyStateCode { get; set; }
        public List<QuotationDetailVM> QuotationDetails { get; set; }
    }
}
