using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBMotorDataService : IDIBMotorDataService
    {
    }
}
