namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterFOCReasonVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public string SeedingWarrantyCriteriaValue { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// No Id or EditingBy here, so neither comes from create input.
    /// </summary>
    public class CreateMasterFOCReasonVM
    {
        public string Name { get; set; }
        /// <summary>
        /// Not nullable, so 0 rather than null when not sent.
        /// </summary>
        public int MasterDepartmentId { get; set; }
        public string SeedingWarrantyCriteriaValue { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterFOCReasonVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public string SeedingWarrantyCriteriaValue { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
