using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// The motor options; a main group 3 is a motor by its MotorId. A price is the motor's first
    /// that is set.
    /// </summary>
    public interface IDIBMOService : IBaseService<DIBMO, ViewDIBMOVM, CreateDIBMOVM, EditDIBMOVM>
    {
        Task<List<DIBOptionVM>> GetBreakSize(int mainGroup3Id);
        /// <summary>The HRHF price of the brake size's row of the motor.</summary>
        Task<decimal?> GetHRHFPriceByMainGroup3IdAndBreakSizeId(int mainGroup3Id, int breakSizeId);
        /// <summary>The HR positions of the configuration parts.</summary>
        Task<List<DIBOptionVM>> GetHRPosition();
        Task<decimal?> GetTFPriceByMainGroup3Id(int mainGroup3Id);
        Task<decimal?> GetVfanPriceByMainGroup3Id(int mainGroup3Id);
        Task<decimal?> GetRSPriceByMainGroup3Id(int mainGroup3Id);
        Task<decimal?> GetSpecialLubricantPriceByMainGroup3Id(int mainGroup3Id);
        Task<decimal?> GetIPPriceByMainGroup3Id(int mainGroup3Id);
        Task<decimal?> GetTwoWPriceByMainGroup3Id(int mainGroup3Id);
        Task<decimal?> GetCPriceByMainGroup3Id(int mainGroup3Id);
    }
}
