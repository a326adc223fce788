using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// Employees with their links and the rows of the employee sheet (EmpName and OverWrite are
        /// its columns of Name and IsOverWrite); the drive-flow employee mappings.
        /// </summary>
        private void MapEmployees()
        {
            // Department shows the department's Name, but Designation shows its Code. All four
            // read as null if the navigation is not loaded.
            CreateMap<MasterEmployee, ViewMasterEmployeeVM>()
                .ForMember(x => x.Department, x => x.MapFrom(employee => employee.MasterDepartment.Name))
                .ForMember(x => x.Designation, x => x.MapFrom(employee => employee.MasterDesignation.Code))
                .ForMember(x => x.Username, x => x.MapFrom(employee => employee.User.UserName))
                .ForMember(x => x.RoleId, x => x.MapFrom(employee => employee.User.RoleId));
            CreateMap<CreateMasterEmployeeVM, MasterEmployee>();
            CreateMap<EditMasterEmployeeVM, MasterEmployee>();
            CreateMap<CreateMasterEmployeeVM, EditMasterEmployeeVM>();
            CreateMap<MasterEmployeeRegion, RegionVM>();
            CreateMap<RegionVM, MasterEmployeeRegion>();
            CreateMap<MasterEmployeeBranch, BranchVM>();
            CreateMap<BranchVM, MasterEmployeeBranch>();
            CreateMap<MasterEmployeeSalesOffice, SalesOfficeVM>();
            CreateMap<SalesOfficeVM, MasterEmployeeSalesOffice>();
            // This map and the next are each other's inverse, written out by hand. A renamed
            // column needs both changed.
            CreateMap<BulkMasterEmployeeVM, CreateMasterEmployeeVM>()
                .ForMember(x => x.Name, x => x.MapFrom(row => row.EmpName))
                .ForMember(x => x.IsOverWrite, x => x.MapFrom(row => row.OverWrite));
            CreateMap<CreateMasterEmployeeVM, BulkMasterEmployeeVM>()
                .ForMember(x => x.EmpName, x => x.MapFrom(employee => employee.Name))
                .ForMember(x => x.OverWrite, x => x.MapFrom(employee => employee.IsOverWrite));
            // Master gives entity to view. The next line adds the view back to the entity.
            Master<MappingDriveFlowEmployee, MappingDriveFlowEmployeeVM, CreateMappingDriveFlowEmployeeVM, EditMappingDriveFlowEmployeeVM>();
            CreateMap<MappingDriveFlowEmployeeVM, MappingDriveFlowEmployee>();
        }
    }
}
