using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    public class MasterNatureRootCause : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
