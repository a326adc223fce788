namespace PeldaTec.Contracts
{
    public interface IMasterMaterialTypeService
    {
    }
}
