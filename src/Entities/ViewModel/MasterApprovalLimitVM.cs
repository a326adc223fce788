namespace PeldaTec.Entities.ViewModel
{
    public class MasterApprovalLimitVM
    {
        public int Id { get; set; }
        /// <summary>
        /// Both ids are plain ints; one left out of the request reads as 0, not null.
        /// </summary>
        public int ConfigureFinalApprovalId { get; set; }
        public int MasterDesignationId { get; set; }
        public DateTime EffectiveDate { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterApprovalLimitVM
    {
        public int ConfigureFinalApprovalId { get; set; }
        public int MasterDesignationId { get; set; }
        /// <summary>
        /// Not nullable; an unset EffectiveDate reads as DateTime.MinValue.
        /// </summary>
        public DateTime EffectiveDate { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Not derived from the create model, so a new field must be added to both.
    /// </summary>
    public class EditMasterApprovalLimitVM
    {
        public int Id { get; set; }
        public int ConfigureFinalApprovalId { get; set; }
        public int MasterDesignationId { get; set; }
        public DateTime EffectiveDate { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
