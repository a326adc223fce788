using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An FOC supply option.
    /// </summary>
    public class MasterSEWFOCSupply : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
