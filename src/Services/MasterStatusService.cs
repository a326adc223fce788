using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterStatusService : BaseService<MasterStatus, ViewMasterStatusVM, CreateMasterStatusVM, EditMasterStatusVM>, IMasterStatusService
    {
        public MasterStatusService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// A new default status takes the place of the old one: there is one default.
        /// </summary>
        public override async Task Create(CreateMasterStatusVM createVM, int? userId)
        {
            if (createVM.IsDefault)
            {
                // Passing 0 excludes no status, so every current default is cleared before the new
                // one is added.
                ClearDefault(0);
            }
            await base.Create(createVM, userId);
        }

        public override async Task Modify(EditMasterStatusVM editVM, int? userId)
        {
            // A status edited to not default clears nothing, so after that edit no status may be
            // default.
            if (editVM.IsDefault)
            {
                // The edited status is left out so it is not cleared and then set again.
                ClearDefault(editVM.Id);
            }
            await base.Modify(editVM, userId);
        }

        private void ClearDefault(int id)
        {
            // Each former default is marked for update one by one.
            foreach (MasterStatus status in _repository.FindAll(x => x.IsDefault && x.Id != id))
            {
                status.IsDefault = false;
                _repository.Update(status);
            }
        }
    }
}
