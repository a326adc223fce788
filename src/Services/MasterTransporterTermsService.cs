using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Transporter terms are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterTransporterTermsService : BaseService<MasterTransporterTerm, ViewMasterTransporterTermsVM, CreateMasterTransporterTermsVM, EditMasterTransporterTermsVM>, IMasterTransporterTermsService
    {
        public MasterTransporterTermsService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
