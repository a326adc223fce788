namespace PeldaTec.Contracts
{
    public interface IMasterComplaintTypeService
    {
    }
}
