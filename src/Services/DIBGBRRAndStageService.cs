using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBGBRRAndStageService : BaseService<DIBGBRRAndStage, DIBGBRRAndStageVM, CreateDIBGBRRAndStageVM, EditDIBGBRRAndStageVM>, IDIBGBRRAndStageService
    {
        public DIBGBRRAndStageService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public async Task BulkModifyPercentage(BulkDIBGBRRAndStagePercentageVM percentageVM, int? userId)
        {
            // Every live row gets the same percentage, and deleted rows keep theirs. All changes
            // are saved once, after the loop.
            foreach (var entity in _repository.Query().Where(x => !x.IsDelete).ToList())
            {
                entity.PercentageIncrease = percentageVM.PercentageIncrease;
                // Price raised by the percentage: Price 200 at 15 gives 200 + 30 = 230.
                entity.FinalPrice = entity.Price + entity.Price * percentageVM.PercentageIncrease / 100;
                entity.ModifiedBy = userId;
                entity.ModifiedDate = DateTime.Now;
                _repository.Update(entity);
            }
            await _unitOfWork.SaveAsync();
        }
    }
}
