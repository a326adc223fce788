using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterDesignationService : IMasterDesignationService
    {
    }
}
