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
    }
}
