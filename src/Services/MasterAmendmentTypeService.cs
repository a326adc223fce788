using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterAmendmentTypeService : IMasterAmendmentTypeService
    {
    }
}
