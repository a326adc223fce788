using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class UserRightService : IUserRightService
    {
    }
}
