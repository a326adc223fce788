using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// XML info records are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterXMLInfoService : BaseService<MasterXMLInfo, ViewMasterXMLInfoVM, CreateMasterXMLInfoVM, EditMasterXMLInfoVM>, IMasterXMLInfoService
    {
        public MasterXMLInfoService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
