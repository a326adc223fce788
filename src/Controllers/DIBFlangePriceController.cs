using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class DIBFlangePriceController : BaseController<Contracts.IDIBFlangePriceService>
    {
        Contracts.IDIBFlangePriceService _dIBFlangePriceService;
        global::Contracts.Common.ITokenService _tokenService;
        private AutoMapper.IMapper _mapper;
        public DIBFlangePriceController(Contracts.IDIBFlangePriceService dIBFlangePriceService, global::Contracts.Common.ITokenService tokenService, AutoMapper.IMapper mapper) : base()
        {
            _dIBFlangePriceService = dIBFlangePriceService;
            _tokenService = tokenService;
            _mapper = mapper;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var list = await _dIBFlangePriceService.GetAllData();
            // NoContent() sends an empty body, so the Status and Message set on responseHelper
            // never reach the client. The same applies to every NoContent() return below.
            if (list == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = list;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // A null editable is treated like false. Only the editable path passes the caller's id
            // to the service.
            if (editable.HasValue && editable.Value)
            {
                int? userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _dIBFlangePriceService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _dIBFlangePriceService.GetDataById(id);
            }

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

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();
            // .Value throws if the token yields no user id.
            await _dIBFlangePriceService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            var list = new global::Entities.ViewModel.PaginationResult<DIBFlangePriceVM>();
            list = await _dIBFlangePriceService.GetAllDataByPagination(PageNumber, PageSize);
            if (list == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = list;
            return Ok(responseHelper);
        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, DIBFlangePriceByFilterVM dIBFlangePriceByFilterVM)
        {
            var responseHelper = new ResponseHelper();
            var list = new global::Entities.ViewModel.PaginationResult<DIBFlangePriceVM>();
            list = await _dIBFlangePriceService.GetByFilterPagination(PageNumber, PageSize, dIBFlangePriceByFilterVM);
            if (list == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = list;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBFlangePriceVM dIBFlangePriceVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // 424 appears only in the body. The HTTP status that is sent is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            await _dIBFlangePriceService.Create(dIBFlangePriceVM, GetUserIdFromAccessToken());
            await _dIBFlangePriceService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = dIBFlangePriceVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBFlangePriceVM dIBFlangePriceVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var temp = await _dIBFlangePriceService.GetDataById(dIBFlangePriceVM.Id);
            // && binds tighter than ||. IsForceEdit == true therefore skips the editing-lock
            // check, even when no record with that Id was found.
            if (temp != null && temp.EditingBy == GetUserIdFromAccessToken() || (dIBFlangePriceVM.IsForceEdit == true))
            {
                await _dIBFlangePriceService.Modify(dIBFlangePriceVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBFlangePriceVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still answers HTTP 200. Callers must tell the outcome apart by
                // Message.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = dIBFlangePriceVM;
            }
            return Ok(responseHelper);
        }

        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _dIBFlangePriceService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            bool? isDeleted = await _dIBFlangePriceService.Delete(id);
            // null means 204 and false means 400 ("Active record cannot be deleted"). Any true
            // value falls through to 200.
            if (isDeleted == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (isDeleted == false)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }

        [HttpPost("BulkAddDIBFlangePrice")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBFlangePrice(IFormFile file)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            BulkDIBFlangePriceResponseVM responseVm = new BulkDIBFlangePriceResponseVM();
            responseVm.SuccessList = new System.Collections.Generic.List<BulkDIBFlangePriceVM>();
            responseVm.FailedList = new System.Collections.Generic.List<BulkDIBFlangePriceVM>();
            var userId = GetUserIdFromAccessToken();
            string jsonData = null;
            try
            {
                // The member names of DIBFlangePriceExcelColumns are passed as the keys. Renaming
                // or reordering members changes what ReadExcelasJSON receives.
                string[] exceptionKeys = Enum.GetNames(typeof(DIBFlangePriceExcelColumns)).Select(x => x.ToString()).ToArray();
                jsonData = ReadExcelasJSON(file, exceptionKeys);
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Excel format is invalid with keys " + ex.Message;
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            catch (Exception)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            var bulkUploadList = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<BulkDIBFlangePriceVM>>(jsonData);
            var createDIBFlangePriceVms = new System.Collections.Generic.List<CreateDIBFlangePriceVM>();
            try
            {
                createDIBFlangePriceVms = _mapper.Map<System.Collections.Generic.List<BulkDIBFlangePriceVM>, System.Collections.Generic.List<CreateDIBFlangePriceVM>>(bulkUploadList);
            }
            catch (Exception)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            // Counts processed data rows starting at 1, not spreadsheet line numbers. Only
            // SuccessedRecord and FailedRecord advance it, so every reported row gets a distinct,
            // consecutive number.
            int rowNumber = 1;
            //First Approach : Make Data Empty
            var dIBFlangePrice = new Entities.Models.DIBFlangePrice();
            // The table is emptied and saved before any uploaded row is checked, so an upload
            // replaces all existing prices. Rows that later fail are not restored. Parsing and
            // mapping failures above return before this point and leave the table untouched.
            await _dIBFlangePriceService.TruncateEntity(dIBFlangePrice);
            await _dIBFlangePriceService.Save();

            foreach (var createDIBFlangePriceVM in createDIBFlangePriceVms)
            {
                try
                {
                    // True when every string property of the row is null or empty. The loop then
                    // stops, so rows after the first blank one are ignored and appear in neither
                    // SuccessList nor FailedList.
                    var isRecordAvailable = createDIBFlangePriceVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string)).Select(pi => (string)pi.GetValue(createDIBFlangePriceVM)).All(value => string.IsNullOrEmpty(value));
                    if (isRecordAvailable == true)
                        break;
                    string Errrors = string.Empty;
                    // Only a null FrameSize is rejected here. Its value is null, so the message
                    // reads "Data not found FrameSize :".
                    if (createDIBFlangePriceVM.FrameSize == null)
                    {
                        Errrors += " FrameSize :" + createDIBFlangePriceVM.FrameSize;
                    }

                    if (!String.IsNullOrEmpty(Errrors))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBFlangePriceVM, "Data not found" + Errrors);
                        continue;
                    }

                    // ModelState reflects the binding of this request (the uploaded file), not the
                    // mapped row. It gives the same result for every row in the loop.
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBFlangePriceVM, "Failed request");
                        continue;
                    }
                    await _dIBFlangePriceService.Create(createDIBFlangePriceVM, GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBFlangePriceVM, "Record successfully created");
                }
                catch (Exception exception)
                {
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBFlangePriceVM, exception.Message);
                }
            }
            // The single Save persists all rows that were created in the loop. Rows listed as
            // successful are stored only once this completes.
            await _dIBFlangePriceService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Maps the row back to the bulk shape, stamps the message and number, and returns the next
        /// row number. Called with 3, it returns 4.
        /// </summary>
        private int SuccessedRecord(BulkDIBFlangePriceResponseVM responseVm, int rowNumber, CreateDIBFlangePriceVM createDIBFlangePriceVM, string SuccessMessage)
        {
            var successModel = _mapper.Map<CreateDIBFlangePriceVM, BulkDIBFlangePriceVM>(createDIBFlangePriceVM);
            successModel.StatusMessage = SuccessMessage;
            successModel.RowNumber = rowNumber;
            responseVm.SuccessList.Add(successModel);
            rowNumber++;
            return rowNumber;
        }
        /// <summary>
        /// Mirrors SuccessedRecord but adds to FailedList. Both must keep advancing rowNumber so
        /// the numbering stays consecutive.
        /// </summary>
        private int FailedRecord(BulkDIBFlangePriceResponseVM responseVm, int rowNumber, CreateDIBFlangePriceVM createDIBFlangePriceVM, string validationMessage)
        {
            var failedModel = _mapper.Map<CreateDIBFlangePriceVM, BulkDIBFlangePriceVM>(createDIBFlangePriceVM);
            failedModel.StatusMessage = validationMessage;
            failedModel.RowNumber = rowNumber;
            responseVm.FailedList.Add(failedModel);
            rowNumber++;
            return rowNumber;
        }
    }
}
