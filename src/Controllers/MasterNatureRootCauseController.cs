using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action carries the TokenVerify filter, so each endpoint needs a valid access token,
    /// and the caller's user id is read from that token.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterNatureRootCauseController : BaseController<IMasterNatureRootCauseService>

    {
        private IMasterNatureRootCauseService _masterNatureRootCauseService;
        private ITokenService _tokenService;
        public MasterNatureRootCauseController(IMasterNatureRootCauseService masterNatureRootCauseService,ITokenService tokenService)
        {
            _masterNatureRootCauseService = masterNatureRootCauseService;
            _tokenService = tokenService;
        }
        [ServiceFilter(typeof(TokenVerify))]
        [HttpGet("getalls")]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterNatureRootCauseService.GetAllData();
            // A null result answers 204, which carries no body, so the client sees only the status
            // code.
            if (data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }
        [ServiceFilter(typeof(TokenVerify))]
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only editable == true passes the caller's id to the service. Null or false both take
            // the plain read by id.
            if (editable == true)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterNatureRootCauseService.GetDataById(id, userId);
            }
            else
            {

                responseHelper.Data = await _masterNatureRootCauseService.GetDataById(id);
            }

            // This check covers both branches. A missing record answers 204 with an empty body.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }
        [ServiceFilter(typeof(TokenVerify))]
        [HttpGet("cancelEditing/{id}")]
        public async Task<IActionResult> CancelEditing(int id)
        {

            ResponseHelper responseHelper = new ResponseHelper();
            // This clears the caller's edit hold on the record. It always answers 200 and echoes
            // the id.
            await _masterNatureRootCauseService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        [ServiceFilter(typeof(TokenVerify))]
        [HttpGet]
        [Route("GetAllNatureRootCause")]
        public async Task<IActionResult> GetAllNatureRootCause()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // This always answers 200, even when the list is null or empty.
            var data = await _masterNatureRootCauseService.GetAllNatureRootCauseList();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }
        [ServiceFilter(typeof(TokenVerify))]
        [HttpPost]
        public async Task<IActionResult> Add(CreateMasterNatureRootCauseVM masterNatureRootCauseVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status is 400.
                responseHelper.Status = 424;
                responseHelper.Message = ("Failed request");
                return BadRequest(responseHelper);
            }
            else
            {
                // Only active, non-deleted rows with the same Name count as duplicates, so a name
                // held by an inactive row can be reused.
                var dataExist = await _masterNatureRootCauseService.Exists(x => x.Name == masterNatureRootCauseVM.Name &&
                                                                                 !x.IsDelete &&
                                                                                 x.IsActive);
                if (dataExist)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = ("Data already exist");
                    responseHelper.Data = masterNatureRootCauseVM;
                    return Conflict(responseHelper);
                }
                else
                {
                    // Create only stages the record, and Save persists it, so Save must follow
                    // Create.
                    await _masterNatureRootCauseService.Create(masterNatureRootCauseVM,GetUserIdFromAccessToken());
                    await _masterNatureRootCauseService.Save();
                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully created";
                    responseHelper.Data = masterNatureRootCauseVM;
                    return Ok(responseHelper);
                }
            }
        }
        [ServiceFilter(typeof(TokenVerify))]
        [HttpPut]
        public async Task<IActionResult> Edit(EditMasterNatureRootCauseVM masterNatureRootCauseVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Unlike Add, this duplicate check ignores IsActive. An inactive, non-deleted row with
            // the same Name also blocks the rename, and excluding the edited Id lets a record keep
            // its own name.
            var dataExist = await _masterNatureRootCauseService.Exists(x => x.Name == masterNatureRootCauseVM.Name &&
                                                                                 x.Id != masterNatureRootCauseVM.Id &&
                                                                                 !x.IsDelete);

            if (dataExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = ("Data already exist");

                responseHelper.Data = masterNatureRootCauseVM;
                return Conflict(responseHelper);
            }
            else
            {
                var masterDetail = await _masterNatureRootCauseService.GetDataById(masterNatureRootCauseVM.Id);
                // The edit goes through only if the caller holds the edit hold or IsForceEdit is
                // true. A missing record gives a null EditingBy, so without force it falls to the
                // rejection branch.
                if (masterDetail?.EditingBy == GetUserIdFromAccessToken() || masterNatureRootCauseVM.IsForceEdit == true)
                {
                    
                    await _masterNatureRootCauseService.Modify(masterNatureRootCauseVM, GetUserIdFromAccessToken());                  
                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = masterNatureRootCauseVM;
                    return Ok(responseHelper);
                }
                else
                {
                    // A lock conflict still answers HTTP 200, so clients must read Message to tell
                    // it from a successful edit.
                    responseHelper.Status = 200;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = masterNatureRootCauseVM;
                    return Ok(responseHelper);
                }
            }

        }

        
        [ServiceFilter(typeof(TokenVerify))]
        [HttpPut("{id},{isActive}")]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            
            await _masterNatureRootCauseService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = ("Success");
            return Ok(responseHelper);
        }

        [ServiceFilter(typeof(TokenVerify))]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            bool? result = await _masterNatureRootCauseService.Delete(id);
            // The three outcomes map as follows: null means no record (204, no body), false means
            // the record is still active (400), and true means deleted (200).
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if ((bool)result == false)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = 200;
            responseHelper.Message = ("Record successfully deleted");
            return Ok(responseHelper);
        }
    }
}
