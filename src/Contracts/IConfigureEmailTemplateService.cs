namespace PeldaTec.Contracts
{
    public interface IConfigureEmailTemplateService
    {
    }
}
