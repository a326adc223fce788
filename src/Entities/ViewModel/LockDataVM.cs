namespace PeldaTec.Entities.ViewModel
{
    public class LockDataVM
    {
        public int Id { get; set; }
        /// <summary>
        /// Not nullable, so an unset MasterEmployeeId reads as 0.
        /// </summary>
        public int MasterEmployeeId { get; set; }
        public string Value { get; set; }
    }
}
