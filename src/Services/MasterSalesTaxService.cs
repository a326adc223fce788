using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Sales taxes are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterSalesTaxService : BaseService<MasterSalesTax, ViewMasterSalesTaxVM, CreateMasterSalesTaxVM, EditMasterSalesTaxVM>, IMasterSalesTaxService
    {
        public MasterSalesTaxService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
