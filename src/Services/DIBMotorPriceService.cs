using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBMotorPriceService : IDIBMotorPriceService
    {
    }
}
