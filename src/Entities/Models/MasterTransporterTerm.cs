using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A transporter term, with its SAP code where it has one.
    /// </summary>
    public class MasterTransporterTerm : BaseMasterEntity
    {
        public string SapCode { get; set; }
        public string Term { get; set; }
    }
}
