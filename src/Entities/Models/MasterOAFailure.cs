using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An OA failure type.
    /// </summary>
    public class MasterOAFailure : BaseMasterEntity
    {
        public string Type { get; set; }
    }
}
