using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A warranty type.
    /// </summary>
    public class MasterWarrantyType : BaseMasterEntity
    {
        public string Type { get; set; }
    }
}
