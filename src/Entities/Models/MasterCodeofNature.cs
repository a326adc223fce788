using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A code of nature; one of the masters that implement INamed.
    /// </summary>
    public class MasterCodeofNature : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
    }
}
