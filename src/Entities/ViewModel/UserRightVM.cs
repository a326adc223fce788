namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// Read model of a user's right. Create omits Id and EditingBy, and edit omits EditingBy.
    /// </summary>
    public class ViewUserRightVM
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int ModulesId { get; set; }
        /// <summary>
        /// An int, not a bool. This model puts no range on it.
        /// </summary>
        public int IfAccessGranted { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateUserRightVM
    {
        public int UserId { get; set; }
        public int ModulesId { get; set; }
        public int IfAccessGranted { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditUserRightVM
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int ModulesId { get; set; }
        public int IfAccessGranted { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
