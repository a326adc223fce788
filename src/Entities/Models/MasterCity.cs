using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A city of a district.
    /// </summary>
    public class MasterCity : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
        public int MasterDistrictId { get; set; }
        public MasterDistrict MasterDistrict { get; set; }
    }
}
