namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterDiscountVM
    {
        public int Id { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public DateTime EffectiveFrom { get; set; }
        /// <summary>
        /// Both bounds are decimals that read 0 when not set, so an unsent pair is 0 to 0.
        /// </summary>
        public decimal MinDiscount { get; set; }
        public decimal MaxDiscount { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterDiscountVM
    {
        public string SeedingQuotationTypeValue { get; set; }
        /// <summary>
        /// Not nullable, so it is DateTime.MinValue when the input omits it.
        /// </summary>
        public DateTime EffectiveFrom { get; set; }
        public decimal MinDiscount { get; set; }
        public decimal MaxDiscount { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterDiscountVM
    {
        public int Id { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public decimal MinDiscount { get; set; }
        public decimal MaxDiscount { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    /// <summary>
    /// IsValid is its own field and is not worked out here from MinDiscount and MaxDiscount.
    /// </summary>
    public class DiscountValidRangeVM
    {
        public string SeedingQuotationTypeValue { get; set; }
        public decimal MinDiscount { get; set; }
        public decimal MaxDiscount { get; set; }
        public bool IsValid { get; set; }
    }

    public class ViewByEffectiveFromDiscountVM
    {
        /// <summary>
        /// Null unless set, not an empty list.
        /// </summary>
        public List<ViewMasterDiscountVM> Discounts { get; set; }
    }
}
