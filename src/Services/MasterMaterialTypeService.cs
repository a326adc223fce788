using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterMaterialTypeService : IMasterMaterialTypeService
    {
    }
}
