namespace PeldaTec.Contracts
{
    public interface IMasterIndustryTypeService
    {
    }
}
