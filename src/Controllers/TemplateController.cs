using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
	/// <summary>
	/// Serves template endpoints under api/Template. Every action runs the TokenVerify filter,
	/// which ServiceFilter resolves from dependency injection, so TokenVerify must be registered
	/// there.
	/// </summary>
	[ApiController]
	[Route("api/[controller]")]
	public class TemplateController : BaseController<ITemplateService>
	{
		private ITemplateService _templateService;
		private ITokenService _tokenService;
		private readonly IRepository<MasterEmployee> _employeeRepository;

		public TemplateController(ITemplateService templateService, ITokenService tokenService, IUnitOfWork unitOfWork) {
			_templateService = templateService;
			_tokenService = tokenService;
			_employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
		}

		
		[HttpGet("getalls")]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> GetAlls(bool IsUserwise =true)
		{
			ResponseHelper responseHelper = new ResponseHelper();
			var defaultTemplate=new List<DefaultTemplateVM>();
			// True, the default, limits results to the caller's own templates. False returns the
			// unfiltered set.
			if (IsUserwise == true)
			{
				defaultTemplate = await _templateService.GetAllData(GetUserIdFromAccessToken());
			}
			else
			{
				defaultTemplate = await _templateService.GetAllData();
			}
			responseHelper.Status = 200;
			responseHelper.Message = "Get Data Successfully";
			responseHelper.Data = defaultTemplate;
			return Ok(responseHelper);

		}

		[HttpGet("{id}")]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> GetById(int id)
		{
			ResponseHelper responseHelper = new ResponseHelper();
			responseHelper.Data = await _templateService.GetDataById(id);
			// NoContent sends no body, so the status and message set on the helper are never
			// returned.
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

		[HttpGet("GetByModuleId/{moduleName}")]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> GetByModuleId(string moduleName)
		{
			ResponseHelper responseHelper = new ResponseHelper();
			responseHelper.Data = await _templateService.GetDataByModule(moduleName, GetUserIdFromAccessToken());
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
		[HttpGet("GetDefaultTemplate/{moduleName}")]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> GetDefaultTemplate(string moduleName)
		{
			ResponseHelper responseHelper = new ResponseHelper();
			responseHelper.Data = await _templateService.GetDefaultTemplate(moduleName, GetUserIdFromAccessToken());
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

		[HttpPost]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> Add(CreateDefaultTemplateVM createDefaultTemplate)
		{
			ResponseHelper responseHelper = new ResponseHelper();
			if (!ModelState.IsValid)
			{
				// The body status is 424 while the HTTP response itself is 400, so clients must
				// not rely on the two matching.
				responseHelper.Status = 424;
				responseHelper.Message = "Failed request";
				return BadRequest(responseHelper);
			}
			// A template counts as a duplicate when the same employee already has a non-deleted
			// template with this name in this module. Deleted rows never block reuse of a name.
			var result = await _templateService.Exists(x => (x.MasterEmployeeId == createDefaultTemplate.MasterEmployeeId)
					 && (x.TemplateName == createDefaultTemplate.TemplateName)
					 && (x.Modules.Name == createDefaultTemplate.ModuleName)
					 && (!x.IsDelete)
					 );
			if (result)
			{
				responseHelper.Status = 409;
				responseHelper.Message = "Data already exist";
				responseHelper.Data = createDefaultTemplate;
				return Conflict(responseHelper);
			}
			// Create only stages the new record, and Save commits it. Returning before Save would
			// report success without persisting anything.
			await _templateService.Create(createDefaultTemplate, GetUserIdFromAccessToken());
			await _templateService.Save();
			responseHelper.Status = 200;
			responseHelper.Message = "Record successfully created";
			responseHelper.Data = createDefaultTemplate;
			return Ok(responseHelper);
		}

		[HttpPut]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> Edit(EditDefaultTemplateVM editDefaultTemplateVM)
		{
			ResponseHelper responseHelper = new ResponseHelper();

			// The duplicate check skips the record's own Id, so saving a template under its
			// current name, owner and module is not a conflict.
			var result = await _templateService.Exists(x => (x.MasterEmployeeId == editDefaultTemplateVM.MasterEmployeeId)
					 && (x.TemplateName == editDefaultTemplateVM.TemplateName)
					 && (x.Modules.Name == editDefaultTemplateVM.ModuleName)
					 && (x.Id != editDefaultTemplateVM.Id)
					 && (!x.IsDelete)
					 );
			if (result)
			{
				responseHelper.Status = 409;
				responseHelper.Message = "Data already exist";
				responseHelper.Data = editDefaultTemplateVM;
				return Conflict(responseHelper);
			}

			await _templateService.Modify(editDefaultTemplateVM, GetUserIdFromAccessToken());
			responseHelper.Status = 200;
			responseHelper.Message = "Record successfully edited";
			responseHelper.Data = editDefaultTemplateVM;
			return Ok(responseHelper);
		}

		/// <summary>
		/// Id and flag share one path segment separated by a comma, as in PUT api/Template/5,true.
		/// </summary>
		[HttpPut("{id},{isActive}")]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> ToogleStatus(int id, bool isActive)
		{
			ResponseHelper responseHelper = new ResponseHelper();
			await _templateService.ToogleStatus(id,isActive);
			responseHelper.Status = 200;
			responseHelper.Message = "Success";
			return Ok(responseHelper);
		}

		[HttpPut("ToogleDefaultStatus/{id}/{isDefault}/{ModuleName}")]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> ToogleDefaultStatus(int id, bool isDefault, string ModuleName)
		{
			ResponseHelper responseHelper = new ResponseHelper();
			await _templateService.ToogleDefaultStatus(id, isDefault, ModuleName, GetUserIdFromAccessToken());
			responseHelper.Status = 200;
			responseHelper.Message = "Success";
			responseHelper.Data = id;
			return Ok(responseHelper);
		}
		[HttpDelete("{id}")]
		[ServiceFilter(typeof(TokenVerify))]
		public async Task<IActionResult> Delete(int id)
		{
			ResponseHelper responseHelper = new ResponseHelper();
			var result = await _templateService.Delete(id);
			// Delete returns a nullable result. Null means nothing to delete and answers 204 with
			// no body. False means the record is still active and answers 400. True answers 200.
			switch (result)
			{
				case null:
					responseHelper.Status = 204;
					responseHelper.Message = "No Content";
					return NoContent();

				case false:
					responseHelper.Status = 400;
					responseHelper.Message = "Active record cannot be deleted";
					return BadRequest(responseHelper);
				default:
					responseHelper.Status = 200;
					responseHelper.Message = "Record successfully deleted";
					return Ok(responseHelper);
			}
		}

	}
}
