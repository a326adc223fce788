using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IPerformaInvoiceHeaderService
    {
        /// <summary>
        /// Synchronous, unlike Create; the editedBy argument is optional.
        /// </summary>
        ViewPerformaInvoiceHeaderByIdVM GetDataById(int id, int? editedBy = null);
        Task<PerformaInvoiceHeader> Create(CreatePerformaInvoiceHeaderVM createPerformaInvoiceHeaderVM, int userId);
        Task Save();
    }
}
