using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A sales tax type.
    /// </summary>
    public class MasterSalesTax : BaseMasterEntity
    {
        public string Type { get; set; }
    }
}
