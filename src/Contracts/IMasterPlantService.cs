namespace PeldaTec.Contracts
{
    public interface IMasterPlantService
    {
    }
}
