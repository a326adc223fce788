using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Payment term bindings are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterPaymentTermBindingService : BaseService<MasterPaymentTermBinding, ViewMasterPaymentTermBindingVM, CreateMasterPaymentTermBindingVM, EditMasterPaymentTermBindingVM>, IMasterPaymentTermBindingService
    {
        public MasterPaymentTermBindingService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
