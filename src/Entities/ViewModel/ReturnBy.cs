namespace Entities.ViewModel
{
    /// <summary>
    /// One page of a data table's rows, with the count of all rows.
    /// </summary>
    public class ReturnBy<T>
    {
        public IEnumerable<T> list { get; set; }
        public int RecordCount { get; set; }
    }
}
