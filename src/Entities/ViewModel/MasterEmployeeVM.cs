using System.ComponentModel.DataAnnotations;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// An employee; with a user name it signs in as that user (role RoleId). The names (Department,
    /// Designation, Region, Branch, SalesOffice and the user names of the employees it hands work to)
    /// are the columns of the sheet that BulkAddEmployee reads.
    /// </summary>
    public class CreateMasterEmployeeVM : MasterEmployeeFieldsVM
    {
        public string UserName { get; set; }
    }

    /// <summary>
    /// The fields of an employee that its view shares; the view names its user Username.
    /// </summary>
    public abstract class MasterEmployeeFieldsVM
    {
        [Required]
        public string Name { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public int RoleId { get; set; }
        public int? MasterDepartmentId { get; set; }
        public int? MasterDesignationId { get; set; }
        public int? ActualDesignationId { get; set; }
        public string ActualDesignation { get; set; }
        public List<RegionVM> RegionList { get; set; }
        public List<BranchVM> BranchList { get; set; }
        public List<SalesOfficeVM> SalesOfficeList { get; set; }
        public bool IsCOPSMainUser { get; set; }
        public int? COPSNextUserId { get; set; }
        public int? OutOfOfficeUserId { get; set; }
        public int? QuotationApprovalUserId { get; set; }
        public int? CustomerApprovalUserId { get; set; }
        public int? PaymentTypeApprovalUserId { get; set; }
        public int? DisassemblyApprovalUserId { get; set; }
        public int? FOCApprovalUserId { get; set; }
        public int? MaxLoadPerDay { get; set; }
        public int? MaxLoadOwnBranch { get; set; }
        public int? MaxLoadOtherBranch { get; set; }
        public int? PriorityOtherBranch { get; set; }
        public bool IsActive { get; set; } = true;
        /// <summary>The sheet's OverWrite: 0 refuses a row whose employee exists, 2 also adds the
        /// department, region, branch and sales office that it names and no record holds.</summary>
        public string IsOverWrite { get; set; }
        public string Department { get; set; }
        public string Designation { get; set; }
        public string Region { get; set; }
        public string Branch { get; set; }
        public string SalesOffice { get; set; }
        public string COPSNextUser { get; set; }
        public string OutofOfficeUser { get; set; }
        public string QuotationApprovalUser { get; set; }
        public string CustomerApprovalUser { get; set; }
        public string PaymentApprovalUser { get; set; }
        public string DisassemblyApprovalUser { get; set; }
        public string FOCApprovalUser { get; set; }
    }

    public class RegionVM
    {
        public int MasterRegionId { get; set; }
        public string MasterRegionName { get; set; }
    }

    public class BranchVM
    {
        public int MasterBranchId { get; set; }
        public string MasterBranchName { get; set; }
    }

    public class SalesOfficeVM
    {
        public int MasterSalesOfficeId { get; set; }
        public string MasterSalesOfficeName { get; set; }
    }

    public class EditMasterEmployeeVM : CreateMasterEmployeeVM
    {
        public int Id { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    /// <summary>
    /// An employee with the names of its department (Department), designation (Designation) and
    /// user (Username).
    /// </summary>
    public class ViewMasterEmployeeVM : MasterEmployeeFieldsVM
    {
        public int Id { get; set; }
        public int? UserId { get; set; }
        public string Username { get; set; }
        public bool IsCOPSOutOfOffice { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the employee sheet (columns EmployeExcelColumns) with its outcome.
    /// </summary>
    public class BulkMasterEmployeeVM : CreateMasterEmployeeVM
    {
        public string OverWrite { get; set; }
        public string EmpName { get; set; }
        public int RowNumber { get; set; }
        public string StatusMessage { get; set; }
    }

    public class BulkMasterEmployeeResponseVM
    {
        public List<BulkMasterEmployeeVM> SuccessList { get; set; }
        public List<BulkMasterEmployeeVM> FailedList { get; set; }
    }

    public class ViewEmployeeByFilter
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public int? MasterDepartmentId { get; set; }
        public int? MasterDesignationId { get; set; }
    }

    /// <summary>
    /// A user's access to a module.
    /// </summary>
    public class UserPermissionVM
    {
        public int ModulesId { get; set; }
        public string ModuleName { get; set; }
        public int IfAccessGranted { get; set; }
    }

    /// <summary>
    /// The access to modules to set for the user of an employee.
    /// </summary>
    public class ModifyUserRight
    {
        public int EmployeeId { get; set; }
        public List<UserPermissionVM> UserPermissions { get; set; }
    }

    public class EmployeeOutOfOfficeVM
    {
        public bool IsOutOfOffice { get; set; }
        /// <summary>The employee who stands in.</summary>
        public int? OutOfOfficeEmployeeId { get; set; }
        /// <summary>Set it even where the user still has work in progress.</summary>
        public bool IsForceedit { get; set; }
    }
}
