using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterComplaintAdministratorService : IMasterComplaintAdministratorService
    {
    }
}
