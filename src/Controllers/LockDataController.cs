using Contracts.Common;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class LockDataController : BaseController<global::PeldaTec.Contracts.ILockDataService>
    {
        private global::PeldaTec.Contracts.ILockDataService _LockDataService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        private readonly Contract.Common.IRepository<global::PeldaTec.Entities.Models.MasterEmployee> _employeeRepository;

        public LockDataController(global::PeldaTec.Contracts.ILockDataService LockDataService, Contract.Common.IUnitOfWork unitOfWork, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _LockDataService = LockDataService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
            _employeeRepository = unitOfWork.GetRepository<global::PeldaTec.Entities.Models.MasterEmployee>();
        }
        [HttpGet("GetLockData")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetLockData()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Maps the access token's user id to a MasterEmployee id. The lookup result is
            // dereferenced directly, so an employee row must exist for the caller.
            var MasterEmployeeId = _employeeRepository.Find(x => x.UserId == GetUserIdFromAccessToken()).Id;

            responseHelper.Data = await _LockDataService.GetLockData(MasterEmployeeId);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // A 204 response has no body, so the client sees only the status code, not this
                // Status or Message.
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(LockDataVM LockData)
        {

            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP response itself is 400.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
           // Create receives the caller's user id from the token. Save runs only after Create
           // returns, and the response carries result.Value rather than the posted view model.
           LockDataVM result = await _LockDataService.Create(LockData, GetUserIdFromAccessToken());
            await _LockDataService.Save();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = result.Value;
            return Ok(responseHelper);
        }
    }
}
