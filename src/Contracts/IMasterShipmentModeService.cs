namespace PeldaTec.Contracts
{
    public interface IMasterShipmentModeService
    {
    }
}
