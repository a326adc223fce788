using AutoMapper;
using PeldaTec.Entities.Common;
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
            // No explicit rules are needed: AutoMapper's flattening fills a view member like
            // MasterCountryName from MasterCountry.Name.
            Master<MasterCountry, ViewMasterCountryVM, CreateMasterCountryVM, EditMasterCountryVM>();
            Master<MasterState, ViewMasterStateVM, CreateMasterStateVM, EditMasterStateVM>();
            Master<MasterDistrict, ViewMasterDistrictVM, CreateMasterDistrictVM, EditMasterDistrictVM>();
            Master<MasterCity, ViewMasterCityVM, CreateMasterCityVM, EditMasterCityVM>();
            Master<MasterRegion, ViewMasterRegionVM, CreateMasterRegionVM, EditMasterRegionVM>();
            Master<MasterBranch, ViewBranchVM, CreateBranchVM, EditBranchVM>();
            Master<MasterSalesOffice, MasterSalesOfficeViewVM, CreateMasterSalesOfficeVM, EditMasterSalesOfficeVM>();
            Master<MasterPlant, ViewMasterPlantVM, CreateMasterPlantVM, EditMasterPlantVM>();
            Master<MasterDepartment, ViewMasterDepartmentVM, CreateMasterDepartmentVM, EditMasterDepartmentVM>();
            Master<MasterSubDepartment, ViewMasterSubDepartment, CreateMasterSubDepartment, EditMasterSubDepartment>();
            Master<MasterDesignation, ViewMasterDesignationVM, CreateMasterDesignationVM, EditMasterDesignationVM>();
            Master<MasterIndustryType, ViewMasterIndustryTypeVM, CreateMasterIndustryTypeVM, EditMasterIndustryTypeVM>();
            Master<MasterApplication, ViewMasterApplicationVM, CreateMasterApplicationVM, EditMasterApplicationVM>();
            Master<MasterStatus, ViewMasterStatusVM, CreateMasterStatusVM, EditMasterStatusVM>();
            Master<MasterCategory, ViewMasterCategoryVM, CreateMasterCategoryVM, EditMasterCategoryVM>();
            Master<MasterCurrency, ViewMasterCurrencyVM, CreateMasterCurrencyVM, EditMasterCurrencyVM>();
        }

        /// <summary>
        /// A master: the entity to its view, and its create and edit models to it.
        /// </summary>
        private void Master<TEntity, TViewVM, TCreateVM, TEditVM>() where TEntity : BaseMasterEntity
        {
            // Pairs by name and flattening. There is no ReverseMap, so each map runs one way only.
            CreateMap<TEntity, TViewVM>();
            CreateMap<TCreateVM, TEntity>();
            // Nothing is ignored, so every edit member named like an entity member overwrites it,
            // Id included.
            CreateMap<TEditVM, TEntity>();
        }
    }
}
