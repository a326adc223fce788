using PeldaTec.Contracts;
using Contracts.Common;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using PeldaTec.WebApi.Filters;
using Entities.ViewModel;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every endpoint passes through the TokenVerify filter. The base route resolves to
    /// api/MasterCoverLetter.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterCoverLetterController : BaseController<IMasterCoverLetterService>
    {
        private IMasterCoverLetterService _masterCoverLetterService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterCoverLetterController(IMasterCoverLetterService masterCoverLetterService, ITokenService tokenService, IOptions<AppSettings> appSettings) : base()
        {
            // The settings value is read once here. Later admin checks compare against this
            // captured AdminRoleText.
            _appSettings = appSettings.Value;
            _masterCoverLetterService = masterCoverLetterService;
            _tokenService = tokenService;
        }

        /* <summary> Get All Data API Endpoint </summary>
       <param> None. </param>
       <returns> Return a list of master cover letter records. </returns> */
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var data = await _masterCoverLetterService.GetAllData();

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }

        /* <summary> Get All Data API Endpoint With Pagination </summary>
           <param> PageSize & PageNumber </param>
           <returns> Return a list of master cover letter records with pagination. </returns> */
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            var data = new PaginationResult<ViewMasterCoverLetterVM>();

            // A caller whose role text differs from the configured admin text passes their own
            // user id. The admin role passes null instead.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _masterCoverLetterService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                data = await _masterCoverLetterService.GetAllDataByPagination(PageNumber, PageSize, null);
            }

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }

        /* <summary> Get Data By ID API Endpoint </summary>
           <param> ID </param>
           <returns> Return master cover letter records. </returns> */
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();

            // Only an explicit editable=true passes the caller's id to the service. Omitting the
            // flag or sending false or null passes null.
            if (editable != null && editable == true)
            {
                responseHelper.Data = await _masterCoverLetterService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _masterCoverLetterService.GetDataById(id, null);
            }

            // NoContent() sends an empty 204 response, so the Status and Message set here never
            // reach the client.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";

                return NoContent();
            }

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";

            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();
            // If the token yields no user id, .Value throws InvalidOperationException instead of
            // returning a response.
            await _masterCoverLetterService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;

            responseHelper.Message = "Success";
            // The request id is returned as Data so the caller can match the reply to the record
            // it released.
            responseHelper.Data = id; //pass id
            return Ok(responseHelper);
        }

        [HttpGet("GetByEffectiveDate")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByEffectiveDate()
        {
            var responseHelper = new ResponseHelper();
            var data = await _masterCoverLetterService.GetByEffectiveDate();

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }

        /* <summary> Add API Endpoint </summary>
           <param> Model Of Create Master COver Letter </param>
           <returns> Return Response Status And Message. </returns> */
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterCoverLetterVM createMasterCoverLetterVM)
        {
            var responseHelper = new ResponseHelper();

            // The HTTP response is 400, while the body's Status field carries 424.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.FailedDependency;
                responseHelper.Message = "Failed request";

                return BadRequest(responseHelper);
            }

            // Save runs only after Create has been awaited. The response echoes the submitted
            // model, not the stored record.
            await _masterCoverLetterService.Create(createMasterCoverLetterVM, GetUserIdFromAccessToken());
            await _masterCoverLetterService.Save();

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterCoverLetterVM;

            return Ok(responseHelper);
        }

        /* <summary> Edit API Endpoint </summary>
           <param> Model Of Edit Master Cover Letter </param>
           <returns> Return Response Status And Message. </returns> */
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterCoverLetterVM editMasterCoverLetterVM)
        {
            var responseHelper = new ResponseHelper();

            var data = await _masterCoverLetterService.GetDataById(editMasterCoverLetterVM.Id, null);

            // The update runs when the stored record's EditingBy matches the caller's id, or
            // whenever IsForceEdit is true. A forced edit goes ahead even if no record with that
            // id was found.
            if ((data != null && data.EditingBy == GetUserIdFromAccessToken()) || (editMasterCoverLetterVM.IsForceEdit == true))
            {
                await _masterCoverLetterService.Modify(editMasterCoverLetterVM, GetUserIdFromAccessToken());

                responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterCoverLetterVM;

                return Ok(responseHelper);
            }

            // A refused edit still returns HTTP 200 with Status 200, so callers can tell it apart
            // from a success only by the Message text.
            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterCoverLetterVM;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values sit in one path segment separated by a comma, for example PUT
        /// api/MasterCoverLetter/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterCoverLetterService.ToogleStatus(id, isActive);

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            var status = await _masterCoverLetterService.Delete(id);

            if (status == null)
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }

            // Delete gives a three-way result: null returns 204 with no body, false returns 400,
            // and true returns 200. The cast is reached only after null has been ruled out.
            if (!(bool)status)
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
    }
}
