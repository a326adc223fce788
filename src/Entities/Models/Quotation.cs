using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A quotation to a customer: its lines (each of order type PP or SD), attachments, the approval of each
    /// quotation type with its history, the tech data of its lines and the discounts as they were approved.
    /// The approval as a whole stands in SeedingApprovalStatusValue (an ApprovalStatus; null until it starts).
    /// </summary>
    public class QuotationHeader : BaseMasterEntity
    {
        public string QuoteNumber { get; set; }
        public DateTime Date { get; set; }
        public int MasterCustomerId { get; set; }
        public MasterCustomer MasterCustomer { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public string SeedingCurrencyTypeValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public string Remarks { get; set; }
        public bool IsConvertedToCops { get; set; }
        /// <summary>The sales office whose letterhead its PDF carries.</summary>
        public int? MasterSalesOfficeId { get; set; }
        public List<QuotationDetail> QuotationDetails { get; set; }
        public List<QuotationAttachment> Attachments { get; set; }
        public List<QuotationApproval> Approvals { get; set; }
        public List<QuotationApprovalHistory> History { get; set; }
        public List<QuotationApprovedDiscountLogDetails> ApprovedDiscountLog { get; set; }
    }

    /// <summary>A line; FilePath (under AppSettings:FilePath) is the folder of its file FileName, such as its XML tech data.</summary>
    public class QuotationDetail
    {
        public int Id { get; set; }
        public int QuotationHeaderId { get; set; }
        public string SeedingOrderTypeValue { get; set; }
        public string Description { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? LPEuro { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public decimal? TotalLineAmount { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string FileType { get; set; }
    }

    public class QuotationAttachment : DocumentAttachment
    {
        public int QuotationHeaderId { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>The approval of one quotation type (PP or SD) of a quotation, by the average discount of its lines.</summary>
    public class QuotationApproval
    {
        public int Id { get; set; }
        public int QuotationHeaderId { get; set; }
        public QuotationHeader QuotationHeader { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public decimal AverageDiscount { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class QuotationApprovalHistory : ApprovalHistory
    {
        public int QuotationHeaderId { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public int? CreatedBy { get; set; }
    }

    /// <summary>A value of a line's XML file, of a parameter that MasterXMLParameters names.</summary>
    public class QuotationXMLTechData
    {
        public int Id { get; set; }
        public int QuotationHeaderId { get; set; }
        public int QuotationDetailId { get; set; }
        public QuotationDetail QuotationDetail { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A line of a quotation type as its approval was finalized.</summary>
    public class QuotationApprovedDiscountLogDetails
    {
        public int Id { get; set; }
        public int QuotationHeaderId { get; set; }
        public string SeedingOrderTypeValue { get; set; }
        public string Description { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? LPEuro { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public decimal? TotalLineAmount { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A proforma invoice of a quotation; the ship-to party is a customer of its own where given.</summary>
    public class PerformaInvoiceHeader : BaseMasterEntity
    {
        public int QuotationHeaderId { get; set; }
        public QuotationHeader QuotationHeader { get; set; }
        public int? ShipToPartyCustomerId { get; set; }
        public DateTime Date { get; set; }
        public string Remarks { get; set; }
    }
}
