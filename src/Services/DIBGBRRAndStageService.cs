using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBGBRRAndStageService : ExcelMasterService<DIBGBRRAndStage, DIBGBRRAndStageVM, CreateDIBGBRRAndStageVM, EditDIBGBRRAndStageVM>, IDIBGBRRAndStageService
    {
        public DIBGBRRAndStageService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<PaginationResult<DIBGBRRAndStageVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBGBRRAndStageByFilterVM filterVM)
        {
            return PageWhere(pageNumber, pageSize, (x => x.GBCombination, filterVM.GBCombination));
        }

        public async Task BulkModifyPercentage(BulkDIBGBRRAndStagePercentageVM percentageVM, int? userId)
        {
            foreach (var entity in _repository.Query().Where(x => !x.IsDelete).ToList())
            {
                entity.PercentageIncrease = percentageVM.PercentageIncrease;
                entity.FinalPrice = entity.Price + entity.Price * percentageVM.PercentageIncrease / 100;
                entity.ModifiedBy = userId;
                entity.ModifiedDate = DateTime.Now;
                _repository.Update(entity);
            }
            await _unitOfWork.SaveAsync();
        }
    }
}
