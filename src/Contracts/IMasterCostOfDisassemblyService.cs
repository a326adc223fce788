namespace PeldaTec.Contracts
{
    public interface IMasterCostOfDisassemblyService
    {
    }
}
