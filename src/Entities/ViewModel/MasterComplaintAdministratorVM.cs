namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterComplaintAdministratorVM
    {
        public int Id { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public int MasterPlantId { get; set; }
        public int MasterEmployeeId { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterComplaintAdministratorVM
    {
        /// <summary>
        /// All three ids are plain ints; one left out of the request reads as 0, not null.
        /// </summary>
        public int MasterComplaintTypeId { get; set; }
        public int MasterPlantId { get; set; }
        public int MasterEmployeeId { get; set; }
        /// <summary>
        /// No default, so an omitted IsActive reads false.
        /// </summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Not derived from the create model, so a new field must be added to both.
    /// </summary>
    public class EditMasterComplaintAdministratorVM
    {
        public int Id { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public int MasterPlantId { get; set; }
        public int MasterEmployeeId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
