using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBGBRRAndStageService : IDIBGBRRAndStageService
    {
    }
}
