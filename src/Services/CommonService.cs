using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using System.Text;

namespace PeldaTec.Services
{
    public class CommonService : ICommonService
    {
        private readonly IUnitOfWork _unitOfWork;

        public CommonService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>Each call stores a new file, named by the document and the time, or fileName where given.</summary>
        public Task<AttachmentToFlowVM> addFlowConversionFilePdf(byte[] bytes, string filePath, string folderName, string moduleText, string documentNo, int? userId, int id, string fileName = null)
        {
            return Store(bytes, filePath, folderName, moduleText, documentNo, (fileName ?? $"{moduleText}_{documentNo}_{DateTime.Now:yyyyMMddHHmmssfff}") + ".pdf");
        }

        public Task<AttachmentToFlowVM> addFlowConversionFile(StringBuilder html, string filePath, string folderName, string moduleText, string documentNo, int? userId, int id)
        {
            return Store(Encoding.UTF8.GetBytes(html.ToString()), filePath, folderName, moduleText, documentNo, $"{moduleText}_{documentNo}_{DateTime.Now:yyyyMMddHHmmssfff}.html");
        }

        private static async Task<AttachmentToFlowVM> Store(byte[] bytes, string filePath, string folderName, string moduleText, string documentNo, string fileName)
        {
            string folder = Path.Combine(folderName, moduleText, documentNo);
            Directory.CreateDirectory(Path.Combine(filePath, folder));
            await File.WriteAllBytesAsync(Path.Combine(filePath, folder, fileName), bytes);
            return new AttachmentToFlowVM { FileName = fileName, FilePath = Path.Combine(folder, fileName), SystemName = moduleText, SeedingValidityTypeValue = "Valid", Date = DateTime.Now };
        }

        public async Task CreateFlowNotification(Notification notification)
        {
            notification.CreatedDate = DateTime.Now;
            _unitOfWork.GetRepository<Notification>().Create(notification);
            await _unitOfWork.SaveAsync();
        }

        public void CreateUserNotification(Notification notification, int[] employeeIds)
        {
            var userNotifications = _unitOfWork.GetRepository<UserNotification>();
            foreach (int employeeId in employeeIds)
            {
                userNotifications.Create(new UserNotification { NotificationId = notification.Id, MasterEmployeeId = employeeId });
            }
            userNotifications.Save();
        }
    }
}
