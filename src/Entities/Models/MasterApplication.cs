using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An application a product is used in.
    /// </summary>
    public class MasterApplication : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
