namespace PeldaTec.Contracts
{
    public interface IDIBMotorPriceService
    {
    }
}
