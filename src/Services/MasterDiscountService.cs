using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterDiscountService : IMasterDiscountService
    {
    }
}
