namespace PeldaTec.Entities.ViewModel
{
    public class MasterSalesOfficeViewVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string SapCode { get; set; }
        public int MasterBranchId { get; set; }
        /// <summary>
        /// Shown beside MasterBranchId, and the create and edit forms carry only the id.
        /// </summary>
        public string MasterBranchName { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    public class CreateMasterSalesOfficeVM
    {
        public string Name { get; set; }
        public string SapCode { get; set; }
        /// <summary>
        /// Not nullable, so 0 rather than null when not sent.
        /// </summary>
        public int MasterBranchId { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterSalesOfficeVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string SapCode { get; set; }
        public int MasterBranchId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
