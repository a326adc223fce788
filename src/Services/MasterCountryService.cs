using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Countries use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterCountryService : BaseService<MasterCountry, ViewMasterCountryVM, CreateMasterCountryVM, EditMasterCountryVM>, IMasterCountryService
    {
        public MasterCountryService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
