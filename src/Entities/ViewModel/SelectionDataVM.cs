namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// A record as an entry of a drop-down list.
    /// </summary>
    public class SelectionDataVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
