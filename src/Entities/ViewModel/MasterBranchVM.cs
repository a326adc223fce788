namespace PeldaTec.Entities.ViewModel
{
    public class ViewBranchVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterRegionId { get; set; }
        /// <summary>
        /// Only the view carries the region name; create and edit send the id alone.
        /// </summary>
        public string MasterRegionName { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateBranchVM
    {
        public string Name { get; set; }
        /// <summary>
        /// Not nullable, so an unset MasterRegionId reads as 0.
        /// </summary>
        public int MasterRegionId { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditBranchVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterRegionId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
