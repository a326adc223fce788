using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Linq.Expressions;

namespace PeldaTec.WebApi.Controllers
{
	[Route("api/[controller]")]
	[ApiController]
	public class MasterUnitDamageController : BaseController<IMasterUnitDamageService>
	{
		private IMasterUnitDamageService _masterUnitDamageService;
		private global::Contracts.Common.ITokenService _tokenService;
		private readonly AppSettings _appSettings;
		public MasterUnitDamageController(IMasterUnitDamageService masterUnitDamageService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
		{
			_appSettings = appSettings.Value;
			_masterUnitDamageService = masterUnitDamageService;
			_tokenService = tokenService;
		}

		/// <summary>
		/// TokenVerify is resolved through dependency injection, so it must be registered as a
		/// service.
		/// </summary>
		[ServiceFilter(typeof(TokenVerify))]
		[HttpGet("getalls")]
		public async Task<IActionResult> GetAlls()
		{
			var responseHelper = new ResponseHelper();
			var result = await _masterUnitDamageService.GetAllData();

			responseHelper.Status = StatusCodes.Status200OK;
			responseHelper.Message = "Get Data Successfully";
			responseHelper.Data = result;

			return Ok(responseHelper);
		}

		[ServiceFilter(typeof(TokenVerify))]
		[HttpGet("{id}")]
		public async Task<IActionResult> GetById(int id, bool? editable = false)
		{
			var responseHelper = new ResponseHelper();
			// A null or false editable uses the lookup without a user id; only true passes the
			// caller's id.
			if (editable == true)
			{
				var userId = GetUserIdFromAccessToken();
				responseHelper.Data = await _masterUnitDamageService.GetDataById(id, userId);
			}
			else
			{
				responseHelper.Data = await _masterUnitDamageService.GetDataById(id);
			}

			if (responseHelper.Data == null)
			{
				responseHelper.Status = StatusCodes.Status204NoContent;
				responseHelper.Message = "Data not found";
				return NoContent();
			}

			responseHelper.Status = StatusCodes.Status200OK;
			responseHelper.Message = "Get Data Successfully";
			return Ok(responseHelper);
		}

		[ServiceFilter(typeof(TokenVerify))]
		[HttpGet("cancelEditing/{id}")]
		public async Task<IActionResult> CancelEditing(int id)
		{
			var responseHelper = new ResponseHelper();

			// If the token yields no user id, .Value throws instead of cancelling.
			await _masterUnitDamageService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

			responseHelper.Status = StatusCodes.Status200OK;
			responseHelper.Message = "Success";
			responseHelper.Data = id;
			return Ok(responseHelper);
		}
		[ServiceFilter(typeof(TokenVerify))]
		[HttpGet("GetAllByPagination")]
		public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
		{
			var responseHelper = new ResponseHelper();
			var response = new PaginationResult<ViewMasterUnitDamageVM>();
			// The role is compared to AdminRoleText as an exact, case-sensitive string. Any other
			// role gets results filtered by the caller's user id.
			if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
			{
				response = await _masterUnitDamageService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
			}
			else
			{
				response = await _masterUnitDamageService.GetAllDataByPagination(PageNumber, PageSize);
			}

			responseHelper.Status = StatusCodes.Status200OK;
			responseHelper.Message = "Get Data Successfully";
			responseHelper.Data = response;
			return Ok(responseHelper);
		}

		[ServiceFilter(typeof(TokenVerify))]
		[HttpPost]
		public async Task<IActionResult> Add(CreateMasterUnitDamageVM masterUnitDamageVM)
		{
			var responseHelper = new ResponseHelper();
			if (!ModelState.IsValid)
			{
				// The body reports 424 while the HTTP status is 400.
				responseHelper.Status = StatusCodes.Status424FailedDependency;
				responseHelper.Message = "Failed request";
				return BadRequest(responseHelper);
			}
			// Only a record that is both not deleted and active blocks a new record with the same
			// name.
			if (await _masterUnitDamageService.Exists(x => x.Name == masterUnitDamageVM.Name && !x.IsDelete && x.IsActive == true))
			{
				responseHelper.Status = StatusCodes.Status409Conflict;
				responseHelper.Message = "Data already exist";
				responseHelper.Data = masterUnitDamageVM;
				return Conflict(responseHelper);
			}

			await _masterUnitDamageService.Create(masterUnitDamageVM, GetUserIdFromAccessToken());
			await _masterUnitDamageService.Save();
			responseHelper.Status = StatusCodes.Status200OK;
			responseHelper.Message = "Record successfully created";
			responseHelper.Data = masterUnitDamageVM;
			return Ok(responseHelper);
		}

		[ServiceFilter(typeof(TokenVerify))]
		[HttpPut]
		public async Task<IActionResult> Edit(EditMasterUnitDamageVM masterUnitDamageVM)
		{
			var responseHelper = new ResponseHelper();
			// Unlike Add, this duplicate check excludes the record itself and ignores IsActive, so
			// an inactive record with the same name still causes a conflict.
			if (await _masterUnitDamageService.Exists(x => x.Name == masterUnitDamageVM.Name && x.Id != masterUnitDamageVM.Id && !x.IsDelete))
			{
				responseHelper.Status = StatusCodes.Status409Conflict;
				responseHelper.Message = "Data already exist";
				responseHelper.Data = masterUnitDamageVM;
				return Conflict(responseHelper);
			}
			var entity = await _masterUnitDamageService.GetDataById(masterUnitDamageVM.Id);
			// Editing goes ahead only when the caller's user id matches the record's EditingBy, or
			// when IsForceEdit is true; a forced edit runs even if no record was found. A refused
			// edit still returns 200, and only the message tells the client it was blocked.
			if ((entity != null && entity.EditingBy == GetUserIdFromAccessToken()) || masterUnitDamageVM.IsForceEdit == true)
			{
				await _masterUnitDamageService.Modify(masterUnitDamageVM, GetUserIdFromAccessToken());
				responseHelper.Status = StatusCodes.Status200OK;
				responseHelper.Message = "Record successfully edited";
				responseHelper.Data = masterUnitDamageVM;
				return Ok(responseHelper);
			}
			else
			{
				responseHelper.Status = StatusCodes.Status200OK;
				responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
				responseHelper.Data = masterUnitDamageVM;
			}

			return Ok(responseHelper);
		}

		[ServiceFilter(typeof(TokenVerify))]
		[HttpPut("{id},{isActive}")]
		public async Task<IActionResult> ToogleStatus(int id, bool isActive)
		{
			var responseHelper = new ResponseHelper();
			await _masterUnitDamageService.ToogleStatus(id, isActive);
			responseHelper.Status = StatusCodes.Status200OK;
			responseHelper.Message = "Success";

			return Ok(responseHelper);
		}

		[ServiceFilter(typeof(TokenVerify))]
		[HttpDelete("{id}")]
		public async Task<IActionResult> Delete(int id)
		{
			var responseHelper = new ResponseHelper();
			// Delete returns three outcomes: null means no such record (204), false means the
			// record is active and is kept (400), and true means it was deleted.
			var response = await _masterUnitDamageService.Delete(id);
			if (response == null)
			{
				responseHelper.Status = StatusCodes.Status204NoContent;
				responseHelper.Message = "No Content";
				return NoContent();
			}
			if (response == false)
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
