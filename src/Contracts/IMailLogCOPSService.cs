using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>The mails that the COPS mail reader has handled.</summary>
    public interface IMailLogCOPSService
    {
        Task<List<ViewMailLogCOPSVM>> GetAllData();
        Task<ViewMailLogCOPSVM> GetMailLogCOPSByMailUid(string mailUid);
        Task Create(CreateMailLogCOPSVM createVM, int? userId);
        Task Save();
    }
}
