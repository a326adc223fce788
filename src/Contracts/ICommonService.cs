using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using System.Text;

namespace PeldaTec.Contracts
{
    public interface ICommonService
    {
        /// <summary>Stores a document's PDF under filePath/folderName/moduleText/documentNo and returns it as an attachment (FilePath under filePath).</summary>
        Task<AttachmentToFlowVM> addFlowConversionFilePdf(byte[] bytes, string filePath, string folderName, string moduleText, string documentNo, int? userId, int id, string fileName = null);
        /// <summary>Stores a document's summary (HTML) as addFlowConversionFilePdf stores a PDF.</summary>
        Task<AttachmentToFlowVM> addFlowConversionFile(StringBuilder html, string filePath, string folderName, string moduleText, string documentNo, int? userId, int id);
        /// <summary>Adds the notification, saved.</summary>
        Task CreateFlowNotification(Notification notification);
        /// <summary>Sends the notification to the employees, saved.</summary>
        void CreateUserNotification(Notification notification, int[] employeeIds);
        /// <summary>Zips the attachments (under filePath) into filePath/zipPath and returns the link to the .zip under virtualPath.</summary>
        Task<string> CreateZipFiles(ZipAttachmentVM zipAttachmentVM, string zipPath, string filePath, string virtualPath);
        Task EmailProcesserLog(EmailProcesserAudits emailProcesserAudit);
        /// <summary>The time of the last logged run of the e-mail processor; null before the first.</summary>
        Task<DateTime?> GetLastEmailProcesserLog();
    }
}
