namespace Entities.ViewModel
{
    /// <summary>
    /// Holds the login credentials and the issued tokens in one model.
    /// </summary>
    public class TokenVM
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }

    /// <summary>
    /// Same four names and types as the token fields of AppSettings.
    /// </summary>
    public class TokenDependencyVM
    {
        public string SecretKey { get; set; }
        public int Duration { get; set; }
        public string Issuer { get; set; }
        public string Audience { get; set; }
    }
}
