using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IDIBGBRRAndStageService : IBaseService<DIBGBRRAndStage, DIBGBRRAndStageVM, CreateDIBGBRRAndStageVM, EditDIBGBRRAndStageVM>
    {
        /// <summary>Gives every record the percentage increase and its final price.</summary>
        Task BulkModifyPercentage(BulkDIBGBRRAndStagePercentageVM percentageVM, int? userId);
    }
}
