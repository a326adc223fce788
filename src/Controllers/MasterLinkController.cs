using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Linq;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;


namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Link records that are either an uploaded file or a reference URL. Every endpoint requires
    /// the TokenVerify filter. Uploaded files go under FilePath/LinkFolderName/Name. Creation can
    /// trigger a templated email to the creating employee.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterLinkController : BaseController<IMasterLinkService>
    {
        private IMasterLinkService _masterLinkService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        private readonly IConfigureEmailTemplateService _configureEmailTemplateService;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IMailService _mailService;
        public MasterLinkController(IMasterLinkService masterLinkService, IMailService mailService, IUnitOfWork unitOfWork, ITokenService tokenService, IOptions<AppSettings> appSettings, IConfigureEmailTemplateService configureEmailTemplateService)
        {
            _masterLinkService = masterLinkService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
            _configureEmailTemplateService = configureEmailTemplateService;
            // The employee repository comes from the unit of work and is used only to look up the
            // creator's name and email for notifications.
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _mailService = mailService;
        }

        /// <summary>
        /// Get all data
        /// </summary>
        /// <returns></returns>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var data = await _masterLinkService.GetAllData();

            foreach (var item in data)
            {
                if (item.FilePath != null)
                {
                    // Stored paths are relative, so the public VirtualPath is joined in here for
                    // the response. For example, "/files" plus "Links/Docs/a.pdf" gives
                    // "/files/Links/Docs/a.pdf". Null paths are left null rather than becoming the
                    // bare root.
                    item.FilePath = Path.Combine(_appSettings.VirtualPath, item.FilePath);
                }

            }


            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }

        /// <summary>
        /// Get data by Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            MasterLinkByIdVM data = new MasterLinkByIdVM();
            // Only this branch passes the caller's id to the service. Edit later compares
            // EditingBy against the caller.
            if (editable != null && editable == true)
            {
                int? userId = GetUserIdFromAccessToken();
                var editedData = await _masterLinkService.GetDataById(id, userId);
                data = editedData;
            }
            else
            {
                var getData = await _masterLinkService.GetDataById(id);
                data = getData;
            }
            if (data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent; ;
                responseHelper.Message = "Data not found";
                responseHelper.Data = data;

                // NoContent sends no body, so responseHelper is not returned here.
                return NoContent();
            }

            if (data.FilePath != null)
            {
                data.FilePath = Path.Combine(_appSettings.VirtualPath, data.FilePath);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }

        /// <summary>
        /// Cancel editing by id
        /// </summary>
        /// <returns></returns>
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();
            // Value throws InvalidOperationException when the token yields no user id.
            await _masterLinkService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);

        }

        /// <summary>
        /// Get all data with pagination/ 
        /// </summary>
        /// <param name="PageNumber"></param> 
        /// <param name="PageSize"></param>
        /// <returns></returns>
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<MasterLinkVM> data = new PaginationResult<MasterLinkVM>();
            // The role text is compared with case-sensitive ordinal equality. Non-admins get only
            // the pages filtered by their own user id, and the admin role gets every record.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                var paginatedModels = await _masterLinkService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
                data = paginatedModels;
            }
            else
            {
                var paginatedModels = await _masterLinkService.GetAllDataByPagination(PageNumber, PageSize);
                data = paginatedModels;
            }


            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }



        /// <summary>
        /// Add Data
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add([FromForm] CreateMasterLinkVM createMasterLinkVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            MasterLinkFileVM masterLinkFileVM = new MasterLinkFileVM();
            MailRequest mailRequest = new MailRequest();
            if (ModelState.IsValid)
            {
                // Only active, non-deleted records block the name, so an inactive record with the
                // same name does not prevent creation.
                var isExists = await _masterLinkService.Exists(x => x.Name == createMasterLinkVM.Name && x.IsDelete == false && x.IsActive == true);
                if (isExists)
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterLinkVM;
                    return Conflict(responseHelper);
                }
                else
                {
                    // The cast throws InvalidOperationException when the token yields no user id.
                    // It runs before any file is written.
                    var loggedInUser = new { UserId = (int)GetUserIdFromAccessToken() };
                    // The list must exist before the uploaded file is added below. Without an
                    // upload it stays empty.
                    if (mailRequest.Attachments == null)
                        mailRequest.Attachments = new List<IFormFile>();
                    if (createMasterLinkVM.UploadFile != null)
                    {

                        var linkBaseFolder = Path.Combine(_appSettings.FilePath, _appSettings.LinkFolderName);
                        var saveFilePath = Path.Combine(_appSettings.FilePath, _appSettings.LinkFolderName, createMasterLinkVM.Name);
                        // The stored path is relative to the link folder and never holds the
                        // physical FilePath root. For example, LinkFolderName "Links", Name "Docs"
                        // and file "a.pdf" give "Links/Docs/a.pdf", using the platform separator.
                        // The read endpoints later prefix this value with VirtualPath.
                        var virtualPath = Path.Combine(_appSettings.LinkFolderName, createMasterLinkVM.Name, createMasterLinkVM.UploadFile.FileName);
                        string FilePath = Path.Combine(saveFilePath, createMasterLinkVM.UploadFile.FileName);
                        // Name and FileName both come from the client and either can contain ".."
                        // segments or a rooted path, which Path.Combine would follow. Both
                        // combined paths must stay under the link base folder. This check must run
                        // before any directory is created or file written, so that a rejected
                        // request leaves nothing on disk.
                        if (!IsInsideFolder(linkBaseFolder, saveFilePath) || !IsInsideFolder(linkBaseFolder, FilePath))
                        {
                            responseHelper.Status = StatusCodes.Status400BadRequest;
                            responseHelper.Message = "Invalid file path";
                            return BadRequest(responseHelper);
                        }
                        if (!Directory.Exists(saveFilePath))
                        {
                            Directory.CreateDirectory(saveFilePath);
                        }
                        // FileMode.Create overwrites an existing file with the same name in the
                        // same link folder.
                        using (var stream = new FileStream(FilePath, FileMode.Create))
                        {
                            // The file is written before the record is created and saved. If
                            // Create or Save throws, the file stays on disk with no matching
                            // record.
                            createMasterLinkVM.UploadFile.CopyTo(stream);
                        }
                        var file = createMasterLinkVM.UploadFile;
                        masterLinkFileVM.FileName = createMasterLinkVM.UploadFile.FileName;
                        masterLinkFileVM.FilePath = virtualPath;
                        if (file != null)
                        {
                            mailRequest.Attachments.Add(file);
                        }
                    }
                    // When nothing was uploaded, the service receives an empty MasterLinkFileVM
                    // whose FileName and FilePath are unset.
                    await _masterLinkService.Create(createMasterLinkVM, loggedInUser.UserId, masterLinkFileVM);

                    // Emails are sent only after Save returns. If sending throws, the record is
                    // already persisted even though the request fails.
                    await _masterLinkService.Save();

                    #region Sending email

                    // The branch depends on exact, case-sensitive matches against the enum names.
                    // Any other type or category value creates the record but sends no email.
                    if (createMasterLinkVM.SeedingLinkTypeValue == SeedingLinkTypeEnum.Indian.ToString())
                    {
                        if (createMasterLinkVM.SeedingLinkCategoryValue == SeedingLinkCategoryEnum.File.ToString())
                        {
                            var isTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleMasterText, EmailTemplates.IndianLinkFile);
                            if (isTemplateActive)
                            {
                                var employee = _employeeRepository.GetAll();
                                // ToEmail is null when no employee has the caller's UserId.
                                mailRequest.ToEmail = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Email;

                                MailRequestBody mailRequestBody = new MailRequestBody();
                                mailRequestBody.LinkName = createMasterLinkVM.Name;
                                // File links put the uploaded file name into LinkPath, and URL
                                // links use ReferenceLink. With category File and no upload, this
                                // value is null.
                                mailRequestBody.LinkPath = masterLinkFileVM.FileName;
                                mailRequestBody.UserName = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Name;
                                mailRequestBody.ReceiverName = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Name;
                                mailRequestBody.ModuleId = (int)ModuleEnum.LinkMaster;
                                mailRequestBody.EmailTEmplateName = EmailTemplates.IndianLinkFile;
                                mailRequestBody.UserId = loggedInUser.UserId;
                                mailRequestBody.ServerPath = _appSettings.ServerPath;
                                mailRequestBody.Type = createMasterLinkVM.SeedingLinkCategoryValue;
                                mailRequestBody.LoggedInUser = employee.Where(x => x.UserId == loggedInUser.UserId).FirstOrDefault()?.Name;
                                mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                                mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                                // The uploaded file goes as an attachment, because it was added to
                                // mailRequest.Attachments above.
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            }
                        }
                        else if (createMasterLinkVM.SeedingLinkCategoryValue == SeedingLinkCategoryEnum.URL.ToString())
                        {
                            var isTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleMasterText, EmailTemplates.IndianLinkURL);
                            if (isTemplateActive)
                            {
                                var employee = _employeeRepository.GetAll();
                                mailRequest.ToEmail = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Email;


                                MailRequestBody mailRequestBody = new MailRequestBody();
                                mailRequestBody.LinkName = createMasterLinkVM.Name;
                                mailRequestBody.LinkPath = createMasterLinkVM.ReferenceLink;
                                mailRequestBody.UserName = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Name;
                                mailRequestBody.ReceiverName = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Name;
                                mailRequestBody.ModuleId = (int)ModuleEnum.LinkMaster;
                                mailRequestBody.EmailTEmplateName = EmailTemplates.IndianLinkURL;
                                mailRequestBody.UserId = loggedInUser.UserId;
                                mailRequestBody.ServerPath = _appSettings.ServerPath;
                                mailRequestBody.Type = createMasterLinkVM.SeedingLinkCategoryValue;
                                mailRequestBody.LoggedInUser = employee.Where(x => x.UserId == loggedInUser.UserId).FirstOrDefault()?.Name;
                                mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                                mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            }

                        }
                    }
                    else if (createMasterLinkVM.SeedingLinkTypeValue == SeedingLinkTypeEnum.Global.ToString())
                    {
                        if (createMasterLinkVM.SeedingLinkCategoryValue == SeedingLinkCategoryEnum.File.ToString())
                        {
                            var isTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleMasterText, EmailTemplates.GlobalLinkFile);
                            if (isTemplateActive)
                            {
                                var employee = _employeeRepository.GetAll();
                                mailRequest.ToEmail = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Email;

                                MailRequestBody mailRequestBody = new MailRequestBody();
                                mailRequestBody.LinkName = createMasterLinkVM.Name;
                                mailRequestBody.LinkPath = masterLinkFileVM.FileName;
                                mailRequestBody.UserName = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Name;
                                mailRequestBody.ReceiverName = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Name;
                                mailRequestBody.ModuleId = (int)ModuleEnum.LinkMaster;
                                mailRequestBody.EmailTEmplateName = EmailTemplates.GlobalLinkFile;
                                mailRequestBody.UserId = loggedInUser.UserId;
                                mailRequestBody.ServerPath = _appSettings.ServerPath;
                                mailRequestBody.Type = createMasterLinkVM.SeedingLinkCategoryValue;
                                mailRequestBody.LoggedInUser = employee.Where(x => x.UserId == loggedInUser.UserId).FirstOrDefault()?.Name;
                                mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                                mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            }
                        }
                        else if (createMasterLinkVM.SeedingLinkCategoryValue == SeedingLinkCategoryEnum.URL.ToString())
                        {
                            var isTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleMasterText, EmailTemplates.GlobalLinkURL);
                            if (isTemplateActive)
                            {
                                var employee = _employeeRepository.GetAll();
                                mailRequest.ToEmail = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Email;

                                MailRequestBody mailRequestBody = new MailRequestBody();
                                mailRequestBody.LinkName = createMasterLinkVM.Name;
                                mailRequestBody.LinkPath = createMasterLinkVM.ReferenceLink;


                                mailRequestBody.UserName = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Name;
                                mailRequestBody.ReceiverName = employee.FirstOrDefault(x => x.UserId == loggedInUser.UserId)?.Name;
                                mailRequestBody.ModuleId = (int)ModuleEnum.LinkMaster;
                                mailRequestBody.EmailTEmplateName = EmailTemplates.GlobalLinkURL;
                                mailRequestBody.UserId = loggedInUser.UserId;
                                mailRequestBody.ServerPath = _appSettings.ServerPath;
                                mailRequestBody.Type = createMasterLinkVM.SeedingLinkCategoryValue;
                                mailRequestBody.LoggedInUser = employee.Where(x => x.UserId == loggedInUser.UserId).FirstOrDefault()?.Name;
                                mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                                mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            }

                        }
                    }
                    #endregion

                    responseHelper.Status = StatusCodes.Status200OK;
                    responseHelper.Message = "Record successfully created";
                    responseHelper.Data = createMasterLinkVM;
                    return Ok(responseHelper);
                }
            }
            // An invalid ModelState returns HTTP 400, while the body carries 424.
            responseHelper.Status = StatusCodes.Status424FailedDependency;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);

        }

        /// <summary>
        /// Edit Data
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit([FromForm] EditMasterLinkVM editMasterLinkVM)
        {
            var responseHelper = new ResponseHelper();
            MasterLinkFileVM masterLinkFileVM = new MasterLinkFileVM();
            // This check excludes the record being edited. It counts inactive records, unlike the
            // check in Add.
            var isExists = await _masterLinkService.Exists(x => x.Name == editMasterLinkVM.Name && x.Id != editMasterLinkVM.Id && x.IsDelete == false);
            if (isExists)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterLinkVM;
                return Conflict(responseHelper);
            }

            var dataToBeUpdated = await _masterLinkService.GetDataById(editMasterLinkVM.Id);
            // The change is accepted only when the record's EditingBy matches the caller, or when
            // IsForceEdit is set. IsForceEdit also lets the call through when no record was found
            // for the Id.
            if ((dataToBeUpdated != null && dataToBeUpdated.EditingBy == GetUserIdFromAccessToken()) || editMasterLinkVM.IsForceEdit == true)
            {
                if (editMasterLinkVM.UploadFile != null)
                {

                    var linkBaseFolder = Path.Combine(_appSettings.FilePath, _appSettings.LinkFolderName);
                    // The folder is built from the submitted Name. After a rename, a new upload
                    // goes into a new folder, and this code does not touch the old folder.
                    var saveFilePath = Path.Combine(_appSettings.FilePath, _appSettings.LinkFolderName, editMasterLinkVM.Name);
                    var virtualPath = Path.Combine(_appSettings.LinkFolderName, editMasterLinkVM.Name, editMasterLinkVM.UploadFile.FileName);
                    string FilePath = Path.Combine(saveFilePath, editMasterLinkVM.UploadFile.FileName);
                    // Same containment rule as in Add. It must precede the directory creation and
                    // the write below.
                    if (!IsInsideFolder(linkBaseFolder, saveFilePath) || !IsInsideFolder(linkBaseFolder, FilePath))
                    {
                        responseHelper.Status = StatusCodes.Status400BadRequest;
                        responseHelper.Message = "Invalid file path";
                        return BadRequest(responseHelper);
                    }
                    if (!Directory.Exists(saveFilePath))
                    {
                        Directory.CreateDirectory(saveFilePath);
                    }
                    using (var stream = new FileStream(FilePath, FileMode.Create))
                    {
                        editMasterLinkVM.UploadFile.CopyTo(stream);
                    }


                    masterLinkFileVM.FileName = editMasterLinkVM.UploadFile.FileName;
                    masterLinkFileVM.FilePath = virtualPath;
                }

                // Unlike Add, no separate Save call follows Modify here.
                await _masterLinkService.Modify(editMasterLinkVM, GetUserIdFromAccessToken(), masterLinkFileVM);
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterLinkVM;
                return Ok(responseHelper);

            }
            else
            {
                // A refused edit still returns HTTP 200 and carries 200 in the body. Clients can
                // tell it apart only by Message.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterLinkVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Toggle status by Id
        /// </summary>
        /// <param  name="id"></param>
        /// <returns></returns>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            // The service result is not checked, so this always reports Success.
            await _masterLinkService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        /// <summary>
        /// Delete data by id
        /// </summary>
        /// <param  name="id"></param>
        /// <returns></returns>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            // The nullable result has three meanings: null means no such record, false means the
            // record is still active, and true means it was deleted.
            var data = await _masterLinkService.Delete(id);

            if (data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (data == false)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }
    }
}
