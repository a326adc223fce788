namespace PeldaTec.WebApi.Helpers
{
    public class ConnectionStrings
    {
        public string PostgreSQL { get; set; }
        /// <summary>The address of the front end that mails link to.</summary>
        public string BaseLink { get; set; }
    }
}
