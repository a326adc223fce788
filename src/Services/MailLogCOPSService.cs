using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using Services.Common;

namespace PeldaTec.Services
{
    public class MailLogCOPSService : RecordService<MailLogCOPS>, IMailLogCOPSService
    {
        private readonly IMapper _mapper;

        public MailLogCOPSService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork)
        {
            _mapper = mapper;
        }

        public Task<List<ViewMailLogCOPSVM>> GetAllData()
        {
            // Every log is returned, lowest Id first, with no filter.
            return Task.FromResult(_mapper.Map<List<ViewMailLogCOPSVM>>(_repository.Query().OrderBy(x => x.Id).ToList()));
        }

        public Task<ViewMailLogCOPSVM> GetMailLogCOPSByMailUid(string mailUid)
        {
            // Find gives back a single log, so where several share one uid only one of them is
            // returned.
            return Task.FromResult(_mapper.Map<ViewMailLogCOPSVM>(_repository.Find(x => x.MailUid == mailUid)));
        }

        public Task Create(CreateMailLogCOPSVM createVM, int? userId)
        {
            MailLogCOPS log = _mapper.Map<MailLogCOPS>(createVM);
            (log.CreatedBy, log.CreatedDate) = (userId, DateTime.Now);
            // No save here; writing the row is left to the caller.
            _repository.Create(log);
            return Task.CompletedTask;
        }
    }
}
