using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A delivery term, with its SAP code where it has one.
    /// </summary>
    public class MasterDeliveryTerm : BaseMasterEntity
    {
        public string SapCode { get; set; }
        public string Term { get; set; }
    }
}
