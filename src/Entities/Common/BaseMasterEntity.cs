namespace PeldaTec.Entities.Common
{
    /// <summary>
    /// The fields of a master record that the shared master service keeps.
    /// </summary>
    public abstract class BaseMasterEntity
    {
        public int Id { get; set; }
        public bool IsActive { get; set; }
        public bool IsDelete { get; set; }
        /// <summary>The user who has the record open for editing.</summary>
        public int? EditingBy { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
