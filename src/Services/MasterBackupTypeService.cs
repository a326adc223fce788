using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterBackupTypeService : IMasterBackupTypeService
    {
    }
}
