namespace PeldaTec.Contracts
{
    public interface ITemplateService
    {
    }
}
