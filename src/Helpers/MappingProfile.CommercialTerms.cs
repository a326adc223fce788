using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// The commercial terms and document masters.
        /// </summary>
        private void MapCommercialTerms()
        {
            // Each call registers three one-way maps: entity to view, create to entity, and edit
            // to entity. Members pair by name. Nothing maps an entity back to its create or edit
            // model. Every entity here must derive from BaseMasterEntity, or the call does not
            // compile. Each call covers its own type pairs, so the order of the calls does not
            // matter.
            Master<MasterDeliveryTerm, ViewMasterDeliveryTermsVM, CreateMasterDeliveryTermsVM, EditMasterDeliveryTermsVM>();
            Master<MasterFreightTerm, ViewMasterFreightTermsVM, CreateMasterFreightTermsVM, EditMasterFreightTermsVM>();
            Master<MasterTransporterTerm, ViewMasterTransporterTermsVM, CreateMasterTransporterTermsVM, EditMasterTransporterTermsVM>();
            Master<MasterPaymentTerm, ViewMasterPaymentTermsVM, CreateMasterPaymentTermsVM, EditMasterPaymentTermsVM>();
            Master<MasterPaymentTermBinding, ViewMasterPaymentTermBindingVM, CreateMasterPaymentTermBindingVM, EditMasterPaymentTermBindingVM>();
            Master<MasterGSTTerm, ViewMasterGSTTermsVM, CreateMasterGSTTermsVM, EditMasterGSTTermsVM>();
            Master<MasterSalesTax, ViewMasterSalesTaxVM, CreateMasterSalesTaxVM, EditMasterSalesTaxVM>();
            // Registers the tax class view with its create and edit models.
            Master<MasterTaxClass, ViewMasterTaxClassVM, CreateMasterTaxClassVM, EditMasterTaxClassVM>();
            Master<MasterDiscount, ViewMasterDiscountVM, CreateMasterDiscountVM, EditMasterDiscountVM>();
            // Registers the warranty type master, whose text member is Type, not Name.
            Master<MasterWarrantyType, ViewMasterWarrantyTypeVM, CreateMasterWarrantyTypeVM, EditMasterWarrantyTypeVM>();
            Master<MasterShipmentMode, ViewMasterShipmentModeVM, CreateMasterShipmentModeVM, EditMasterShipmentModeVM>();
            Master<MasterPriority, ViewMasterPriorityVM, CreateMasterPriorityVM, EditMasterPriorityVM>();
            Master<MasterPriorityOrderType, ViewMasterPriorityOrderTypeVM, CreateMasterPriorityOrderTypeVM, EditMasterPriorityOrderTypeVM>();
            Master<MasterCustomerCategory, ViewMasterCustomerCategoryVM, CreateMasterCustomerCategoryVM, EditMasterCustomerCategoryVM>();
            Master<MasterAnnexure, ViewMasterAnnexureVM, CreateMasterAnnexureVM, EditMasterAnnexureVM>();
            Master<MasterCoverLetter, ViewMasterCoverLetterVM, CreateMasterCoverLetterVM, EditMasterCoverLetterVM>();
            Master<MasterDocumentType, ViewMasterDocumentTypeVM, CreateMasterDocumentTypeVM, EditMasterDocumentTypeVM>();
            Master<MasterDocumentFinalApprover, ViewMasterDocumentFinalApproverVM, CreateMasterDocumentFinalApproverVM, EditMasterDocumentFinalApproverVM>();
        }
    }
}
