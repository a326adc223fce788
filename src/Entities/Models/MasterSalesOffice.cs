using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A sales office of a branch.
    /// </summary>
    public class MasterSalesOffice : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
        public string SapCode { get; set; }
        /// <summary>Where order acknowledgements go (the customer sheet's OAEmail).</summary>
        public string Email { get; set; }
        public int MasterBranchId { get; set; }
        public MasterBranch MasterBranch { get; set; }
    }
}
