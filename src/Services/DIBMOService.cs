using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;
using System.Linq.Expressions;

namespace PeldaTec.Services
{
    public class DIBMOService : BaseService<DIBMO, ViewDIBMOVM, CreateDIBMOVM, EditDIBMOVM>, IDIBMOService
    {
        public DIBMOService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Each live row of the motor is one brake size option. Its Id is the breakSizeId that
        /// GetHRHFPriceByMainGroup3IdAndBreakSizeId takes.
        /// </summary>
        public Task<List<DIBOptionVM>> GetBreakSize(int mainGroup3Id)
        {
            return Task.FromResult(Motor(mainGroup3Id).OrderBy(x => x.Id)
                .Select(x => new DIBOptionVM { Id = x.Id, Name = x.BrakeSize, Price = x.BrakePrice }).ToList());
        }

        public Task<decimal?> GetHRHFPriceByMainGroup3IdAndBreakSizeId(int mainGroup3Id, int breakSizeId)
        {
            // Null where breakSizeId is not a live row of this motor.
            return Task.FromResult(Motor(mainGroup3Id).Where(x => x.Id == breakSizeId).Select(x => x.HRHF).FirstOrDefault());
        }

        /// <summary>
        /// HR position options come from the live part list, not from DIBMO rows.
        /// </summary>
        public Task<List<DIBOptionVM>> GetHRPosition()
        {
            var parts = _unitOfWork.GetRepository<DIBLauffMaster>().Query().Where(x => x.IsActive && !x.IsDelete);
            return Task.FromResult(DIBMotorDataService.Options(parts, x => x.HRPosition));
        }

        public Task<decimal?> GetTFPriceByMainGroup3Id(int mainGroup3Id) => Price(mainGroup3Id, x => x.TFPrice);
        public Task<decimal?> GetVfanPriceByMainGroup3Id(int mainGroup3Id) => Price(mainGroup3Id, x => x.VFan);
        public Task<decimal?> GetRSPriceByMainGroup3Id(int mainGroup3Id) => Price(mainGroup3Id, x => x.RSPrice);
        public Task<decimal?> GetSpecialLubricantPriceByMainGroup3Id(int mainGroup3Id) => Price(mainGroup3Id, x => x.FKM);
        public Task<decimal?> GetIPPriceByMainGroup3Id(int mainGroup3Id) => Price(mainGroup3Id, x => x.IP);
        public Task<decimal?> GetTwoWPriceByMainGroup3Id(int mainGroup3Id) => Price(mainGroup3Id, x => x.TwoW);
        public Task<decimal?> GetCPriceByMainGroup3Id(int mainGroup3Id) => Price(mainGroup3Id, x => x.C);

        /// <summary>
        /// Returns the first non-null price among the motor's rows by Id, so a later row can supply
        /// a price an earlier one leaves empty. Null where no row sets it.
        /// </summary>
        private Task<decimal?> Price(int mainGroup3Id, Expression<Func<DIBMO, decimal?>> price)
        {
            return Task.FromResult(Motor(mainGroup3Id).OrderBy(x => x.Id).Select(price).Where(x => x != null).FirstOrDefault());
        }

        /// <summary>
        /// MotorId is matched against the main group 3 id.
        /// </summary>
        private IQueryable<DIBMO> Motor(int mainGroup3Id)
        {
            return _repository.Query().Where(x => x.MotorId == mainGroup3Id && x.IsActive && !x.IsDelete);
        }
    }
}
