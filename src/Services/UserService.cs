using Contract.Common;
using Contracts;
using Entities.Models;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;

namespace Services
{
    public class UserService : IUserService
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IRepository<User> _userRepository;
        private readonly IRepository<Role> _roleRepository;

        public UserService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
            _userRepository = unitOfWork.GetRepository<User>();
            _roleRepository = unitOfWork.GetRepository<Role>();
        }

        /// <summary>
        /// The user with this name and password, with its role's name; null where none matches.
        /// </summary>
        public async Task<User> Authenticate(string userName, string password, bool ldapVerification)
        {
            User user = _userRepository.Find(x => x.UserName == userName && x.Password == password);
            if (user != null)
            {
                user.RoleName = _roleRepository.GetById(user.RoleId)?.Name;
            }
            return await Task.FromResult(user);
        }

        public async Task<User> GetById(int id)
        {
            return await Task.FromResult(_userRepository.GetById(id));
        }

        public async Task<IEnumerable<User>> GetAll()
        {
            return await Task.FromResult(_userRepository.FindAll(x => !x.IsDelete));
        }

        /// <summary>
        /// One page of the users that are not deleted, whose name holds the common search.
        /// </summary>
        public async Task<(IEnumerable<User> list, int RecordCount)> GetPaginated(PaginationBy paginationBy)
        {
            var query = _userRepository.Query().Where(x => !x.IsDelete);
            if (!string.IsNullOrEmpty(paginationBy.CommonSearch))
            {
                query = query.Where(x => x.UserName.ToLower().Contains(paginationBy.CommonSearch.ToLower()));
            }
            return await Task.FromResult(query.OrderBy(paginationBy.OrderBy).ToPage(paginationBy.PageIndex, paginationBy.PageSize));
        }

        /// <summary>
        /// Whether another user that is not deleted has this user's name.
        /// </summary>
        public async Task<bool> Exists(User user)
        {
            return await Task.FromResult(_userRepository.Query().Any(x => x.UserName == user.UserName && x.Id != user.Id && !x.IsDelete));
        }

        public async Task Add(User user)
        {
            _userRepository.Create(user);
            await Task.CompletedTask;
        }

        public async Task Edit(User user)
        {
            _userRepository.Update(user);
            await Task.CompletedTask;
        }

        public async Task ToogleStatus(int id, bool isActive)
        {
            await Change(id, user => user.IsActive = isActive);
        }

        public async Task Delete(int id)
        {
            await Change(id, user => user.IsDelete = true);
        }

        public async Task<bool> ChangePassword(int id, string newPassword)
        {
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

        public async Task Save()
        {
            await _unitOfWork.SaveAsync();
        }

        /// <summary>
        /// Changes one user and saves it; a user that does not exist is refused.
        /// </summary>
        private async Task Change(int id, Action<User> change)
        {
            User user = _userRepository.GetById(id) ?? throw new PeldaTec.WebApi.Exceptions.RecoredNotExistsException(StatusMessages.NotFound);
            change(user);
            _userRepository.Update(user);
            await _unitOfWork.SaveAsync();
        }
    }
}
