namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// Filled from QuotationApprovedDiscountLogDetails by MappingProfile. Every number is nullable,
    /// so a missing value reads as null.
    /// </summary>
    public class QuotationApprovedDiscountLogDetailsVM
    {
        public decimal? LPEuro { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? TotalLineAmount { get; set; }
        public string SeedingOrderTypeValue { get; set; }
        public string Description { get; set; }
        public decimal? DiscountPercentage { get; set; }
    }
}
