using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Plain create, read, edit and delete of DIBComboRPMAndRatio rows; all behaviour comes from
    /// BaseService.
    /// </summary>
    public class DIBComboRPMAndRatioService : BaseService<DIBComboRPMAndRatio, DIBComboRPMAndRatioVM, CreateDIBComboRPMAndRatioVM, EditDIBComboRPMAndRatioVM>, IDIBComboRPMAndRatioService
    {
        public DIBComboRPMAndRatioService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
