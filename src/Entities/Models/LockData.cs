namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A stored value tied to one employee, with the time it was created.
    /// </summary>
    public class LockData
    {
        public int Id { get; set; }
        public int MasterEmployeeId { get; set; }
        public string Value { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
