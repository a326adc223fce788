namespace PeldaTec.Entities.Models
{
    public class UserRights
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int ModulesId { get; set; }
        public int IfAccessGranted { get; set; }
        public bool IsActive { get; set; }
        public bool IsDelete { get; set; }
    }
}
