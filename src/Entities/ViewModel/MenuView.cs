namespace Entities.ViewModel
{
    public class MenuView
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Nullable, so an item may stand without a parent.
        /// </summary>
        public int? ParentId { get; set; }
        public int SortOrder { get; set; }
    }
}
