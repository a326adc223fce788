namespace PeldaTec.Contracts
{
    public interface IDIBMotorDataService
    {
    }
}
