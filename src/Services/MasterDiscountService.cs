using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterDiscountService : BaseService<MasterDiscount, ViewMasterDiscountVM, CreateMasterDiscountVM, EditMasterDiscountVM>, IMasterDiscountService
    {
        public MasterDiscountService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Null when no in-effect discount has this type. Both bounds are inclusive: with Min 5 and
        /// Max 10, both 5 and 10 are valid, 10.01 is not.
        /// </summary>
        public async Task<DiscountValidRangeVM> CheckDiscountValidRange(decimal discount, string seedingOrderTypeValue)
        {
            var range = (await GetByEffectiveDate()).Discounts.FirstOrDefault(x => x.SeedingQuotationTypeValue == seedingOrderTypeValue);
            if (range == null)
            {
                return null;
            }
            return new DiscountValidRangeVM
            {
                SeedingQuotationTypeValue = range.SeedingQuotationTypeValue,
                MinDiscount = range.MinDiscount,
                MaxDiscount = range.MaxDiscount,
                IsValid = discount >= range.MinDiscount && discount <= range.MaxDiscount
            };
        }

        public Task<ViewByEffectiveFromDiscountVM> GetByEffectiveDate()
        {
            // Grouping runs in memory after ToList. Each type keeps only the first row in the
            // order the query returns, so that order decides which row wins.
            var inEffect = _repository.Query().InEffect().ToList().GroupBy(x => x.SeedingQuotationTypeValue).Select(x => x.First());
            return Task.FromResult(new ViewByEffectiveFromDiscountVM { Discounts = _mapper.Map<List<ViewMasterDiscountVM>>(inEffect) });
        }
    }
}
