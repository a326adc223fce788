using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An LR endorsement option.
    /// </summary>
    public class MasterLREndorsed : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
