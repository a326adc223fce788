namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// Read model of a transporter term. MappingProfile.Master registers it with the create and
    /// edit models below, and members pair by name.
    /// </summary>
    public class ViewMasterTransporterTermsVM
    {
        public int Id { get; set; }
        public string SapCode { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterTransporterTermsVM
    {
        public string SapCode { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Has no EditingBy, so mapping an edit onto the entity leaves the entity's EditingBy
    /// unchanged.
    /// </summary>
    public class EditMasterTransporterTermsVM
    {
        public int Id { get; set; }
        public string SapCode { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
