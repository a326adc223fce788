using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterWarrantyTypeService : IMasterWarrantyTypeService
    {
    }
}
