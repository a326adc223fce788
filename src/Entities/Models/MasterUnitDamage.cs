using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A unit damage option.
    /// </summary>
    public class MasterUnitDamage : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
