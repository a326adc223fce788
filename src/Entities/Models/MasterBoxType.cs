using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    public class MasterBoxType : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
