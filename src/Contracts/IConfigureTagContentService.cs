namespace PeldaTec.Contracts
{
    public interface IConfigureTagContentService
    {
    }
}
