namespace Entities.ViewModel
{
    public class PaginationResult<T>
    {
        public List<T> Items { get; set; }
        /// <summary>
        /// Set apart from Items, so it may exceed Items.Count.
        /// </summary>
        public int TotalCount { get; set; }
    }
}
