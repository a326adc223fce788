using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services
{
    public class CommonService : ICommonService
    {
        /// <summary>Each call stores a new file, named by the document and the time.</summary>
        public async Task<AttachmentToFlowVM> addFlowConversionFilePdf(byte[] bytes, string filePath, string folderName, string moduleText, string documentNo, int? userId, int id)
        {
            string folder = Path.Combine(folderName, moduleText, documentNo);
            string fileName = $"{moduleText}_{documentNo}_{DateTime.Now:yyyyMMddHHmmssfff}.pdf";
            Directory.CreateDirectory(Path.Combine(filePath, folder));
            await File.WriteAllBytesAsync(Path.Combine(filePath, folder, fileName), bytes);
            return new AttachmentToFlowVM { FileName = fileName, FilePath = Path.Combine(folder, fileName), SystemName = moduleText, SeedingValidityTypeValue = "Valid", Date = DateTime.Now };
        }
    }
}
