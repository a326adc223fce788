using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    public class MasterCodeofNature : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
