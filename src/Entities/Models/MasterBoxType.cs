using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A box type; one of the masters that implement INamed.
    /// </summary>
    public class MasterBoxType : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
    }
}
