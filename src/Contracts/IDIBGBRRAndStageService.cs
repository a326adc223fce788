using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IDIBGBRRAndStageService : IExcelMasterService<DIBGBRRAndStage, DIBGBRRAndStageVM, CreateDIBGBRRAndStageVM, EditDIBGBRRAndStageVM>
    {
        Task<PaginationResult<DIBGBRRAndStageVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBGBRRAndStageByFilterVM filterVM);
        /// <summary>Gives every record the percentage increase and its final price.</summary>
        Task BulkModifyPercentage(BulkDIBGBRRAndStagePercentageVM percentageVM, int? userId);
    }
}
