using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterPaymentTermsService : IBaseService<MasterPaymentTerm, ViewMasterPaymentTermsVM, CreateMasterPaymentTermsVM, EditMasterPaymentTermsVM>
    {
        /// <summary>
        /// Synchronous filter on the payment term type string, passed as given.
        /// </summary>
        List<ViewMasterPaymentTermsVM> GetDataByPaymentTermType(string paymentTermType);
    }
}
