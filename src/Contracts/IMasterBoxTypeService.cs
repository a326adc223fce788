namespace PeldaTec.Contracts
{
    public interface IMasterBoxTypeService
    {
    }
}
