using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Costs of disassembly use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterCostOfDisassemblyService : BaseService<MasterCostOfDisassembly, ViewMasterCostOfDisassemblyVM, CreateMasterCostOfDisassemblyVM, EditMasterCostOfDisassemblyVM>, IMasterCostOfDisassemblyService
    {
        public MasterCostOfDisassemblyService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
