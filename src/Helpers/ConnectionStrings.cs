namespace PeldaTec.WebApi.Helpers
{
    public class ConnectionStrings
    {
        public string PostgreSQL { get; set; }
    }
}
