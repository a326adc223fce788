/*
 * Serves HTTP endpoints under api/MasterCodeofNature that read, create, edit, toggle and delete
 * code-of-nature records by handing each request to IMasterCodeofNatureService, with every action
 * guarded by the TokenVerify service filter. Each action fills a ResponseHelper with status,
 * message and data and returns it in the body of Ok, Conflict or BadRequest. Editing is tied to a
 * user: GetById with editable=true passes the caller's user id to the service, Edit compares the
 * record's EditingBy with the caller, and CancelEditing sends the id and user back to the service.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterCodeofNatureController : BaseController<IMasterCodeofNatureService>
    {
        private readonly IMasterCodeofNatureService _masterCodeofNatureService;
        private readonly global::Contracts.Common.ITokenService _tokenService;
        /// <summary>
        /// MasterCodeofNature constructor
        /// </summary>
        /// <param name="masterCodeofNatureService"></param>
        /// <param name="tokenService"></param>
        public MasterCodeofNatureController(IMasterCodeofNatureService masterCodeofNatureService, global::Contracts.Common.ITokenService tokenService)
        {
            _masterCodeofNatureService = masterCodeofNatureService;
            _tokenService = tokenService;
        }
        /// <summary>
        /// this controller action will get all data
        /// </summary>
        /// <returns></returns>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The empty property pattern matches any non-null result, so an empty collection still
            // counts as found and returns 200.
            if (await _masterCodeofNatureService.GetAllData() is { } masterCodeofNatureVMList)
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = masterCodeofNatureVMList;
                return Ok(responseHelper);
            }
            // NoContent() writes an empty 204 response, so responseHelper is not part of what the
            // client receives.
            responseHelper.Status = StatusCodes.Status204NoContent;
            responseHelper.Message = "Data not found";
            return NoContent();
        }
        /// <summary>
        ///  this controller action will get data by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // editable is nullable and defaults to false, so only an explicit ?editable=true takes
            // the user-aware overload; a null or false value uses the plain lookup.
            if (editable != null && editable == true)
            {
                // Edit later compares the record's EditingBy against this same token-derived id.
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterCodeofNatureService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterCodeofNatureService.GetDataById(id);
            }
            // Both lookup branches leave their result in Data, so one null check covers both.
            if (responseHelper.Data is { })
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Get Data Successfully";
                return Ok(responseHelper);
            }
            responseHelper.Status = StatusCodes.Status204NoContent;
            responseHelper.Message = "Data not found";
            return NoContent();
        }
        /// <summary>
        /// this controller action will cancel editing a record by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Unlike the other actions, this one unwraps the user id with .Value, so the token
            // must yield an id for the call to proceed.
            await _masterCodeofNatureService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            // The cancelled id is echoed back as the payload.
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        [HttpGet]
        [Route("GetAllCodeofNature")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllCodeofNature()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The result is not checked, so whatever the service returns is sent with status 200.
            var data = await _masterCodeofNatureService.GetAllCodeofNatureList();
            
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterCodeofNatureVM masterCodeofNatureVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Under default ApiController options, invalid models are rejected with 400 before
            // this action runs, so the else path only matters if that automatic check is turned
            // off.
            if (ModelState.IsValid)
            {
                // Only active, undeleted records with the same name count as duplicates; an
                // inactive record with that name does not block creation.
                if (await _masterCodeofNatureService.Exists(x => x.Name == masterCodeofNatureVM.Name && !x.IsDelete && x.IsActive == true))
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = masterCodeofNatureVM;
                    return Conflict(responseHelper);
                }
                // Save is called separately after Create here, while Edit calls only Modify.
                await _masterCodeofNatureService.Create(masterCodeofNatureVM, GetUserIdFromAccessToken());
                await _masterCodeofNatureService.Save();
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = masterCodeofNatureVM;
                return Ok(responseHelper);
            }
            // The body reports 424 but the HTTP response itself is 400 from BadRequest.
            responseHelper.Status = StatusCodes.Status424FailedDependency;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);
        }
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterCodeofNatureVM masterCodeofNatureVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The Id condition excludes the record being edited from its own duplicate check, and
            // unlike Add this check ignores IsActive, so an inactive record with the same name
            // also causes a conflict.
            if (await _masterCodeofNatureService.Exists(x => x.Name == masterCodeofNatureVM.Name && x.Id != masterCodeofNatureVM.Id && !x.IsDelete))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterCodeofNatureVM;
                return Conflict(responseHelper);
            }
            var result = await _masterCodeofNatureService.GetDataById(masterCodeofNatureVM.Id);
            // With EditingBy 7, caller 7 may modify, while caller 9 is refused unless IsForceEdit
            // is true; IsForceEdit also lets the edit proceed when the lookup returns null.
            if ((result != null && result.EditingBy == GetUserIdFromAccessToken()) || (masterCodeofNatureVM.IsForceEdit == true))
            {
                await _masterCodeofNatureService.Modify(masterCodeofNatureVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = masterCodeofNatureVM;
                return Ok(responseHelper);

            }
            else
            {
                // The refusal also uses status 200, so clients must read Message to tell it apart
                // from a successful edit.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = masterCodeofNatureVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values come from one path segment, for example PUT api/MasterCodeofNature/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The service result is not inspected, so this action reports Success whatever the
            // service does.
            await _masterCodeofNatureService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
        /// <summary>
        /// this controller action will delete a data by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var status = await _masterCodeofNatureService.Delete(id);
            // The service returns a nullable bool, which selects one of three outcomes: null gives
            // 204, false gives 400 and true gives 200.
            if (status is null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";

                return NoContent();
            }
            // A false result is reported to the client as an active record that cannot be deleted.
            if (status == false)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
    }
}
