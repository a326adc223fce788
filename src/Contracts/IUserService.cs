using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace Contracts
{
    public interface IUserService
    {
        /// <summary>
        /// The ldapVerification flag is passed in by the caller on each login.
        /// </summary>
        Task<User> Authenticate(string userName, string password, bool ldapVerification);
        Task<User> GetById(int id);
        Task<IEnumerable<User>> GetAll();
        Task<(IEnumerable<User> list, int RecordCount)> GetPaginated(PaginationBy paginationBy);
        Task<bool> Exists(User user);
        /// <summary>
        /// This overload tests any condition, such as whether a user name is already taken.
        /// </summary>
        Task<bool> Exists(System.Linq.Expressions.Expression<Func<User, bool>> expression);
        Task Add(User user);
        Task Edit(User user);
        Task ToogleStatus(int id, bool isActive);
        /// <summary>
        /// Returns a flag rather than throwing, so callers must check it.
        /// </summary>
        Task<bool> Delete(int id);
        Task<bool> ChangePassword(int id, string newPassword);
        Task UpdateProfilePhoto(int userId, PeldaTec.Entities.ViewModel.UserProfilePhotoVM userProfilePhotoVM);
        Task UpdatePageSize(int userId, int pageSize);
        Task Save();
    }
}
