using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// Customers: their contacts and attachments are mapped on their own, so a customer's map leaves its
        /// lists to the service; an edit keeps the date the customer was made, and the employees its approvals wait for
        /// unless it names them. A sheet's row is a new customer.
        /// </summary>
        private void MapCustomers()
        {
            // Ids come from differently named entity members. Attachments are left for the
            // service.
            CreateMap<MasterCustomer, MasterCustomerVM>()
                .ForMember(x => x.CustomerId, o => o.MapFrom(x => x.Id))
                .ForMember(x => x.CreatedById, o => o.MapFrom(x => x.CreatedBy))
                .ForMember(x => x.UpdatedById, o => o.MapFrom(x => x.ModifiedBy))
                .ForMember(x => x.CustomerAttachment, o => o.Ignore());
            // Reuses the rules above, so a change to them applies to the view too.
            CreateMap<MasterCustomer, ViewMasterCustomerVM>().IncludeBase<MasterCustomer, MasterCustomerVM>();
            // Id ignored: mapping onto a loaded customer never changes its key, and a new one
            // keeps 0.
            CreateMap<MasterCustomerVM, MasterCustomer>()
                .ForMember(x => x.Id, o => o.Ignore())
                .ForMember(x => x.Attachments, o => o.MapFrom(x => x.CustomerCreditAttachment));
            // A null in the request leaves the entity's value in place instead of clearing it.
            CreateMap<CreateMasterCustomerVM, MasterCustomer>()
                .ForMember(x => x.CustomerContactInformation, o => o.Ignore())
                .ForMember(x => x.CreationDate, o => o.Condition(x => x.CreationDate != null))
                .ForMember(x => x.WaitingEmployeeId, o => o.Condition(x => x.WaitingEmployeeId != null))
                .ForMember(x => x.PaymentTypeWaitingEmployeeId, o => o.Condition(x => x.PaymentTypeWaitingEmployeeId != null));
            // The Ignore here overrides the inherited Condition, so an edit never changes
            // CreationDate, even when the request sends one.
            CreateMap<EditMasterCustomerVM, MasterCustomer>()
                .IncludeBase<CreateMasterCustomerVM, MasterCustomer>()
                .ForMember(x => x.CreationDate, o => o.Ignore());
            // Create and edit models map both ways by matching names.
            CreateMap<CreateMasterCustomerVM, EditMasterCustomerVM>();
            CreateMap<EditMasterCustomerVM, CreateMasterCustomerVM>();
            CreateMap<MasterCustomerContactInformation, CustomerContactInformationVM>().ReverseMap();
            CreateMap<MasterCustomerAttachment, ViewAttachmentVM>();
            CreateMap<CustomerAttachmentVM, MasterCustomerAttachment>();
            // CreatedDate ignored so the entity keeps its own value.
            CreateMap<MasterAttachmentVM, MasterCustomerAttachment>()
                .ForMember(x => x.CreatedBy, o => o.MapFrom(x => x.CreatedById))
                .ForMember(x => x.CreatedDate, o => o.Ignore());
            // Sheet columns differ in name from the model's. ReverseMap inverts these same pairs,
            // so a model can also be written back as a row.
            CreateMap<BulkMasterCustomerVM, CreateMasterCustomerVM>()
                .ForMember(x => x.IsOverWrite, o => o.MapFrom(x => x.OverWrite))
                .ForMember(x => x.Zip, o => o.MapFrom(x => x.Pincode))
                .ForMember(x => x.SeedingCustomerTypeValue, o => o.MapFrom(x => x.CustomerType))
                .ForMember(x => x.SeedingCustomerCategoryValue, o => o.MapFrom(x => x.CustomerCategory))
                .ForMember(x => x.SeedingCompanyTypeValue, o => o.MapFrom(x => x.CompanyType))
                .ForMember(x => x.SeedingPaymentTermTypeValue, o => o.MapFrom(x => x.PaymentTermsType))
                .ForMember(x => x.MachineManufacturedType, o => o.MapFrom(x => x.MachineManufactured))
                .ForMember(x => x.BuyingFromName, o => o.MapFrom(x => x.BuyingFrom))
                .ReverseMap();
        }
    }
}
