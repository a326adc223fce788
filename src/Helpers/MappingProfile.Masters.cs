using AutoMapper;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile : Profile
    {
        /// <summary>
        /// The places, organisation, status and currency masters; a view takes its parent's name
        /// from the parent (MasterCountryName from MasterCountry.Name).
        /// </summary>
        private void MapPlacesAndOrganisation()
        {
            CreateMap<MasterCountry, ViewMasterCountryVM>();
            CreateMap<CreateMasterCountryVM, MasterCountry>();
            CreateMap<EditMasterCountryVM, MasterCountry>();
            CreateMap<MasterState, ViewMasterStateVM>();
            CreateMap<CreateMasterStateVM, MasterState>();
            CreateMap<EditMasterStateVM, MasterState>();
            CreateMap<MasterDistrict, ViewMasterDistrictVM>();
            CreateMap<CreateMasterDistrictVM, MasterDistrict>();
            CreateMap<EditMasterDistrictVM, MasterDistrict>();
            CreateMap<MasterCity, ViewMasterCityVM>();
            CreateMap<CreateMasterCityVM, MasterCity>();
            CreateMap<EditMasterCityVM, MasterCity>();
            CreateMap<MasterRegion, ViewMasterRegionVM>();
            CreateMap<CreateMasterRegionVM, MasterRegion>();
            CreateMap<EditMasterRegionVM, MasterRegion>();
            CreateMap<MasterBranch, ViewBranchVM>();
            CreateMap<CreateBranchVM, MasterBranch>();
            CreateMap<EditBranchVM, MasterBranch>();
            CreateMap<MasterSalesOffice, MasterSalesOfficeViewVM>();
            CreateMap<CreateMasterSalesOfficeVM, MasterSalesOffice>();
            CreateMap<EditMasterSalesOfficeVM, MasterSalesOffice>();
            CreateMap<MasterPlant, ViewMasterPlantVM>();
            CreateMap<CreateMasterPlantVM, MasterPlant>();
            CreateMap<EditMasterPlantVM, MasterPlant>();
            CreateMap<MasterDepartment, ViewMasterDepartmentVM>();
            CreateMap<CreateMasterDepartmentVM, MasterDepartment>();
            CreateMap<EditMasterDepartmentVM, MasterDepartment>();
            CreateMap<MasterSubDepartment, ViewMasterSubDepartment>();
            CreateMap<CreateMasterSubDepartment, MasterSubDepartment>();
            CreateMap<EditMasterSubDepartment, MasterSubDepartment>();
            CreateMap<MasterDesignation, ViewMasterDesignationVM>();
            CreateMap<CreateMasterDesignationVM, MasterDesignation>();
            CreateMap<EditMasterDesignationVM, MasterDesignation>();
            CreateMap<MasterIndustryType, ViewMasterIndustryTypeVM>();
            CreateMap<CreateMasterIndustryTypeVM, MasterIndustryType>();
            CreateMap<EditMasterIndustryTypeVM, MasterIndustryType>();
            CreateMap<MasterApplication, ViewMasterApplicationVM>();
            CreateMap<CreateMasterApplicationVM, MasterApplication>();
            CreateMap<EditMasterApplicationVM, MasterApplication>();
            CreateMap<MasterStatus, ViewMasterStatusVM>();
            CreateMap<CreateMasterStatusVM, MasterStatus>();
            CreateMap<EditMasterStatusVM, MasterStatus>();
            CreateMap<MasterCategory, ViewMasterCategoryVM>();
            CreateMap<CreateMasterCategoryVM, MasterCategory>();
            CreateMap<EditMasterCategoryVM, MasterCategory>();
            CreateMap<MasterCurrency, ViewMasterCurrencyVM>();
            CreateMap<CreateMasterCurrencyVM, MasterCurrency>();
            CreateMap<EditMasterCurrencyVM, MasterCurrency>();
        }
    }
}
