namespace PeldaTec.Contracts
{
    public interface IMasterWarrantyTypeService
    {
    }
}
