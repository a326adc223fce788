using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A cause code for complaints.
    /// </summary>
    public class MasterComplaintCodeForCause : BaseMasterEntity
    {
        public string Code { get; set; }
    }
}
