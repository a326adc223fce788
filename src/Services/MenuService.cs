using Contracts;

namespace Services
{
    public class MenuService : IMenuService
    {
    }
}
