using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using Services.Common;

namespace PeldaTec.Services
{
    /// <summary>Proforma invoices of quotations.</summary>
    public class PerformaInvoiceHeaderService : RecordService<PerformaInvoiceHeader>, IPerformaInvoiceHeaderService
    {
        private readonly IMapper _mapper;

        public PerformaInvoiceHeaderService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork)
        {
            _mapper = mapper;
        }

        /// <summary>The invoice with its quotation's number, customer and lines; with editedBy, it marks it as being edited by that user.</summary>
        public ViewPerformaInvoiceHeaderByIdVM GetDataById(int id, int? editedBy = null)
        {
            // A deleted or unknown id gives a null invoice. Nothing is then marked as edited, and
            // the mapper receives null.
            PerformaInvoiceHeader invoice = _repository.Query().Include(x => x.QuotationHeader).ThenInclude(x => x.MasterCustomer)
                .Include(x => x.QuotationHeader.QuotationDetails).FirstOrDefault(x => x.Id == id && !x.IsDelete);
            if (invoice != null && editedBy != null)
            {
                // Wait blocks this synchronous method until Change has finished, so the edit mark
                // is applied before the view is returned.
                Change(id, x => x.EditingBy = editedBy).Wait();
                // The copy already loaded is set by hand so the returned view shows the new editor
                // too.
                invoice.EditingBy = editedBy;
            }
            return _mapper.Map<ViewPerformaInvoiceHeaderByIdVM>(invoice);
        }

        public Task<PerformaInvoiceHeader> Create(CreatePerformaInvoiceHeaderVM createPerformaInvoiceHeaderVM, int userId)
        {
            PerformaInvoiceHeader invoice = _mapper.Map<PerformaInvoiceHeader>(createPerformaInvoiceHeaderVM);
            (invoice.IsActive, invoice.CreatedBy, invoice.CreatedDate) = (true, userId, DateTime.Now);
            _repository.Create(invoice);
            // The entity itself is returned rather than a view model, so callers see what was set
            // on it.
            return Task.FromResult(invoice);
        }
    }
}
