namespace PeldaTec.Entities.ViewModel
{
    public class MasterApplicationVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// Adds nothing, so a view and a MasterApplicationVM carry the same fields.
    /// </summary>
    public class ViewMasterApplicationVM : MasterApplicationVM
    {
    }

    public class CreateMasterApplicationVM
    {
        public string Name { get; set; }
        /// <summary>
        /// No default, so an omitted IsActive reads false.
        /// </summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Not derived from the create model, so a new field must be added to both.
    /// </summary>
    public class EditMasterApplicationVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
