using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Exceptions;

namespace PeldaTec.Services
{
    /// <summary>
    /// A parameter's name stands once among the records not deleted: a duplicate is refused with
    /// RecordAlreadyExistException.
    /// </summary>
    public class MasterXMLParametersService : BaseService<MasterXMLParameters, ViewMasterXMLParametersVM, CreateMasterXMLParametersVM, EditMasterXMLParametersVM>, IMasterXMLParametersService
    {
        public MasterXMLParametersService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public override async Task Create(CreateMasterXMLParametersVM createVM, int? userId)
        {
            // Passing 0 leaves no record out, so any undeleted parameter with the same name
            // refuses the create.
            RefuseDuplicate(createVM.Name, 0);
            await base.Create(createVM, userId);
        }

        public override async Task Modify(EditMasterXMLParametersVM editVM, int? userId)
        {
            // The record's own id is left out, so saving it again under its unchanged name is
            // allowed.
            RefuseDuplicate(editVM.Name, editVM.Id);
            await base.Modify(editVM, userId);
        }

        private void RefuseDuplicate(string name, int id)
        {
            // Deleted records are ignored, so a deleted parameter's name may be used again.
            if (_repository.Query().Any(x => x.Name == name && x.Id != id && !x.IsDelete))
            {
                throw new RecordAlreadyExistException("Data already exist");
            }
        }
    }
}
