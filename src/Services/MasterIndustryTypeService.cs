using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterIndustryTypeService : IMasterIndustryTypeService
    {
    }
}
