using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.IO;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ConfigureTagContentController : BaseController<IConfigureTagContentService>
    {
        private IConfigureTagContentService _configureTagContentService;
        private readonly AppSettings _appSettings;

        public ConfigureTagContentController(IConfigureTagContentService configureTagContentService, IOptions<AppSettings> appSettings, global::Contracts.Common.ITokenService tokenService)
        {
            _configureTagContentService = configureTagContentService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var getAllData = await _configureTagContentService.GetAllData();
            // Only null maps to 204. An empty list returns 200 with empty Data.
            if (getAllData == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            foreach (var item in getAllData)
            {
                if (item.FilePath != null)
                {
                    item.FilePath = Path.Combine(_appSettings.VirtualPath, item.FilePath);
                }
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = getAllData;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            ConfigureTagContentByIdVM? configureTagContentByIdVM = new ConfigureTagContentByIdVM();
            // A null value for editable counts as not editable. Only the editable path passes the
            // caller's user id to the service.
            if (editable.HasValue && editable.Value == true)
            {
                int? userId = this.GetUserIdFromAccessToken();
                configureTagContentByIdVM = await _configureTagContentService.GetDataById(id, userId);
            }
            else
            {
                configureTagContentByIdVM = await _configureTagContentService.GetDataById(id);
            }
            if (configureTagContentByIdVM == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = configureTagContentByIdVM;
                return NoContent();
            }
            if (configureTagContentByIdVM.FilePath != null)
            {
                // Path.Combine returns the stored path unchanged if it is already rooted.
                configureTagContentByIdVM.FilePath = Path.Combine(_appSettings.VirtualPath, configureTagContentByIdVM.FilePath);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = configureTagContentByIdVM;
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();
            // The token must carry a user id, because .Value throws InvalidOperationException when
            // it is null.
            var userId = this.GetUserIdFromAccessToken();
            await _configureTagContentService.CancelEditingById(id, userId.Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpPut()]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit([FromForm] EditConfigureTagContentVM editConfigureTagContentVM)
        {
            var responseHelper = new ResponseHelper();

            // Stays empty when no file is uploaded, and is passed to Modify that way.
            string FilePath = string.Empty;

            var configureTagContentEditById = await _configureTagContentService.GetDataById(editConfigureTagContentVM.Id);

            // Editing is allowed only if the record's EditingBy matches the caller's user id, or
            // if IsForceEdit is set. A forced edit goes ahead even when no record was found for
            // the id.
            if ((configureTagContentEditById != null && configureTagContentEditById.EditingBy == this.GetUserIdFromAccessToken())
                || (editConfigureTagContentVM.IsForceEdit == true))
            {
                if (editConfigureTagContentVM.UploadFile != null)
                {
                    var SavefolderPath = Path.Combine(_appSettings.FilePath, _appSettings.ConfigureContentPathFolderName);
                    // The GUID prefix ("N" format gives 32 hex digits) keeps two uploads with the
                    // same client file name from colliding. Path.GetFileName drops any directory
                    // part the client sent.
                    var uploadFileName = Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(editConfigureTagContentVM.UploadFile.FileName);
                    // The stored path is relative, e.g. "<folder>/<guid>_report.pdf". The read
                    // endpoints prefix it with VirtualPath.
                    var fileVirtualPath = Path.Combine(_appSettings.ConfigureContentPathFolderName, uploadFileName);

                    if (!Directory.Exists(SavefolderPath))
                    {
                        Directory.CreateDirectory(SavefolderPath);
                    }

                    var filePath = Path.Combine(SavefolderPath, uploadFileName);

                    // FileMode.Create overwrites a file that already has this name.
                    using (var stream = new FileStream(filePath, FileMode.Create))
                    {
                        editConfigureTagContentVM.UploadFile.CopyTo(stream);
                    }
                    FilePath = fileVirtualPath;
                }

                await _configureTagContentService.Modify(editConfigureTagContentVM, this.GetUserIdFromAccessToken(), FilePath);
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editConfigureTagContentVM;
                return Ok(responseHelper);
            }
            // A refused edit still returns 200, so clients must read Message to tell it apart from
            // success.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editConfigureTagContentVM;
            return Ok(responseHelper);
        }
    }
}
