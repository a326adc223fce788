using Contracts;

namespace Services
{
    public class RoleService : IRoleService
    {
    }
}
