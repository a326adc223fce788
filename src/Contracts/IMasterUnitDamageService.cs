namespace PeldaTec.Contracts
{
    public interface IMasterUnitDamageService
    {
    }
}
