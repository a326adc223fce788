using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A tax class.
    /// </summary>
    public class MasterTaxClass : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
