using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IDIBMotorPriceService : IBaseService<DIBMotorPrice, DIBMotorPriceVM, CreateDIBMotorPriceVM, EditDIBMotorPriceVM>
    {
        /// <summary>The prices of the motor that a motor data record (main group 3) names.</summary>
        Task<List<BrakeMotorWithoutBrakePriceVM>> GetBrakeMotorWithoutBrakeByMainGroup3Id(int mainGroup3Id);
    }
}
