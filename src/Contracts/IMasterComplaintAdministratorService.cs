namespace PeldaTec.Contracts
{
    public interface IMasterComplaintAdministratorService
    {
    }
}
