namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterAmendmentTypeDetailVM
    {
        public int Id { get; set; }
        /// <summary>
        /// Not nullable, so an unset MasterAmendmentTypeId reads as 0.
        /// </summary>
        public int MasterAmendmentTypeId { get; set; }
        public string Type { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterAmendmentTypeDetailVM
    {
        public int MasterAmendmentTypeId { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// No default here, unlike the DIB rows, so an omitted IsActive reads false.
        /// </summary>
        public bool IsActive { get; set; }
    }

    public class EditMasterAmendmentTypeDetailVM
    {
        public int Id { get; set; }
        public int MasterAmendmentTypeId { get; set; }
        public string Type { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
