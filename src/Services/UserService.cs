using Contract.Common;
using Contracts;
using Entities.Models;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using Services.Common;

namespace Services
{
    public class UserService : RecordService<User>, IUserService
    {
        private readonly IRepository<Role> _roleRepository;

        public UserService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
            _roleRepository = unitOfWork.GetRepository<Role>();
        }

        /// <summary>
        /// The user with this name and password, with its role's name; null where none matches.
        /// </summary>
        public Task<User> Authenticate(string userName, string password, bool ldapVerification)
        {
            // Compares the stored password exactly as given. ldapVerification plays no part in
            // this match.
            User user = _repository.Find(x => x.UserName == userName && x.Password == password);
            if (user != null)
            {
                // RoleName stays null where the role id matches no role.
                user.RoleName = _roleRepository.GetById(user.RoleId)?.Name;
            }
            return Task.FromResult(user);
        }

        public Task<IEnumerable<User>> GetAll()
        {
            return Task.FromResult(_repository.FindAll(x => !x.IsDelete));
        }

        /// <summary>
        /// One page of the users that are not deleted, whose name holds the common search.
        /// </summary>
        public async Task<(IEnumerable<User> list, int RecordCount)> GetPaginated(PaginationBy paginationBy)
        {
            return await Page(paginationBy, x => x.UserName);
        }

        /// <summary>
        /// Whether another user that is not deleted has this user's name.
        /// </summary>
        public Task<bool> Exists(User user)
        {
            // Leaving out the user's own id lets a user be saved again under an unchanged name.
            // Deleted users never block a name.
            return Task.FromResult(_repository.Query().Any(x => x.UserName == user.UserName && x.Id != user.Id && !x.IsDelete));
        }

        public async Task ToogleStatus(int id, bool isActive)
        {
            await Change(id, user => user.IsActive = isActive);
        }

        public Task<bool> Exists(System.Linq.Expressions.Expression<Func<User, bool>> expression)
        {
            // The expression alone decides, so deleted users count unless it excludes them.
            return Task.FromResult(_repository.Query().Any(expression));
        }

        public async Task<bool> Delete(int id)
        {
            // Only marks the row deleted; GetAll and Exists(User) then skip it. Returns true
            // without checking the id.
            await Change(id, user => user.IsDelete = true);
            return true;
        }

        public async Task<bool> ChangePassword(int id, string newPassword)
        {
            // The password is stored as given. Authenticate compares against this same value.
            await Change(id, user => user.Password = newPassword);
            return true;
        }

        public async Task UpdateProfilePhoto(int userId, UserProfilePhotoVM userProfilePhotoVM)
        {
            await Change(userId, user =>
            {
                user.ProfilePhotoName = userProfilePhotoVM.ProfilePhotoName;
                user.ProfilePhotoPath = userProfilePhotoVM.ProfilePhotoPath;
            });
        }

        public async Task UpdatePageSize(int userId, int pageSize)
        {
            await Change(userId, user => user.PageSize = pageSize);
        }
    }
}
