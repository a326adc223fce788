using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A customer category: its code and type.
    /// </summary>
    public class MasterCustomerCategory : BaseMasterEntity
    {
        public string Code { get; set; }
        public string Type { get; set; }
    }
}
