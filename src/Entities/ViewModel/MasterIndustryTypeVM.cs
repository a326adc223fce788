namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// Shared base: the empty view subclass gets every field added here.
    /// </summary>
    public class MasterIndustryTypeVM
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string SapCode { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    public class ViewMasterIndustryTypeVM : MasterIndustryTypeVM
    {
    }

    /// <summary>
    /// No Id or EditingBy here, so neither comes from create input.
    /// </summary>
    public class CreateMasterIndustryTypeVM
    {
        public string Type { get; set; }
        public string SapCode { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterIndustryTypeVM
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string SapCode { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
