using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Routing.Constraints;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MasterPlantController : BaseController<IMasterPlantService>
    {
        private IMasterPlantService _plantService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterPlantController(IMasterPlantService plantService, ITokenService tokenService, IOptions<AppSettings> appSettings) : base(tokenService)
        {
            _plantService = plantService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var response = new ResponseHelper();
            var result = await _plantService.GetAllData();
            response.Status = StatusCodes.Status200OK;
            response.Message = "Get Data Successfully";
            response.Data = result;
            return Ok(response);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var response = new ResponseHelper();
            // Passing the caller's id when editable is true ties the read to that user.
            // CancelEditing and the EditingBy check in Edit work from this.
            if (editable == true)
                response.Data = await _plantService.GetDataById(id, GetUserIdFromAccessToken());
            else
                response.Data = await _plantService.GetDataById(id);
            if (response.Data == null)
            {
                response.Status = StatusCodes.Status204NoContent;
                response.Message = "Data not found";
                // NoContent() sends no body, so the Status and Message set above never reach the
                // client.
                return NoContent();
            }
            response.Status = StatusCodes.Status200OK;
            response.Message = "Get Data Successfully";
            return Ok(response);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var response = new ResponseHelper();
            // The token has to carry a user id here; a null id throws before the service is
            // called.
            await _plantService.CancelEditingById(id, GetUserIdFromAccessToken()!.Value);
            response.Status = StatusCodes.Status200OK;
            response.Message = "Success";
            response.Data = id;
            return Ok(response);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var response = new ResponseHelper();
            var result = new PaginationResult<ViewMasterPlantVM>();
            // Users in any role other than the configured admin role get a list filtered by their
            // own user id. Admins get every plant.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                result = await _plantService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                result = await _plantService.GetAllDataByPagination(PageNumber, PageSize);
            response.Status = StatusCodes.Status200OK;
            response.Message = "Get Data Successfully";
            response.Data = result;
            return Ok(response);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterPlantVM masterPlantVM)
        {
            var response = new ResponseHelper();
            if (ModelState.IsValid)
            {
                // An empty or null SapCode skips the uniqueness check, so any number of plants may
                // have no SapCode.
                if (!String.IsNullOrEmpty(masterPlantVM.SapCode))
                {
                    if (await _plantService.Exists(x => x.SapCode == masterPlantVM.SapCode))
                    {
                        response.Status = StatusCodes.Status409Conflict;
                        response.Message = "Data already exist";
                        response.Data = masterPlantVM;
                        return Conflict(response);
                    }
                }
                // A Name and Address pair only clashes with plants that are active and not
                // deleted. A deleted or inactive plant with the same pair does not block creation.
                if (await _plantService.Exists(x => x.Name == masterPlantVM.Name && x.Address == masterPlantVM.Address && x.IsDelete == false && x.IsActive == true))
                {
                    response.Status = StatusCodes.Status409Conflict;
                    response.Message = "Data already exist";
                    response.Data = masterPlantVM;
                    return Conflict(response);
                }
                await _plantService.Create(masterPlantVM, GetUserIdFromAccessToken());
                await _plantService.Save();
                response.Status = StatusCodes.Status200OK;
                response.Message = "Record successfully created";
                response.Data = masterPlantVM;
                return Ok(response);
            }
            else
            {
                response.Status = StatusCodes.Status424FailedDependency;
                response.Message = "Failed request";
                return BadRequest(response);
            }

        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterPlantVM masterPlantVM)
        {
            var response = new ResponseHelper();
            if (!String.IsNullOrEmpty(masterPlantVM.SapCode))
            {
                if (await _plantService.Exists(x => x.SapCode == masterPlantVM.SapCode && x.IsDelete == false && x.Id != masterPlantVM.Id))
                {
                    response.Status = StatusCodes.Status409Conflict;
                    response.Message = "Sap Code already exist";
                    response.Data = masterPlantVM;
                    return Conflict(response);
                }
            }
            // Both duplicate checks run before the editing-lock check, so a clash is reported as
            // 409 even to a user who does not hold the record. The record being edited is excluded
            // by Id.
            if (await _plantService.Exists(x => x.Name == masterPlantVM.Name && x.Address == masterPlantVM.Address && x.IsDelete == false && x.Id != masterPlantVM.Id))
            {
                response.Status = StatusCodes.Status409Conflict;
                response.Message = "Data already exist";
                response.Data = masterPlantVM;
                return Conflict(response);
            }
            var plant = await _plantService.GetDataById(masterPlantVM.Id);
            // Only the user recorded in EditingBy may save, unless the client sets IsForceEdit,
            // which overrides whoever holds the record. If the plant is not found, only a forced
            // edit gets through to Modify.
            if ((plant != null && plant.EditingBy == GetUserIdFromAccessToken()) || masterPlantVM.IsForceEdit == true)
            {
                await _plantService.Modify(masterPlantVM, GetUserIdFromAccessToken());
                response.Status = StatusCodes.Status200OK;
                response.Message = "Record successfully edited";
                response.Data = masterPlantVM;
                return Ok(response);
            }
            else
            {
                // A blocked edit still answers 200, so clients have to read Message to tell it
                // apart from a successful save.
                response.Status = StatusCodes.Status200OK;
                response.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                response.Data = masterPlantVM;
                return Ok(response);
            }
        }

        /// <summary>
        /// Both values sit in one segment separated by a comma, for example
        /// api/MasterPlant/5,false.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var response = new ResponseHelper();
            await _plantService.ToogleStatus(id, isActive);
            response.Status = StatusCodes.Status200OK;
            response.Message = "Success";
            return Ok(response);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var response = new ResponseHelper();
            var isSuccess = await _plantService.Delete(id);

            // Delete gives three outcomes: null means nothing to delete (204), false means the
            // record is still active (400), true means it was deleted.
            if (isSuccess is null) 
            {
                response.Status = StatusCodes.Status204NoContent;
                response.Message = "No Content";
                return NoContent();
            }

            if(!isSuccess!.Value)
            {
                response.Status = StatusCodes.Status400BadRequest;
                response.Message = "Active record cannot be deleted";
                return BadRequest(response);
            }

            response.Status = StatusCodes.Status200OK;
            response.Message = "Record successfully deleted";
            return Ok(response);
        }

    }
}
