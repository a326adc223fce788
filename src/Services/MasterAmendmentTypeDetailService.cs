using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterAmendmentTypeDetailService : BaseService<MasterAmendmentTypeDetail, ViewMasterAmendmentTypeDetailVM, CreateMasterAmendmentTypeDetailVM, EditMasterAmendmentTypeDetailVM>, IMasterAmendmentTypeDetailService
    {
        public MasterAmendmentTypeDetailService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public List<ViewMasterAmendmentTypeDetailVM> GetDataByAmendmentTypeId(int amendmentTypeId)
        {
            // Only active, undeleted details of the one type are returned; an id with none gives
            // an empty list.
            return _mapper.Map<List<ViewMasterAmendmentTypeDetailVM>>(_repository.FindAll(x => x.MasterAmendmentTypeId == amendmentTypeId && x.IsActive && !x.IsDelete));
        }
    }
}
