/*
 * Handles a token-checked POST that creates a drive flow reminder. The request is rejected if the
 * model is invalid or if a matching reminder already exists. Otherwise the reminder is created and
 * saved. Every outcome is wrapped in a ResponseHelper carrying a status, a message and, on
 * conflict or success, the posted model.
 */
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DriveFlowReminderController : BaseController<IDriveFlowReminderService>
    {
        private ITokenService _tokenService;
        private IDriveFlowReminderService _driveFlowReminderService;
        public DriveFlowReminderController(ITokenService tokenService, IDriveFlowReminderService driveFlowReminderService)
        {
            _tokenService = tokenService;
            _driveFlowReminderService = driveFlowReminderService;
        }

        [HttpPost]
        [ServiceFilter(typeof(global::PeldaTec.WebApi.Filters.TokenVerify))]
        public async Task<IActionResult> Add(CreateDriveFlowReminderVM driveFlowReminderVM)
        {
            ResponseHelper response = new ResponseHelper();
            if (ModelState.IsValid == false)
            {
                // The HTTP response itself is 400 through BadRequest, while the Status field in
                // the body carries 424.
                response.Status = StatusCodes.Status424FailedDependency;
                response.Message = "Failed request";
                return BadRequest(response);
            }
            // Only the calendar date is compared, so a posted 10:00 and a stored 15:30 on the same
            // day count as one date. Deleted or inactive reminders do not block creation.
            var isExist = await _driveFlowReminderService.Exists(x => x.Date.Date == driveFlowReminderVM.Date.Date && x.TimeSlot == driveFlowReminderVM.TimeSlot && x.DriveFlowHeaderId == driveFlowReminderVM.DriveFlowHeaderId && x.IsDelete == false && x.IsActive == true);
            if (isExist)
            {
                response.Status = StatusCodes.Status409Conflict;
                response.Message = "Data already exist";
                response.Data = driveFlowReminderVM;
                return Conflict(response);
            }
            // Create receives the user id from the access token along with the model. The record
            // is written only once Save runs on the next line.
            await _driveFlowReminderService.Create(driveFlowReminderVM, GetUserIdFromAccessToken());
            await _driveFlowReminderService.Save();
            response.Status = StatusCodes.Status200OK;
            response.Message = "Record successfully created";
            response.Data = driveFlowReminderVM;
            return Ok(response);
        }
    }
}
