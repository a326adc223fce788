namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A module. Its Id is the ModuleEnum value, because OnModelCreating seeds the rows that way.
    /// </summary>
    public class Modules
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
