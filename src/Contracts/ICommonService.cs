using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface ICommonService
    {
        /// <summary>Stores a document's PDF under filePath/folderName/moduleText/documentNo and returns it as an attachment (FilePath under filePath).</summary>
        Task<AttachmentToFlowVM> addFlowConversionFilePdf(byte[] bytes, string filePath, string folderName, string moduleText, string documentNo, int? userId, int id);
    }
}
