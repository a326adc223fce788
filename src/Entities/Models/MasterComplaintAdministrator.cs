using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// Makes one employee the administrator of one complaint type at one plant.
    /// </summary>
    public class MasterComplaintAdministrator : BaseMasterEntity
    {
        public int MasterComplaintTypeId { get; set; }
        public int MasterPlantId { get; set; }
        public int MasterEmployeeId { get; set; }
    }
}
