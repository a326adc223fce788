using AutoMapper;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using LoggerService;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action is guarded by the TokenVerify service filter, and routes sit under api/DIBOR.
    /// Responses wrap a ResponseHelper whose Status field can differ from the HTTP status actually
    /// returned.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DIBORController : BaseController<IDIBORService>
    {
        private IDIBORService _dIBORService;
        private ITokenService _tokenService;
        private IMapper _mapper;
        public DIBORController(IDIBORService dIBORService, ITokenService tokenService, IMapper mapper)
        {
            _dIBORService = dIBORService;
            _tokenService = tokenService;
            _mapper = mapper;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<DIBORVM> dIBORVM = await _dIBORService.GetAllData();
            // Only a null result yields 204. An empty list still returns 200 with an empty Data
            // collection.
            if (dIBORVM == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBORVM;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only editable == true passes the caller's user id to the service. Both null and
            // false take the single-argument lookup.
            if (editable == true)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _dIBORService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _dIBORService.GetDataById(id);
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

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<DIBORVM> dIBORVM = new PaginationResult<DIBORVM>();
            dIBORVM = await _dIBORService.GetAllDataByPagination(PageNumber, PageSize);
            if (dIBORVM == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBORVM;
            return Ok(responseHelper);
        }

       [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Calling Value on a null user id throws InvalidOperationException, so this action
            // needs the token to yield an id.
            await _dIBORService.CancelEditingById(id, GetUserIdFromAccessToken()!.Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

       [HttpGet("GetMainGroup1")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetMainGroup1()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<MainGroup1VM> dIBORVM = await _dIBORService.GetMainGroup1();
             responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBORVM;
            return Ok(responseHelper);
        }
        [HttpGet("GetMainGroup2")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetMainGroup2()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<MainGroup2VM> dIBORVM = await _dIBORService.GetMainGroup2();
             responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBORVM;
            return Ok(responseHelper);
        }
        [HttpGet("GetGearBox/{MainGroup1Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetGearBox(int MainGroup1Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<GearBoxVM> dIBORVM = await _dIBORService.GetGearBox(MainGroup1Id);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBORVM;
            return Ok(responseHelper);
        }
        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, ViewDIBORByFilterVM dIBORByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<DIBORVM> dIBORVM = new PaginationResult<DIBORVM>();
            dIBORVM = await _dIBORService.GetByFilterPagination(PageNumber, PageSize, dIBORByFilterVM);
            if (dIBORVM == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBORVM;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBORVM dIBORVM)
        {

            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while BadRequest sends HTTP 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            await _dIBORService.Create(dIBORVM, GetUserIdFromAccessToken());
            await _dIBORService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = dIBORVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBORVM dIBORVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var dIBORById = await _dIBORService.GetDataById(dIBORVM.Id);
            // The edit goes through when the stored record's EditingBy matches the caller, or when
            // the client sets IsForceEdit regardless of who holds it. A refusal still returns HTTP
            // 200, so clients must read Message to tell the outcomes apart.
            if ((dIBORById != null && dIBORById.EditingBy == GetUserIdFromAccessToken()) || dIBORVM.IsForceEdit == true)
            {
                await _dIBORService.Modify(dIBORVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBORVM;
                return Ok(responseHelper);
            }
            else
            {

                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = dIBORVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values come from one path segment, e.g. PUT api/DIBOR/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
             await _dIBORService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The service result has three states. Null means no content, false means the record
            // is active and is refused, and true means it was deleted.
            var result = await _dIBORService.Delete(id);

            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }

            if (result == false)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }

        [HttpPost("BulkAddDIBOR")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBOR(IFormFile file)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            BulkDIBORResponseVM responseVm = new BulkDIBORResponseVM();
            responseVm.SuccessList = new List<BulkDIBORVM>();
            responseVm.FailedList = new List<BulkDIBORVM>();
            var UserId = GetUserIdFromAccessToken();
            string jsondata = null;
            try {
                // The expected column keys are the names of the DIBORExcelColumns enum. The
                // specific InvalidExpressionException catch must stay ahead of the general one,
                // and its message is appended to the response.
                var excelKeys = Enum.GetNames(typeof(EnumList.DIBORExcelColumns)).Select(x => x.ToString()).ToArray();
                jsondata = ReadExcelasJSON(file, excelKeys);
            } catch(System.Data.InvalidExpressionException invalidExpressionException) {
                responseHelper.Status = 400;
                responseHelper.Message = "Excel format is invalid with keys " + invalidExpressionException.Message;
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            } catch (Exception) {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            var bulkCsvList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BulkDIBORVM>>(jsondata);                                    
            List<CreateDIBORVM> dIBORVMs = new List<CreateDIBORVM>();
            try
            {
                dIBORVMs = _mapper.Map<List<BulkDIBORVM>, List<CreateDIBORVM>>(bulkCsvList);
            } catch (Exception) {                
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }

            // Parsing and mapping finish before the table is truncated, so a file rejected above
            // leaves existing data untouched. From here on, the old rows are removed and saved
            // before any new row is created.
            int rowNumber = 1;
            DIBOR dIBOR = new DIBOR();
            await _dIBORService.TruncateEntity(dIBOR);
            await _dIBORService.Save();
            foreach (var createDIBORVM in dIBORVMs) {
                try
                {
                    // A row whose string properties are all null or empty ends the import. Rows
                    // after the first blank one are neither created nor reported.
                    if (createDIBORVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string)).Select(pi => (string)pi.GetValue(createDIBORVM)).All(value => string.IsNullOrEmpty(value))) {
                        break;
                    }
                    var message = string.Empty;
                    if (!string.IsNullOrEmpty(message)) {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBORVM, "Data not found" + message);
                        continue;
                    }

                    if (!ModelState.IsValid) {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBORVM, "Failed request");
                        continue;
                    }

                    await _dIBORService.Create(createDIBORVM, GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBORVM, "Record successfully created");
                }
                catch (Exception ex)
                {
                    // A failing row is recorded with its exception message, and the loop moves on
                    // to the next row.
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBORVM, ex.Message);
                }

            }
            // All rows created in the loop are persisted by this single Save after the loop.
            await _dIBORService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
        }
        private int SuccessedRecord(BulkDIBORResponseVM responseVm, int rowNumber, CreateDIBORVM createDIBORVM, string SuccessMessage)
        {
            // The row is mapped back to the bulk shape so the response echoes its data alongside
            // the status message and row number.
            BulkDIBORVM successRecordVM = _mapper.Map<CreateDIBORVM, BulkDIBORVM>(createDIBORVM);
            successRecordVM.StatusMessage = SuccessMessage;
            successRecordVM.RowNumber = rowNumber;
            responseVm.SuccessList.Add(successRecordVM);
            rowNumber++;
            return rowNumber;
        }

        private int FailedRecord(BulkDIBORResponseVM responseVm, int rowNumber, CreateDIBORVM createSparePartVM, string validationMessage)
        {
            BulkDIBORVM failedRecordVM = _mapper.Map<CreateDIBORVM, BulkDIBORVM>(createSparePartVM);
            failedRecordVM.StatusMessage = validationMessage;
            failedRecordVM.RowNumber = rowNumber;
            responseVm.FailedList.Add(failedRecordVM);
            rowNumber++;
            return rowNumber;
        }
   }
}
