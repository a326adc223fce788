/*
 * Serves the user endpoints: sign-in, token refresh, user CRUD, datatable paging, password change,
 * profile photo upload and page-size preference. Every action except authenticate and refresh runs
 * behind the TokenVerify service filter. Each action delegates persistence to the injected user
 * service, and writes are followed by a separate Save call. Sign-in and refresh form a pair:
 * sign-in stores a refresh token on the user record, and refresh accepts a request only while that
 * stored token matches. Both write the resolved principal into the static
 * ExtensionMethods.LoggedInUser property, which is state shared outside the controller instance.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Contract.Common;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Headers;
using Microsoft.AspNetCore.Mvc;
using PeldaTec.WebApi.Filters;
using System.Data.Common;
using Entities.Models;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Entities.DTO;
using Entities.ViewModel;
using PeldaTec.Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using System.Security.Claims;
using PeldaTec.WebApi.Exceptions;
using common = PeldaTec.WebApi.Common;
using PeldaTec.WebApi.Common;
using Contracts.Common;
using Microsoft.Extensions.Options;
using PeldaTec.WebApi.Helpers;
using Contracts;
using PeldaTec.Contracts;
using PeldaTec.PeldaTec.WebApi.Helpers;
using AutoMapper;
using PeldaTec.Entities.Models;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class UsersController : BaseController<IUserService>
    {
        /// <summary>
        /// Used only by sign-in, to attach lock data for users who have an employee record.
        /// </summary>
        ILockDataService _lockDataService;
        private IUserService _userService;
        /// <summary>
        /// The three repositories are taken from the unit of work once, in the constructor, and are
        /// read during sign-in only.
        /// </summary>
        private readonly IRepository<Entities.Models.UserRights> _userRightsRepository;
        private readonly IRepository<Entities.Models.Modules> _modulesRightsRepository;
        private readonly IRepository<Entities.Models.MasterEmployee> _masterEmployeeRepository;
        private ITokenService _tokenService;
        private readonly IMapper _mapper;
        private readonly AppSettings _appSettings;
        /// <summary>
        /// Instance field reassigned by several actions; other actions use a local of the same name
        /// instead.
        /// </summary>
        private ResponseHelper responseHelper;
        public UsersController(
            global::Contracts.IUserService userService,
            ILockDataService lockDataService,
            ITokenService tokenService,
            IOptions<AppSettings> appSettings,
            IMapper mapper,
            IUnitOfWork unitOfWork
        )
        {
            _userService = userService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
            _mapper = mapper;
            // Each repository is requested by entity type, so these three calls give separate
            // repositories over the same unit of work.
            _userRightsRepository = unitOfWork.GetRepository<global::PeldaTec.Entities.Models.UserRights>();
            _modulesRightsRepository = unitOfWork.GetRepository<global::PeldaTec.Entities.Models.Modules>();
            _masterEmployeeRepository = unitOfWork.GetRepository<global::PeldaTec.Entities.Models.MasterEmployee>();
            _lockDataService = lockDataService;
        }

        /// <summary>
        /// Gets a user by id
        /// </summary>
        /// <param name="id">Id of the user to be fetched</param>
        /// <returns>Returns a action result</returns>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id)
        {

            ResponseHelper responseHelper = new ResponseHelper();
            var user = await _userService.GetById(id);
            // A missing user gives a bare 404 with no ResponseHelper body, unlike the other error
            // paths.
            if (user == null)
            {
                return NotFound();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Successfully";
            responseHelper.Data = user;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit([FromBody] UserDTO userDTO)
        {
            responseHelper = new ResponseHelper();

            // The DTO is mapped to the User entity, and that entity is what gets edited and saved.
            var user = _mapper.Map<User>(userDTO);
            userDTO = _mapper.Map<UserDTO>(user);

            await _userService.Edit(user);
            await _userService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Saved Successfully";

            return Ok(responseHelper);
        }

        /// <summary>
        /// The route packs both values into one segment separated by a comma, for example PUT
        /// api/users/5,false.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            responseHelper = new ResponseHelper();

            await _userService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Saved Successfully";

            return Ok(responseHelper);
        }


        /// <summary>
        /// Authenticates a user by username and password
        /// </summary>
        /// <param name="model">It consists of two properties</param>
        [AllowAnonymous]
        [HttpPost("authenticate")]
        public async Task<IActionResult> AuthenticateAsync([FromBody] TokenVM model)
        {
            responseHelper = new ResponseHelper();
            User user = null;
            // The LDAPVerification setting is passed through, and the service chooses how the
            // password is checked; null means the credentials were rejected.
            user = await _userService.Authenticate(model.UserName, model.Password, _appSettings.LDAPVerification); ;
            if (user == null)
            {
                return BadRequest(new ResponseHelper { Status = 400, Message = "Username or password is incorrect. Try again." });
            }
            // An inactive or soft-deleted account is refused even with correct credentials.
            if (!user.IsActive || user.IsDelete)
            {
                return BadRequest(new ResponseHelper { Status = 400, Message = "Account is inactive. Please contact to Administrator." });
            }

            // An employee record is optional; when one exists, its id, designation and department
            // are added as extra claims.
            var masterEmployee = _masterEmployeeRepository.Find(x => x.UserId == user.Id);
            var claims = new List<Claim>
          {
            new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()),
             new Claim(ClaimTypes.Name, user.UserName.ToString()),
            new Claim(ClaimTypes.Role, user.RoleName ?? ""),
          };
            if (masterEmployee != null)
            {
                claims.AddRange(new[] { new Claim("EmployeeId", masterEmployee.Id.ToString()), new Claim("DesignationId", masterEmployee.MasterDesignationId.ToString()), new Claim("DepartmentId", masterEmployee.MasterDepartmentId.ToString()) });
            }

            var dependencyVM = new TokenDependencyVM()
            {
                SecretKey = _appSettings.SecretKey,
                Duration = _appSettings.Duration,
                Issuer = _appSettings.Issuer,
                Audience = _appSettings.Audience
            };

            // The tokens are set on the user before Edit and Save, so the stored refresh token is
            // the one that Refresh later compares against.
            user.AccessToken = _tokenService.GenerateAccessToken(claims, dependencyVM);
            user.RefreshToken = _tokenService.GenerateRefreshToken();

            // The new access token is read back into a principal and published through the static
            // LoggedInUser property.
            var loggedInUser = _tokenService.GetPrincipalFromExpiredToken(user.AccessToken, _appSettings.SecretKey);
            global::PeldaTec.WebApi.Helpers.ExtensionMethods.LoggedInUser = loggedInUser;

            await _userService.Edit(user);
            await _userService.Save();

            // The password is removed from the user before mapping, so the DTO returned to the
            // client does not carry it.
            var userDTO = _mapper.Map<UserDTO>(user.WithoutPassword());
            // Only rights that are active, not deleted and have IfAccessGranted equal to 1 count;
            // their module ids are then resolved to names one GetById call at a time.
            var roleWiseModules = _userRightsRepository.FindAll(x => x.UserId == user.Id && x.IsActive && !x.IsDelete && x.IfAccessGranted == 1).ToList().Select(x => x.ModulesId);
            // The default module name is looked up only when a default module id is set, and
            // otherwise stays null.
            userDTO.DefaultModuleName = userDTO.DefaultModuleId is null ? null : _modulesRightsRepository.GetById((int)userDTO.DefaultModuleId).Name;
            List<string> roleWiseModulesList = new List<string>();
            foreach (var item in roleWiseModules)
            {
                roleWiseModulesList.Add(_modulesRightsRepository.GetById(item).Name);
            }
            userDTO.UserRightsModules = roleWiseModulesList;
            if (!string.IsNullOrEmpty(userDTO.ProfilePhotoPath))
            {
                // The stored relative photo path is prefixed with VirtualPath so the client gets a
                // servable path.
                userDTO.ProfilePhotoPath = Path.Combine(_appSettings.VirtualPath, userDTO.ProfilePhotoPath);
            }

            userDTO.LDAPVerification = _appSettings.LDAPVerification;
            // A stored page size of 0 means not set, so the configured DefaultPageSize is
            // returned; for example, 0 becomes the default and 25 stays 25.
            userDTO.PageSize = userDTO.PageSize == 0 ? _appSettings.DefaultPageSize : userDTO.PageSize;
            if (masterEmployee != null)
            {
                // Out-of-office details and lock data are filled only when the user has an
                // employee record.
                userDTO.EmployeeId = masterEmployee?.Id;
                userDTO.IsCOPSOutOfOffice = masterEmployee.IsCOPSOutOfOffice;
                userDTO.OutOfOfficeUserId = masterEmployee.OutOfOfficeUserId;
                userDTO.LockData = await _lockDataService.GetLockData(masterEmployee?.Id);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = userDTO;

            return Ok(responseHelper);
        }

        [HttpPost("refresh")]
        [AllowAnonymous]
        public async Task<IActionResult> Refresh([FromBody] TokenVM TokenVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (TokenVM is null)
            {
                return BadRequest("Invalid client request");
            }

            string? accessToken = TokenVM.AccessToken;
            string? refreshToken = TokenVM.RefreshToken;
            // The principal is rebuilt from the access token with the secret key, so the token's
            // claims can be read after it has expired.
            System.Security.Claims.ClaimsPrincipal? principal = _tokenService.GetPrincipalFromExpiredToken(accessToken, _appSettings.SecretKey);
            global::PeldaTec.WebApi.Helpers.ExtensionMethods.LoggedInUser = principal;
            var getLoggedInUserRefreshDuration = global::PeldaTec.WebApi.Helpers.ExtensionMethods.GetLoggedInUserRefreshDuration(principal);
            // The refresh expiry comes from the principal as a string, is parsed with invariant
            // culture and is compared against local DateTime.Now.
            var refreshTokenExpiryTime = DateTime.Parse(getLoggedInUserRefreshDuration, System.Globalization.CultureInfo.InvariantCulture);

            if (DateTime.Now > refreshTokenExpiryTime)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Token expired";
                return BadRequest(responseHelper);
            }
            string username = principal.Identity.Name;
            // The principal's name is converted to an int and used as the user id; a non-numeric
            // name makes Convert.ToInt32 throw FormatException.
            var user = await _userService.GetById(Convert.ToInt32(username));
            // The refresh token must equal the one stored on the user; each successful refresh
            // replaces it, so an older token stops matching.
            if (user is null || user.RefreshToken != refreshToken)
            {
                return BadRequest("Invalid client request");
            }
            var dependencyVM = new TokenDependencyVM()
            {
                SecretKey = _appSettings.SecretKey,
                Duration = _appSettings.Duration,
                Issuer = _appSettings.Issuer,
                Audience = _appSettings.Audience
            };

            // The new access token reuses the claims of the old principal unchanged, so nothing is
            // reloaded from the user or employee records.
            string? newAccessToken = _tokenService.GenerateAccessToken(principal.Claims, dependencyVM);
            string? newRefreshToken = _tokenService.GenerateRefreshToken();

            user.AccessToken = newAccessToken;
            user.RefreshToken = newRefreshToken;

            await _userService.Edit(user);
            await _userService.Save();

            return Ok(new global::Entities.ViewModel.TokenVM()
            {
                AccessToken = newAccessToken,
                RefreshToken = newRefreshToken
            });
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            // Uses the generic helper built from the Success enum value, unlike the other actions,
            // which set Status and Message by hand.
            ResponseHelper<User> objHelper = new ResponseHelper<User>(global::PeldaTec.PeldaTec.WebApi.Helpers.EnumList.ApiResponseEnum.Success);
            var result = await _userService.GetAll();
            objHelper.Data = result;
            return Ok(objHelper);
        }

        /// <summary>
        /// Gets all the users by searching
        /// </summary>
        /// <param name="searchBy">It is a dynamic object as per datatable.</param>
        [HttpPost("getpaginated")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetPaginated(global::Entities.ViewModel.DatatableRequest searchBy)
        {
            ResponseHelper? objHelper = new ResponseHelper();
            var paginationBy = new PaginationBy();

            // The page index comes from the datatable offset; for example, start 20 with length 10
            // gives page 2. With length 0 the integer division throws DivideByZeroException.
            paginationBy.PageIndex = (searchBy.start / searchBy.length);
            paginationBy.PageSize = searchBy.length;
            paginationBy.RecordLimit = searchBy.length;
            paginationBy.CommonSearch = searchBy.search.value;

            string orderBy = "";
            int count = 0;
            // Builds a comma-separated sort clause; for example, order entries on columns whose
            // data is UserName (asc) and Email (desc) give "UserName asc,Email desc". Columns with
            // blank data are skipped.
            foreach (var item in searchBy.order)
            {
                if (!String.IsNullOrWhiteSpace(searchBy.columns[item.column].data))
                {
                    count++;
                    orderBy = orderBy + searchBy.columns[item.column].data + " " + item.dir;
                    // The comma depends on how many entries have been added so far, so a skipped
                    // entry at the end leaves a trailing comma that TrimEnd removes.
                    if (searchBy.order.Count > 1 && searchBy.order.Count != count)
                    {
                        orderBy += ",";
                    }
                }
            }

            paginationBy.OrderBy = orderBy.TrimEnd(',');

            var searchByData = new List<global::Entities.ViewModel.SearchBy>();
            var columnWiseSearching = new List<ColumnWiseSearching>();
            foreach (var item in searchBy.columns)
            {
                var columnWise = new ColumnWiseSearching();
                // Only columns that carry a non-empty search value become filters, and they all go
                // into a single SearchBy entry.
                if (!string.IsNullOrEmpty(item.search.value))
                {
                    columnWise.ColumnName = item.data;
                    columnWise.SearchValue = item.search.value;
                    columnWiseSearching.Add(columnWise);
                }
            }

            searchByData.Add(new global::Entities.ViewModel.SearchBy { ColumnWiseSearching = columnWiseSearching });
            paginationBy.SearchBy = searchByData;

            var result = await _userService.GetPaginated(paginationBy);
            var dtResponse = new DatatableResponse<User>();
            dtResponse.data = result.list.ToList();
            dtResponse.draw = searchBy.draw;
            // Both totals use the same RecordCount from the service.
            dtResponse.recordsTotal = result.RecordCount;
            dtResponse.recordsFiltered = result.RecordCount;
            objHelper.Status = 200;
            objHelper.Message = "Get Successfully";
            objHelper.Data = dtResponse;
            return Ok(objHelper);
        }

        /// <summary>
        /// It will add a user in the database
        /// </summary>
        /// <param name="entity">Class representing a user in the system</param>
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(User entity)
        {
            ResponseHelper? objHelper = new ResponseHelper();
            // Validation failures return HTTP 400 with 424 as the Status inside the body, and the
            // text comes from ModelException.Errors.
            if (!ModelState.IsValid)
            {
                objHelper.Status = 424;
                objHelper.Message = Common.ModelException.Errors(ModelState);
                return BadRequest(objHelper);
            }

            bool isExists = await _userService.Exists(entity);

            if (isExists)
            {
                // A duplicate is reported by throwing RecordAlreadyExistException instead of
                // returning a response.
                throw new RecordAlreadyExistException("Data already available");
            }

            bool emailExists = await _userService.Exists(entity);
            if (emailExists)
            {
                throw new RecordAlreadyExistException("Data already available");
            }

            // A null or empty password is replaced by the configured DefaultPassword before the
            // user is added.
            if (string.IsNullOrEmpty(entity.Password))
            {
                entity.Password = _appSettings.DefaultPassword;
            }

            await _userService.Add(entity);
            await _userService.Save();
            objHelper.Status = 200;
            objHelper.Message = "Saved Successfully";
            objHelper.Data = entity;

            return Ok(objHelper);
        }

        /// <summary>
        /// It will delete a user in the database
        /// </summary>
        /// <param name=" id" >Id of the user to be deleted</param>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper? responseHelper = new ResponseHelper();
            await _userService.Delete(id);

            responseHelper.Status = 200;
            responseHelper.Message = "Delete Successfully";
            return Ok(responseHelper);
        }

        [HttpPut("ChangePassword")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ChangePassword([FromForm] string oldPassword, [FromForm] string newPassword)
        {
            ResponseHelper? objHelper = new ResponseHelper();
            var userName = GetUserNameFromAccessToken();
            responseHelper = new ResponseHelper();

            // The old password is checked through the same Authenticate path as sign-in, using the
            // user name read from the access token.
            var existingUser = await _userService.Authenticate(userName, oldPassword, _appSettings.LDAPVerification);
            if (existingUser == null)
            {
                return BadRequest(new ResponseHelper { Status = 400, Message = "Old password does not match" });
            }

            // The comparison trims and lower-cases both sides, so values that differ only in case
            // or surrounding spaces count as the same.
            if (existingUser.Password.Trim().ToLower() == newPassword.Trim().ToLower())
            {
                return BadRequest(new ResponseHelper { Status = 400, Message = "Old password and new password cannot be same" });
            }

            var result = await _userService.ChangePassword(existingUser.Id, newPassword);

            objHelper.Status = 200;
            objHelper.Message = "Password is changed successfully";
            objHelper.Data = result;
            return Ok(objHelper);
        }

        /// <summary>
        /// Update user profile photo
        /// </summary>
        /// <param name="userProfileModelVM"></param>
        [HttpPost("UpdateProfilePhoto")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> UpdateProfilePhoto([FromForm] Entities.ViewModel.UserProfileModelVM userProfileModelVM)
        {
            ResponseHelper? responseHelper = new ResponseHelper();
            var userProfilePhotoVM = new Entities.ViewModel.UserProfilePhotoVM();
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // Reading Value throws InvalidOperationException when the token yields no user id.
            var userId = GetUserIdFromAccessToken().Value;
            if (userProfileModelVM.ProfilePic != null)
            {
                // Only an image of up to 5 MB goes into the served photo folder.
                if (!new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }.Contains(Path.GetExtension(userProfileModelVM.ProfilePic.FileName).ToLowerInvariant())
                    || userProfileModelVM.ProfilePic.Length > 5 * 1024 * 1024)
                {
                    responseHelper.Status = 400;
                    responseHelper.Message = "Only a jpg, jpeg, png, gif or bmp image of up to 5 MB can be the profile photo";
                    return BadRequest(responseHelper);
                }
                // Files are stored under FilePath, then the photo folder, then the user id. The
                // path kept in the database leaves out FilePath and is relative to the photo
                // folder.
                string Filepath = Path.Combine(_appSettings.FilePath, _appSettings.UserProfilePhotoFolderName, Convert.ToString(userId));

                // Path.GetFileName keeps only the last segment of the client-supplied name, so
                // directory parts sent by the client are dropped.
                string fileName = Path.GetFileName(userProfileModelVM.ProfilePic.FileName);

                string DisplayPath = Path.Combine(_appSettings.UserProfilePhotoFolderName, Convert.ToString(userId), fileName);

                if (!Directory.Exists(Filepath))//if directory doesnot exist create one
                {
                    Directory.CreateDirectory(Filepath);
                }

                string filePath = Path.Combine(Filepath, fileName);
                // FileMode.Create overwrites an existing file of the same name in the user's
                // folder.
                using (FileStream stream = new FileStream(filePath, FileMode.Create))
                {
                    userProfileModelVM.ProfilePic.CopyTo(stream);
                }

                userProfilePhotoVM.ProfilePhotoName = fileName;
                userProfilePhotoVM.ProfilePhotoPath = DisplayPath;
            }

            // When no file is sent, the view model passed here keeps its empty name and path.
            await _userService.UpdateProfilePhoto(userId, userProfilePhotoVM);

            if (!string.IsNullOrEmpty(userProfilePhotoVM.ProfilePhotoPath))
            {
                // The VirtualPath prefix is added after the update, so the database keeps the
                // relative path and only the response carries the prefixed one.
                userProfilePhotoVM.ProfilePhotoPath = Path.Combine(_appSettings.VirtualPath, userProfilePhotoVM.ProfilePhotoPath);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Profile Photo updated successfully";
            responseHelper.Data = userProfilePhotoVM.ProfilePhotoPath;
            return Ok(responseHelper);
        }

        [HttpPost("UpdatePageSize")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> UpdatePageSize(int PageSize)
        {
            ResponseHelper? responseHelper = new ResponseHelper();

            var userId = GetUserIdFromAccessToken();
            await _userService.UpdatePageSize(userId.Value, PageSize);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = PageSize;
            return Ok(responseHelper);
        }
    }
}
