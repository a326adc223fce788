using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterMaterialGroupService : IMasterMaterialGroupService
    {
    }
}
