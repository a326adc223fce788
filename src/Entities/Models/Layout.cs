namespace Entities.Models
{
    /// <summary>
    /// A user's layout of one page of the front end (PageName empty for the whole application),
    /// kept as the front end sends it.
    /// </summary>
    public class Layout
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string PageName { get; set; } = string.Empty;
        public string Setting { get; set; }
        public int ModifiedBy { get; set; }
    }
}
