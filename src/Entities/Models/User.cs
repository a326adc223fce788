using System.ComponentModel.DataAnnotations.Schema;

namespace PeldaTec.Entities.Models
{
    public class User
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int RoleId { get; set; }
        /// <summary>Name of the user's role, read from Role when the user is loaded.</summary>
        [NotMapped]
        public string RoleName { get; set; }
        public bool IsActive { get; set; }
        public bool IsDelete { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string ProfilePhotoName { get; set; }
        public string ProfilePhotoPath { get; set; }
        public int PageSize { get; set; }
        public int? DefaultModuleId { get; set; }
        /// <summary>The user's name and mail address, which a quotation's mails go to.</summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
