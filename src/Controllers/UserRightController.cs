using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Contracts.Common;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class UserRightController : BaseController<IUserRightService>
    {
        private IUserRightService _userRightService;
        private ITokenService _tokenService;

        public UserRightController(IUserRightService userRightService, ITokenService tokenService)
        {
            _userRightService = userRightService;
            _tokenService = tokenService;

        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();

            List<ViewUserRightVM> list = await _userRightService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = list;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();

            // Only an explicit true passes the caller's id; false and a missing or null flag both
            // look up with null.
            if (editable == true)
                responseHelper.Data = await _userRightService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _userRightService.GetDataById(id, null);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends an empty 204 body, so the Status and Message set above never
                // reach the client.
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";

            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> CancelEditing(int id)
		{
            var responseHelper = new ResponseHelper();

            await _userRightService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateUserRightVM createUserRightVM)
        {
            var responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status from BadRequest is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            await _userRightService.Create(createUserRightVM, GetUserIdFromAccessToken());
            await _userRightService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            // Data echoes the submitted model, not the stored record.
            responseHelper.Data = createUserRightVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditUserRightVM editUserRightVM)
        {
            var responseHelper = new ResponseHelper();

            var currentRecord = await _userRightService.GetDataById(editUserRightVM.Id, null);
            // && binds tighter than ||, so a true IsForceEdit goes past both the null check and
            // the editing-user check.
            if (currentRecord != null && currentRecord.EditingBy == GetUserIdFromAccessToken() || editUserRightVM.IsForceEdit == true)
			{
                await _userRightService.Modify(editUserRightVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editUserRightVM;
                return Ok(responseHelper);
            }
            else
			{
                // A refused edit still answers HTTP 200 with the submitted model, so clients must
                // read Message to tell it from success.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editUserRightVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values travel in one path segment, for example api/UserRight/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();

            await _userRightService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            // Delete gives three results: null when there is nothing to delete (204), false when
            // the record is active and is refused (400), and true when it was deleted.
            bool? hasRecordToDelete = await _userRightService.Delete(id);
            if (hasRecordToDelete == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                // As in GetById, the 204 response carries no body.
                return NoContent();
            }

            if (hasRecordToDelete == false)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";

            return Ok(responseHelper);
        }

    }
}
