namespace Entities.Models
{
    /// <summary>
    /// A role. The admin role is seeded with Id 1.
    /// </summary>
    public class Role
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsDelete { get; set; }
    }
}
