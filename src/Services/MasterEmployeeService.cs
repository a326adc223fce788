using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using Services.Common;

namespace PeldaTec.Services
{
    public class MasterEmployeeService : RecordService<MasterEmployee>, IMasterEmployeeService
    {
        public MasterEmployeeService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        public Task<string> GetEmailFromEmployeeId(int masterEmployeeId) => Task.FromResult(_repository.GetById(masterEmployeeId)?.Email);

        public Task<string> GetNameFromEmployeeId(int masterEmployeeId) => Task.FromResult(_repository.GetById(masterEmployeeId)?.Name);

        public Task<string> GetNameFromUserId(int? userId) => Task.FromResult(_repository.Find(x => x.UserId == userId)?.Name);

        public Task<string> GetEmailFromUserId(int? userId) => Task.FromResult(_repository.Find(x => x.UserId == userId)?.Email);
    }
}
