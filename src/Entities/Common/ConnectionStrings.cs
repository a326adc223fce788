namespace PeldaTec.Entities.Common
{
    public class ConnectionStrings
    {
        public string PostgreSQL { get; set; }
    }
}
