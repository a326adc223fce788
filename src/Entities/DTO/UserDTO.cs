using PeldaTec.Entities.ViewModel;

namespace Entities.DTO
{
    /// <summary>
    /// A user with its role, tokens, profile photo, default module, the names of the modules it has
    /// rights to, and its lock data.
    /// </summary>
    public class UserDTO
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int RoleId { get; set; }
        public string RoleName { get; set; }
        public bool IsActive { get; set; }
        public bool IsDelete { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string ProfilePhotoName { get; set; }
        public string ProfilePhotoPath { get; set; }
        public int PageSize { get; set; }
        public int? DefaultModuleId { get; set; }
        public string DefaultModuleName { get; set; }
        public List<string> UserRightsModules { get; set; }
        public bool LDAPVerification { get; set; }
        public int? EmployeeId { get; set; }
        public bool IsCOPSOutOfOffice { get; set; }
        public int? OutOfOfficeUserId { get; set; }
        public LockDataVM LockData { get; set; }
    }
}
