namespace PeldaTec.Contracts
{
    public interface ICommonService
    {
    }
}
