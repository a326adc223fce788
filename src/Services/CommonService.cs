using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using System.IO.Compression;
using System.Text;

namespace PeldaTec.Services
{
    public class CommonService : ICommonService
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IRepository<EmailProcesserAudits> _emailProcesserAudits;

        public CommonService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
            _emailProcesserAudits = unitOfWork.GetRepository<EmailProcesserAudits>();
        }

        /// <summary>Each call stores a new file, named by the document and the time, or fileName where given.</summary>
        public Task<AttachmentToFlowVM> addFlowConversionFilePdf(byte[] bytes, string filePath, string folderName, string moduleText, string documentNo, int? userId, int id, string fileName = null)
        {
            // A given fileName gets .pdf appended, and a second call with the same name overwrites
            // the file.
            return Store(bytes, filePath, folderName, moduleText, documentNo, (fileName ?? $"{moduleText}_{documentNo}_{DateTime.Now:yyyyMMddHHmmssfff}") + ".pdf");
        }

        public Task<AttachmentToFlowVM> addFlowConversionFile(StringBuilder html, string filePath, string folderName, string moduleText, string documentNo, int? userId, int id)
        {
            return Store(Encoding.UTF8.GetBytes(html.ToString()), filePath, folderName, moduleText, documentNo, $"{moduleText}_{documentNo}_{DateTime.Now:yyyyMMddHHmmssfff}.html");
        }

        private static async Task<AttachmentToFlowVM> Store(byte[] bytes, string filePath, string folderName, string moduleText, string documentNo, string fileName)
        {
            // Files go in folderName/moduleText/documentNo under filePath. The returned FilePath
            // leaves out filePath so it can be rejoined to the same root.
            string folder = Path.Combine(folderName, moduleText, documentNo);
            // Does nothing when the folder already exists.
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

        /// <summary>
        /// Reads notification.Id, so the notification must already be saved, as
        /// CreateFlowNotification does.
        /// </summary>
        public void CreateUserNotification(Notification notification, int[] employeeIds)
        {
            var userNotifications = _unitOfWork.GetRepository<UserNotification>();
            foreach (int employeeId in employeeIds)
            {
                userNotifications.Create(new UserNotification { NotificationId = notification.Id, MasterEmployeeId = employeeId });
            }
            // Saves synchronously through the repository, even when employeeIds is empty.
            userNotifications.Save();
        }

        /// <summary>Each attachment (its FilePath as stored, or as the lists give it, under virtualPath) goes into the .zip under its FileName.</summary>
        public Task<string> CreateZipFiles(ZipAttachmentVM zipAttachmentVM, string zipPath, string filePath, string virtualPath)
        {
            // An empty ZipName falls back to Attachments. The timestamp to the millisecond keeps
            // archive names apart.
            string zipName = $"{(string.IsNullOrEmpty(zipAttachmentVM.ZipName) ? "Attachments" : zipAttachmentVM.ZipName)}_{DateTime.Now:yyyyMMddHHmmssfff}.zip";
            Directory.CreateDirectory(Path.Combine(filePath, zipPath));
            // Create mode fails when an archive with this name already exists.
            using (ZipArchive zip = ZipFile.Open(Path.Combine(filePath, zipPath, zipName), ZipArchiveMode.Create))
            {
                foreach (var attachment in zipAttachmentVM.COPSAttachments)
                {
                    // With virtualPath "/files", "/files/a/b.pdf" becomes "/a/b.pdf", and the
                    // leading slash is then trimmed so the path joins filePath.
                    string path = attachment.FilePath.StartsWith(virtualPath + "/") ? attachment.FilePath[virtualPath.Length..] : attachment.FilePath;
                    // A missing source file throws and ends the archive. A null FileName falls
                    // back to the file's own name.
                    zip.CreateEntryFromFile(Path.Combine(filePath, path.TrimStart('/')), attachment.FileName ?? Path.GetFileName(path));
                }
            }
            // Returns the virtual path, not the disk path.
            return Task.FromResult($"{virtualPath}/{zipPath}/{zipName}");
        }

        /// <summary>A run logged without its time is logged at the time of the call.</summary>
        public async Task EmailProcesserLog(EmailProcesserAudits emailProcesserAudit)
        {
            // default is DateTime.MinValue, which stands for a time that was not set.
            if (emailProcesserAudit.SchedulerTime == default)
            {
                emailProcesserAudit.SchedulerTime = DateTime.Now;
            }
            await _emailProcesserAudits.AddAsync(emailProcesserAudit);
            await _emailProcesserAudits.SaveAsync();
        }

        /// <summary>
        /// The highest Id wins, not the latest SchedulerTime. The result is null when no run is
        /// logged.
        /// </summary>
        public async Task<DateTime?> GetLastEmailProcesserLog() =>
            await _emailProcesserAudits.Query().OrderByDescending(x => x.Id).Select(x => (DateTime?)x.SchedulerTime).FirstOrDefaultAsync();
    }
}
