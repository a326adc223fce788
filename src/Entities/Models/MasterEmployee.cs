using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An employee, with its sign-in user, department, designation, the regions, branches and sales
    /// offices it works for, and the employees it hands work to (approvals, COPS, out of office).
    /// </summary>
    public class MasterEmployee : BaseMasterEntity, INamed
    {
        /// <summary>
        /// Null for an employee who has no sign-in user.
        /// </summary>
        public int? UserId { get; set; }
        public User User { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public bool IsCOPSOutOfOffice { get; set; }
        /// <summary>The employee who stands in while this one is out of office.</summary>
        public int? OutOfOfficeUserId { get; set; }
        public int? MasterDepartmentId { get; set; }
        public MasterDepartment MasterDepartment { get; set; }
        public int? MasterDesignationId { get; set; }
        public MasterDesignation MasterDesignation { get; set; }
        public int? ActualDesignationId { get; set; }
        public string ActualDesignation { get; set; }
        public bool IsCOPSMainUser { get; set; }
        public int? COPSNextUserId { get; set; }
        /// <summary>
        /// Load limits and branch priority; null when none is set.
        /// </summary>
        public int? MaxLoadPerDay { get; set; }
        public int? MaxLoadOwnBranch { get; set; }
        public int? MaxLoadOtherBranch { get; set; }
        public int? PriorityOtherBranch { get; set; }
        /// <summary>
        /// Ids of the approvers for this employee's quotations, customers, payment types,
        /// disassemblies and FOCs; null when none is set.
        /// </summary>
        public int? QuotationApprovalUserId { get; set; }
        public int? CustomerApprovalUserId { get; set; }
        public int? PaymentTypeApprovalUserId { get; set; }
        public int? DisassemblyApprovalUserId { get; set; }
        public int? FOCApprovalUserId { get; set; }
        /// <summary>
        /// Filled from the join rows below, one row for each region, branch or sales office.
        /// </summary>
        public List<MasterEmployeeRegion> RegionList { get; set; }
        public List<MasterEmployeeBranch> BranchList { get; set; }
        public List<MasterEmployeeSalesOffice> SalesOfficeList { get; set; }
    }

    /// <summary>
    /// Join row: one region that an employee works for.
    /// </summary>
    public class MasterEmployeeRegion
    {
        public int Id { get; set; }
        public int MasterEmployeeId { get; set; }
        public int MasterRegionId { get; set; }
        public MasterRegion MasterRegion { get; set; }
    }

    /// <summary>
    /// Join row: one branch that an employee works for.
    /// </summary>
    public class MasterEmployeeBranch
    {
        public int Id { get; set; }
        public int MasterEmployeeId { get; set; }
        public int MasterBranchId { get; set; }
        public MasterBranch MasterBranch { get; set; }
    }

    /// <summary>
    /// Join row: one sales office that an employee works for.
    /// </summary>
    public class MasterEmployeeSalesOffice
    {
        public int Id { get; set; }
        public int MasterEmployeeId { get; set; }
        public int MasterSalesOfficeId { get; set; }
        public MasterSalesOffice MasterSalesOffice { get; set; }
    }
}
