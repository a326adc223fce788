namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// An entry of a drop-down list.
    /// </summary>
    public class SelectionDataVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
