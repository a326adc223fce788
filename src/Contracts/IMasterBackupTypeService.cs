namespace PeldaTec.Contracts
{
    public interface IMasterBackupTypeService
    {
    }
}
