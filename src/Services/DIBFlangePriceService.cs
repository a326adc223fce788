using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBFlangePriceService : IDIBFlangePriceService
    {
    }
}
