namespace PeldaTec.Contracts
{
    public interface IMasterDistrictService
    {
    }
}
