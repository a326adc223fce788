namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterPriorityVM
    {
        public int Id { get; set; }
        public int Priority { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// No Id or EditingBy is taken from create input.
    /// </summary>
    public class CreateMasterPriorityVM
    {
        /// <summary>
        /// Not nullable, so it is 0 when the input omits it.
        /// </summary>
        public int Priority { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterPriorityVM
    {
        public int Id { get; set; }
        public int Priority { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
