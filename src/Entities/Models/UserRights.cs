using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A user's access to a module: granted where IfAccessGranted is 1.
    /// </summary>
    public class UserRights : BaseMasterEntity
    {
        public int UserId { get; set; }
        public int ModulesId { get; set; }
        public int IfAccessGranted { get; set; }
    }
}
