namespace PeldaTec.Entities.Models
{
    public class MasterEmployee
    {
        public int Id { get; set; }
        public int? UserId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public bool IsCOPSOutOfOffice { get; set; }
        public int? OutOfOfficeUserId { get; set; }
        public int MasterDepartmentId { get; set; }
    }
}
