using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A freight term, with its SAP code where it has one.
    /// </summary>
    public class MasterFreightTerm : BaseMasterEntity
    {
        public string SapCode { get; set; }
        public string Term { get; set; }
    }
}
