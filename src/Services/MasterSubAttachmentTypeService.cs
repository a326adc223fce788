using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Sub attachment types are served by BaseService, plus a lookup by attachment type.
    /// </summary>
    public class MasterSubAttachmentTypeService : BaseService<MasterSubAttachmentType, ViewMasterSubAttachmentTypeVM, CreateMasterSubAttachmentTypeVM, EditMasterSubAttachmentTypeVM>, IMasterSubAttachmentTypeService
    {
        public MasterSubAttachmentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Only active, undeleted sub-types of that attachment type are returned. An unknown id
        /// gives an empty list.
        /// </summary>
        public List<ViewMasterSubAttachmentTypeVM> GetDataByAttachmentTypeId(int attachmentTypeId)
        {
            return _mapper.Map<List<ViewMasterSubAttachmentTypeVM>>(_repository.FindAll(x => x.MasterAttachmentTypeId == attachmentTypeId && x.IsActive && !x.IsDelete));
        }
    }
}
