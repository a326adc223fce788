namespace PeldaTec.Contracts
{
    public interface IMasterSEWFOCSupplyService
    {
    }
}
