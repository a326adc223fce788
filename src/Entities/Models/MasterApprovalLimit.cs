using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    public class MasterApprovalLimit : BaseMasterEntity
    {
        /// <summary>The final approval configuration (module and approval type) that the limit belongs to.</summary>
        public int ConfigureFinalApprovalId { get; set; }
        public int MasterDesignationId { get; set; }
        public DateTime EffectiveDate { get; set; }
    }
}
