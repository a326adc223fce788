using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBComboRPMAndRatioService : IDIBComboRPMAndRatioService
    {
    }
}
