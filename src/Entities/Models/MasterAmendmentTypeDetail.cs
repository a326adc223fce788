using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    public class MasterAmendmentTypeDetail : BaseMasterEntity
    {
        /// <summary>
        /// The id of the MasterAmendmentType this detail belongs to.
        /// </summary>
        public int MasterAmendmentTypeId { get; set; }
        public string Type { get; set; }
    }
}
