using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterDiscountService : IBaseService<MasterDiscount, ViewMasterDiscountVM, CreateMasterDiscountVM, EditMasterDiscountVM>
    {
        /// <summary>The range in effect for an order (quotation) type, and whether the discount lies in it; null where no range is in effect.</summary>
        Task<DiscountValidRangeVM> CheckDiscountValidRange(decimal discount, string seedingOrderTypeValue);
        /// <summary>The discounts in effect today, the latest of each quotation type.</summary>
        Task<ViewByEffectiveFromDiscountVM> GetByEffectiveDate();
    }
}
