namespace PeldaTec.WebApi.Controllers
{
    using AutoMapper;
    using Contract.Common;
    using global::Contracts.Common;
    using global::PeldaTec.Contracts;
    using global::PeldaTec.Entities.Models;
    using global::PeldaTec.Entities.ViewModel;
    using global::PeldaTec.Services;
    using global::PeldaTec.WebApi.Filters;
    using global::PeldaTec.WebApi.Helpers;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Options;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    [Route("api/[controller]")]
    [ApiController]
    public class MappingDriveFlowEmployeeController : BaseController<IMappingDriveFlowEmployeeService>
    {
        private IMappingDriveFlowEmployeeService _mappingDriveFlowEmployeeService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        private readonly IConfigureEmailTemplateService _configureEmailTemplateService;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IMailService _mailService;

        public MappingDriveFlowEmployeeController(IMappingDriveFlowEmployeeService mappingDriveFlowEmployeeService
        , IUnitOfWork unitOfWork, ITokenService tokenService, IOptions<AppSettings> appSettings
        , IConfigureEmailTemplateService configureEmailTemplateService, IMailService mailService)
        {
            _mappingDriveFlowEmployeeService = mappingDriveFlowEmployeeService;
            _tokenService = tokenService;
            _configureEmailTemplateService = configureEmailTemplateService;
            // The repository is taken from the unit of work once per controller instance.
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _mailService = mailService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Task.FromResult wraps a synchronous call, so the query runs on the request thread
            // before the await.
            var data = await Task.FromResult(_mappingDriveFlowEmployeeService.GetAllData());
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await Task.FromResult(_mappingDriveFlowEmployeeService.GetDataById(id));

            if (data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = data;
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("GetDriveFlowEmployees")]
        public async Task<IActionResult> GetDriveFlowEmployees(int? MasterBranchId, int? MasterSubDepartmentId)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _mappingDriveFlowEmployeeService.GetDriveFlowEmployees(MasterBranchId, MasterSubDepartmentId);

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

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMappingDriveFlowEmployeeVM createMappingDriveFlowEmployeeVM)
        {
            // The body carries Status 424 while the HTTP response is 400.
            if (!ModelState.IsValid)
            {
                ResponseHelper responseHelpers = new ResponseHelper();
                responseHelpers.Status = 424;
                responseHelpers.Message = "Failed request";
                return BadRequest(responseHelpers);
            }
            var createMapping = createMappingDriveFlowEmployeeVM;
            ResponseHelper responseHelper = new ResponseHelper();
            // Created once and reused by every loop pass. Each pass overwrites ToEmail, Subject
            // and Body.
            MailRequest mailRequest = new MailRequest();
            // First pass only checks every requested sub-department for an active, non-deleted
            // mapping of this branch and employee. One conflict returns 409 before any record is
            // created, so a rejected request never leaves some sub-departments mapped and others
            // not.
            foreach (var SubDepartmentId in createMapping.MasterSubDepartmentIds)
            {
                var isDataExists = await _mappingDriveFlowEmployeeService.Exists(x => x.MasterBranchId == createMapping.MasterBranchId
                          && x.MasterSubDepartmentId == SubDepartmentId.MasterSubDepartmentId
                          && x.MasterEmployeeId == createMapping.MasterEmployeeId
                          && x.IsDelete != true && x.IsActive == true);

                if (isDataExists == true)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMapping;
                    return Conflict(responseHelper);
                }
            }
            // Second pass creates one record per entry. An empty MasterSubDepartmentIds list
            // creates nothing and still returns 200.
            foreach (var SubDepartmentId in createMapping.MasterSubDepartmentIds)
            {
                // The same view model is reused and its MasterSubDepartmentId is overwritten on
                // each pass. After the loop it holds the last entry's id, and that value is echoed
                // back in the response Data.
                createMapping.MasterSubDepartmentId = SubDepartmentId.MasterSubDepartmentId;
                await _mappingDriveFlowEmployeeService.Create(createMapping, GetUserIdFromAccessToken());
                // Each record is saved before its mail is sent. If a later mail or create throws,
                // the records already saved stay saved.
                await _mappingDriveFlowEmployeeService.Save();

                // One mail per created record when the template is active. Three sub-departments
                // mean up to three identical mails to the same employee.
                if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleFlowText, "MapDriveFlowEmployee"))
                {
                    var employees = _employeeRepository.GetAll();
                    // ToEmail and the names are null when no employee matches MasterEmployeeId.
                    mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == createMapping.MasterEmployeeId)?.Email;
                    mailRequest.Subject = "Employee Mapped in Driveflow";

                    var mailRequestBody = new MailRequestBody();
                    mailRequestBody.DocNo = null;
                    mailRequestBody.UserName = employees.FirstOrDefault(x => x.Id == createMapping.MasterEmployeeId)?.Name;
                    mailRequestBody.ReceiverName = employees.FirstOrDefault(x => x.Id == createMapping.MasterEmployeeId)?.Name;
                    mailRequestBody.ModuleId = (int)global::PeldaTec.PeldaTec.WebApi.Helpers.EnumList.ModuleEnum.Flow;
                    mailRequestBody.EmailTEmplateName = "MapDriveFlowEmployee";
                    mailRequestBody.Status = null;
                    mailRequestBody.UserId = GetUserIdFromAccessToken();
                    mailRequestBody.LoggedInUser = GetUserNameFromAccessToken();
                    mailRequestBody.ServerPath = _appSettings.ServerPath;

                    mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);

                    await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                }
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMappingDriveFlowEmployeeVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMappingDriveFlowEmployeeVM editMappingDriveFlowEmployeeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Unlike Add, this check ignores IsActive, so an inactive but non-deleted mapping also
            // conflicts. The record's own Id is excluded so it does not conflict with itself.
            var isDataExists = await _mappingDriveFlowEmployeeService.Exists(x => x.MasterBranchId == editMappingDriveFlowEmployeeVM.MasterBranchId
            && x.MasterSubDepartmentId == editMappingDriveFlowEmployeeVM.MasterSubDepartmentId
            && x.MasterEmployeeId == editMappingDriveFlowEmployeeVM.MasterEmployeeId
            && x.Id != editMappingDriveFlowEmployeeVM.Id && x.IsDelete != true);

            if (isDataExists == true)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMappingDriveFlowEmployeeVM; 
                return Conflict(responseHelper);
            }

            MappingDriveFlowEmployeeVM mappingDriveFlowEmployeeVM = new MappingDriveFlowEmployeeVM();
            mappingDriveFlowEmployeeVM.MasterEmployeeId = editMappingDriveFlowEmployeeVM.MasterEmployeeId;
            mappingDriveFlowEmployeeVM.MasterSubDepartmentId = editMappingDriveFlowEmployeeVM.MasterSubDepartmentId;
            mappingDriveFlowEmployeeVM.MasterBranchId = editMappingDriveFlowEmployeeVM.MasterBranchId;
            mappingDriveFlowEmployeeVM.IsDefault = editMappingDriveFlowEmployeeVM.IsDefault;
            mappingDriveFlowEmployeeVM.IsActive = editMappingDriveFlowEmployeeVM.IsActive;
            mappingDriveFlowEmployeeVM.ModifiedBy = GetUserIdFromAccessToken();
            // Local server time, not UTC.
            mappingDriveFlowEmployeeVM.ModifiedDate = DateTime.Now;
            mappingDriveFlowEmployeeVM.Id = editMappingDriveFlowEmployeeVM.Id;
            // CreatedBy and CreatedDate are copied from the stored record so Modify keeps them. If
            // no record has this Id, they keep their default values.
            var data = _mappingDriveFlowEmployeeService.GetDataById(editMappingDriveFlowEmployeeVM.Id);
            if (data != null)
            {
                mappingDriveFlowEmployeeVM.CreatedBy = data.CreatedBy;
                mappingDriveFlowEmployeeVM.CreatedDate = data.CreatedDate;
            }
            await _mappingDriveFlowEmployeeService.Modify(mappingDriveFlowEmployeeVM);

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully edited";
            responseHelper.Data = editMappingDriveFlowEmployeeVM;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values sit in one path segment separated by a comma, e.g.
        /// api/MappingDriveFlowEmployee/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _mappingDriveFlowEmployeeService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Delete reports three outcomes: null means no such record (204), false means the
            // record is still active (400), and true means it was deleted (200).
            bool? check = await _mappingDriveFlowEmployeeService.Delete(id);

            if (check == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (check == false)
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
