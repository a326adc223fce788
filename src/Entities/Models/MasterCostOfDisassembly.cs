using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A cost-of-disassembly entry; it has a Name but does not implement INamed.
    /// </summary>
    public class MasterCostOfDisassembly : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
