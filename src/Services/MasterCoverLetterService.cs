using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterCoverLetterService : BaseService<MasterCoverLetter, ViewMasterCoverLetterVM, CreateMasterCoverLetterVM, EditMasterCoverLetterVM>, IMasterCoverLetterService
    {
        public MasterCoverLetterService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<ViewMasterCoverLetterVM> GetByEffectiveDate()
        {
            // The first row that InEffect keeps; null where none is in effect.
            return Task.FromResult(_mapper.Map<ViewMasterCoverLetterVM>(_repository.Query().InEffect().FirstOrDefault()));
        }
    }
}
