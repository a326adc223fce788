using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterSparePartListService : IMasterSparePartListService
    {
    }
}
