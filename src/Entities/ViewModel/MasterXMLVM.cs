namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The info and parameter masters below share the same view, create and edit shape.
    /// </summary>
    public class ViewMasterXMLInfoVM
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterXMLInfoVM
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Unlike the create model, this has no IsActive, so an edit request cannot carry a change to
    /// it.
    /// </summary>
    public class EditMasterXMLInfoVM
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    public class ViewMasterXMLParametersVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterXMLParametersVM
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Has no IsActive, as with the info edit model, so an edit cannot change it.
    /// </summary>
    public class EditMasterXMLParametersVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool? IsForceEdit { get; set; }
    }
}
