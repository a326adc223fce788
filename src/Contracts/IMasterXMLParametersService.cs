namespace PeldaTec.Contracts
{
    public interface IMasterXMLParametersService
    {
    }
}
