namespace PeldaTec.Contracts
{
    public interface IDIBComboRPMAndRatioService
    {
    }
}
