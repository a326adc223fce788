using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A material type.
    /// </summary>
    public class MasterMaterialType : BaseMasterEntity
    {
        public string Type { get; set; }
    }
}
