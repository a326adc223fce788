using Common.Helper;
using Contracts.Common;
using PeldaTec.Contracts.Common;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Notification counts for the calling user; the action requires TokenVerify.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class NotificationController : BaseController<INotificationService>
    {
        private ITokenService _tokenService;
        private readonly ConnectionStrings? _connectionStrings;
        private INotificationService _notificationService;
        public NotificationController(INotificationService notificationService, ITokenService tokenService, IOptions<ConnectionStrings> connectionStrings)
        {
            _tokenService = tokenService;
            // Options are read once, and the PostgreSQL connection string is passed to the service
            // on every count request.
            _connectionStrings = connectionStrings.Value;
            _notificationService = notificationService;
        }
        [HttpGet("GetNotificationCount")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetNotificationCount()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The count is requested for the caller's user id taken from the access token.
            var notificationCount = await _notificationService.GetNotifyCount(GetUserIdFromAccessToken(),  _connectionStrings.PostgreSQL);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = notificationCount;

            return Ok(responseHelper);
        }
    }
}
