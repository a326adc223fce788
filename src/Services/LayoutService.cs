using Contracts;

namespace Services
{
    public class LayoutService : ILayoutService
    {
    }
}
