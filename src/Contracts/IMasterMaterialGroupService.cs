namespace PeldaTec.Contracts
{
    public interface IMasterMaterialGroupService
    {
    }
}
