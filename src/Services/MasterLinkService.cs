using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterLinkService : BaseService<MasterLink, MasterLinkVM, CreateMasterLinkVM, EditMasterLinkVM>, IMasterLinkService
    {
        public MasterLinkService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Unlike the base Create, this one also takes the uploaded file's fields.
        /// </summary>
        public Task Create(CreateMasterLinkVM createVM, int? userId, MasterLinkFileVM file)
        {
            // The create model is mapped first and the file model is mapped onto it, so the file's
            // fields overwrite any of the same name.
            MasterLink link = _mapper.Map(file, _mapper.Map<MasterLink>(createVM));
            link.CreatedBy = userId;
            link.CreatedDate = DateTime.Now;
            _repository.Create(link);
            return Task.CompletedTask;
        }

        public async Task Modify(EditMasterLinkVM editVM, int? userId, MasterLinkFileVM file)
        {
            await Modify(editVM, userId);
            // File fields are written only when a new path is given. Otherwise the stored file
            // stays as it was.
            if (file.FilePath != null)
            {
                await Change(editVM.Id, link => _mapper.Map(file, link));
            }
        }
    }
}
