using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Plain create, read, edit and delete of DIBPartMaster rows; all behaviour comes from
    /// BaseService.
    /// </summary>
    public class DIBPartMasterService : BaseService<DIBPartMaster, ViewDIBPartMasterVM, CreateDIBPartMasterVM, EditDIBPartMasterVM>, IDIBPartMasterService
    {
        public DIBPartMasterService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
