namespace Entities.Models
{
    /// <summary>
    /// An entry of the front end's menu; ParentId points at the entry it stands under.
    /// </summary>
    public class Menu
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public int? ParentId { get; set; }
        public int SortOrder { get; set; }
    }

    /// <summary>
    /// A menu entry that a role sees.
    /// </summary>
    public class RoleMenu
    {
        public int Id { get; set; }
        public int RoleId { get; set; }
        public int MenuId { get; set; }
    }
}
