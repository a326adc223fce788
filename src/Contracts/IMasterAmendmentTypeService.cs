namespace PeldaTec.Contracts
{
    public interface IMasterAmendmentTypeService
    {
    }
}
