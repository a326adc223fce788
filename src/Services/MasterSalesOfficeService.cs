using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterSalesOfficeService : IMasterSalesOfficeService
    {
    }
}
