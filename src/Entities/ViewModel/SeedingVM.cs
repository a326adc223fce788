namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// A bare code and value pair, with no IsActive or EditingBy.
    /// </summary>
    public class SeedingCommonDataVM
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
    }

    public class SeedingCustomerCategoryVM
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// Has no IsActive, unlike the view, so an edit request cannot change it.
    /// </summary>
    public class EditSeedingCustomerCategoryVM
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
