using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A category.
    /// </summary>
    public class MasterCategory : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
