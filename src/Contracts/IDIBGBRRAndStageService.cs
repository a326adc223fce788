namespace PeldaTec.Contracts
{
    public interface IDIBGBRRAndStageService
    {
    }
}
