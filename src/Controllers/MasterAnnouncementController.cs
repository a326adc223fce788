using PeldaTec.Contracts;
using PeldaTec.Entities;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Contract.Common;
using Contracts.Common;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterAnnouncementController : BaseController<IMasterAnnouncementService>
    {
        private IMasterAnnouncementService _masterAnnouncementService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        private readonly IConfigureEmailTemplateService _configureEmailTemplateService;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IMailService _mailService;

        public MasterAnnouncementController(IMasterAnnouncementService masterAnnouncementService, IMailService mailService, IUnitOfWork unitOfWork, ITokenService tokenService, IOptions<AppSettings> appSettings, IConfigureEmailTemplateService configureEmailTemplateService)
        {
            _masterAnnouncementService = masterAnnouncementService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
            _configureEmailTemplateService = configureEmailTemplateService;
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _mailService = mailService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _masterAnnouncementService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Passing the caller's id on an editable fetch lets the service tie the record to that
            // user. A plain fetch passes none.
            if (editable == true)
            {
                responseHelper.Data = await _masterAnnouncementService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _masterAnnouncementService.GetDataById(id);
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

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The cast needs the token to yield a user id. A null id throws before the service is
            // called.
            await _masterAnnouncementService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetByEffectiveDate")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByEffectiveDate()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _masterAnnouncementService.GetByEffectiveDate();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            PaginationResult<ViewMasterAnnouncementVM> viewMasterAnnouncementVM = new PaginationResult<ViewMasterAnnouncementVM>();
            // Only an exact match with the configured admin role text sees every record. Any other
            // role gets pages limited to the caller's user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                viewMasterAnnouncementVM = await _masterAnnouncementService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                viewMasterAnnouncementVM = await _masterAnnouncementService.GetAllDataByPagination(PageNumber, PageSize);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = viewMasterAnnouncementVM;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterAnnouncementVM createMasterAnnouncementVM)
        {
            int? UserId = GetUserIdFromAccessToken();
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP response itself is 400.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // A duplicate is the same Name on the same calendar day of EffectiveFrom, with the
            // time ignored, among records that are neither deleted nor inactive. An inactive or
            // deleted record with that name and date does not block creation.
            if (await _masterAnnouncementService.Exists(x => x.Name == createMasterAnnouncementVM.Name && x.EffectiveFrom.Date == createMasterAnnouncementVM.EffectiveFrom.Date && !x.IsDelete && x.IsActive == true))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterAnnouncementVM;
                return Conflict(responseHelper);
            }
            await _masterAnnouncementService.Create(createMasterAnnouncementVM, UserId);
            // The record is saved before any mail is attempted, so a mail failure cannot undo the
            // creation.
            await _masterAnnouncementService.Save();
            // Mail goes out only while the "MarQ" template is active for the master module.
            // Otherwise creation completes silently.
            if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleMasterText, "MarQ"))
            {
                var mailRequest = new MailRequest();
                var employees = _employeeRepository.GetAll();
                // The recipient is the creating user's own employee record. If no employee has
                // that UserId, ToEmail and both names are null.
                mailRequest.ToEmail = employees.FirstOrDefault(x => x.UserId == UserId)?.Email;
                MailRequestBody mailRequestBody = new MailRequestBody();
                mailRequestBody.MarQName = createMasterAnnouncementVM.Name;
                mailRequestBody.ReceiverName = employees.FirstOrDefault(x => x.UserId == UserId)?.Name;
                mailRequestBody.ModuleId = 10;
                mailRequestBody.EmailTEmplateName = "MarQ";
                mailRequestBody.UserId = UserId;
                mailRequestBody.ServerPath = _appSettings.ServerPath;
                mailRequestBody.LoggedInUser = employees.Where(x => x.UserId == UserId).FirstOrDefault()?.Name;
                mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterAnnouncementVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterAnnouncementVM editMasterAnnouncementVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Unlike Add, this check also counts inactive records, and it excludes the record
            // being edited so saving it unchanged is not a conflict.
            if (await _masterAnnouncementService.Exists(x => x.Name == editMasterAnnouncementVM.Name && x.EffectiveFrom.Date == editMasterAnnouncementVM.EffectiveFrom.Date && x.Id != editMasterAnnouncementVM.Id && !x.IsDelete))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterAnnouncementVM;
                return Conflict(responseHelper);
            }
            var data = await _masterAnnouncementService.GetDataById(editMasterAnnouncementVM.Id);
            // The edit goes through only for the user who holds the editing lock (EditingBy), or
            // when IsForceEdit is set. A forced edit proceeds even if no record was found for the
            // Id.
            if ((data != null && data.EditingBy == GetUserIdFromAccessToken()) || editMasterAnnouncementVM.IsForceEdit == true)
            {
                await _masterAnnouncementService.Modify(editMasterAnnouncementVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterAnnouncementVM;
                return Ok(responseHelper);
            }
            // A refused edit still answers HTTP 200, so clients must read the message to tell it
            // from success.
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterAnnouncementVM;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values share one path segment, for example PUT api/MasterAnnouncement/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterAnnouncementService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Delete is three-way: null means not found (204), false means the record is still
            // active and is kept (400), true means deleted.
            var result = await _masterAnnouncementService.Delete(id);
            if (result == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if (result == false)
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
