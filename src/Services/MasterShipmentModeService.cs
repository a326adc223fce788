using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Shipment modes are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterShipmentModeService : BaseService<MasterShipmentMode, ViewMasterShipmentModeVM, CreateMasterShipmentModeVM, EditMasterShipmentModeVM>, IMasterShipmentModeService
    {
        public MasterShipmentModeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
