using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Lists, creates and edits amendment types through BaseService alone; nothing is overridden.
    /// </summary>
    public class MasterAmendmentTypeService : BaseService<MasterAmendmentType, ViewMasterAmendmentTypeVM, CreateMasterAmendmentTypeVM, EditMasterAmendmentTypeVM>, IMasterAmendmentTypeService
    {
        public MasterAmendmentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
