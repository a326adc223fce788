using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// GST terms use BaseService as it stands, with no members added here.
    /// </summary>
    public class MasterGSTTermsService : BaseService<MasterGSTTerm, ViewMasterGSTTermsVM, CreateMasterGSTTermsVM, EditMasterGSTTermsVM>, IMasterGSTTermsService
    {
        public MasterGSTTermsService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
