using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Only BaseService's list, create and edit of attachment types; nothing is overridden.
    /// </summary>
    public class MasterAttachmentTypeService : BaseService<MasterAttachmentType, ViewMasterAttachmentTypeVM, CreateMasterAttachmentTypeVM, EditMasterAttachmentTypeVM>, IMasterAttachmentTypeService
    {
        public MasterAttachmentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
