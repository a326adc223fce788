using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IDIBMotorPriceService : IExcelMasterService<DIBMotorPrice, DIBMotorPriceVM, CreateDIBMotorPriceVM, EditDIBMotorPriceVM>
    {
        Task<PaginationResult<DIBMotorPriceVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBMotorPriceByFilterVM filterVM);
        /// <summary>The prices of the motor that a motor data record (main group 3) names.</summary>
        Task<List<BrakeMotorWithoutBrakePriceVM>> GetBrakeMotorWithoutBrakeByMainGroup3Id(int mainGroup3Id);
    }
}
