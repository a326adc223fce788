using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A complaint type; complaint administrators refer to it by id.
    /// </summary>
    public class MasterComplaintType : BaseMasterEntity
    {
        public string Type { get; set; }
    }
}
