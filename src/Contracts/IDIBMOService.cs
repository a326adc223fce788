namespace PeldaTec.Contracts
{
    public interface IDIBMOService
    {
    }
}
