using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A nature of root cause; it implements INamed.
    /// </summary>
    public class MasterNatureRootCause : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
    }
}
