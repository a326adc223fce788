namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterCityVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterDistrictId { get; set; }
        /// <summary>
        /// Only the view carries the district name; create and edit send the id alone.
        /// </summary>
        public string MasterDistrictName { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterCityVM
    {
        public string Name { get; set; }
        /// <summary>
        /// Not nullable, so an unset MasterDistrictId reads as 0.
        /// </summary>
        public int MasterDistrictId { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterCityVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterDistrictId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
