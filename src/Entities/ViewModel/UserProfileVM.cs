using Microsoft.AspNetCore.Http;

namespace PeldaTec.Entities.ViewModel
{
    public class UserProfileModelVM
    {
        /// <summary>
        /// The uploaded file as ASP.NET Core binds it from multipart form data.
        /// </summary>
        public IFormFile ProfilePic { get; set; }
    }

    public class UserProfilePhotoVM
    {
        public string ProfilePhotoName { get; set; }
        public string ProfilePhotoPath { get; set; }
    }
}
