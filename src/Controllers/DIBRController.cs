using AutoMapper;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Serves DIBR records. Every action requires the TokenVerify filter.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DIBRController : BaseController<IDIBRService>
    {
        /// <summary>
        /// These fields are set once by the constructor.
        /// </summary>
        private IDIBRService _dIBRService;
        private ITokenService _tokenService;
        private IMapper _mapper;

        public DIBRController(IDIBRService dIBRRService, IMapper mapper, ITokenService tokenService)
        {
            _dIBRService = dIBRRService;
            _tokenService = tokenService;
            _mapper = mapper;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();

            var vm = await _dIBRService.GetAllData();
            if (vm == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // NoContent sends an empty body, so the Status and Message set above never reach
                // the client. The same applies to the other 204 branches.
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = vm;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();

            // Only an explicit true passes the caller's id to the lookup. Null and false both pass
            // null.
            if (editable != null && editable == true)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _dIBRService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _dIBRService.GetDataById(id, null);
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

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            // This instance is replaced by the service result, so a null result still reaches the
            // check below.
            PaginationResult<DIBRVM> vm = new PaginationResult<DIBRVM>();
            vm = await _dIBRService.GetAllDataByPagination(PageNumber, PageSize);

            if (vm == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = vm;
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();

            // The cast requires the token to yield a user id.
            await _dIBRService.CancelEditingById(id, (int)GetUserIdFromAccessToken());
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        /// <summary>
        /// MainGroup2 is not in the route template, so it binds from the query string.
        /// </summary>
        [HttpGet("GetRPM/{MainGroup1Id}/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetRPM(int MainGroup1Id, string MainGroup2, int MainGroup3Id)
        {
            var responseHelper = new ResponseHelper();
            List<RPMVM> vm;

            vm = await _dIBRService.GetRPM(MainGroup1Id, MainGroup2, MainGroup3Id);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = vm;
            return Ok(responseHelper);
        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, ViewDIBRByFilterVM dIBRByFilterVM)
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<DIBRVM> vm = new PaginationResult<DIBRVM>();
            vm = await _dIBRService.GetByFilterPagination(PageNumber, PageSize, dIBRByFilterVM);

            if (vm == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = vm;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBRVM dIBRVM)
        {
            var responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            await _dIBRService.Create(dIBRVM, GetUserIdFromAccessToken());
            await _dIBRService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            // The response echoes the submitted model, not the stored entity.
            responseHelper.Data = dIBRVM;
            return Ok(responseHelper);
        }

        [HttpPost("DIBViewDetails")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> DIBViewDetails(DIBViewDetailsVM dIBViewDetailsVM)
        {
            var responseHelper = new ResponseHelper();
            List<DIBTechnicalDetailsVM> vm = new List<DIBTechnicalDetailsVM>();

            vm = await _dIBRService.DIBViewDetails(dIBViewDetailsVM);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = vm;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBRVM dIBRVM)
        {
            var responseHelper = new ResponseHelper();

            var vm = await _dIBRService.GetDataById(dIBRVM.Id, null);
            // && binds tighter than ||. IsForceEdit true therefore skips the editing-user check,
            // even when no record was found.
            if (vm != null && vm.EditingBy == GetUserIdFromAccessToken() || dIBRVM.IsForceEdit == true)
            {
                await _dIBRService.Modify(dIBRVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBRVM;
                return Ok(responseHelper);
            }

            // A refused edit still returns 200, so callers must read Message to tell it from a
            // success.
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = dIBRVM;
            return Ok(responseHelper);
        }

        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _dIBRService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            var vm = await _dIBRService.Delete(id);
            if (vm == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            // Delete yields three outcomes: null means not found (204), false means the record is
            // active (400), and true means deleted (200).
            if (vm == false)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }

        [HttpPost("BulkAddDIBR")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBR(IFormFile file)
        {
            var responseHelper = new ResponseHelper();
            BulkDIBRResponseVM responseVm = new BulkDIBRResponseVM();
            responseVm.SuccessList = new List<BulkDIBRVM>();
            responseVm.FailedList = new List<BulkDIBRVM>();
            var userId = GetUserIdFromAccessToken();
            var json = string.Empty;
            try
            {
                // The expected column names are the DIBRExcelColumns enum names, so adding or
                // renaming a member changes the header set the reader gets.
                var exceedCols = Enum.GetNames(typeof(DIBRExcelColumns)).Select(x => x.ToString()).ToArray();
                json = ReadExcelasJSON(file, exceedCols);
            }
            catch (InvalidExpressionException ex)
            {
                // This message carries the offending keys. This catch must stay ahead of the
                // general Exception catch.
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Excel format is invalid with keys " + ex.Message;
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            catch (Exception)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }

            List<BulkDIBRVM> deserialized = JsonConvert.DeserializeObject<List<BulkDIBRVM>>(json);

            List<CreateDIBRVM> createDIBRVMs = new List<CreateDIBRVM>();
            try
            {
                // A mapping failure rejects the whole file before any existing data is touched.
                createDIBRVMs = _mapper.Map<List<BulkDIBRVM>, List<CreateDIBRVM>>(deserialized);
            }
            catch (Exception)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }

            // Row numbers start at 1 and advance once for each reported row, whether it succeeded
            // or failed. Rows skipped by the blank-row break are never numbered.
            int rowNumber = 1;
            DIBR dIBR = new DIBR();
            // The import replaces the whole table. This truncation is saved before any row is
            // checked, so a file whose rows all fail leaves the table empty. Every rejection above
            // this point returns 400 with the existing rows untouched.
            await _dIBRService.TruncateEntity(dIBR);
            await _dIBRService.Save();

            foreach (CreateDIBRVM createDIBRVM in createDIBRVMs)
            {
                try
                {
                    // A row whose string properties are all null or empty ends the import, not
                    // just that row. Later rows are neither created nor listed. All() is true on
                    // an empty sequence, so a type with no string properties would stop at the
                    // first row.
                    if (createDIBRVM.GetType().GetProperties()
                        .Where(pi => pi.PropertyType == typeof(string))
                        .Select(pi => (string)pi.GetValue(createDIBRVM))
                        .All(value => string.IsNullOrEmpty(value)))
                        break;
                    string x = string.Empty;
                    {
                        // RId is the only required field checked here. Because it has no value,
                        // the message ends in " RId :" with nothing after it.
                        if (!createDIBRVM.RId.HasValue) x = x + " RId :" + createDIBRVM.RId;
                    };

                    if (!string.IsNullOrEmpty(x))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBRVM, "Data not found" + x);
                        continue;
                    }

                    // ModelState describes the bound request, not this row. It gives the same
                    // answer for every row.
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBRVM, "Failed request");
                        continue;
                    }

                    // Rows are only staged here. The single Save below writes all successful rows
                    // together.
                    await _dIBRService.Create(createDIBRVM, GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBRVM, "Record successfully created");
                }
                catch (Exception e)
                {
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBRVM, e.Message);
                }
            }

            await _dIBRService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
        }

        /// <summary>
        /// The caller must store the returned value, which is rowNumber + 1, to keep numbering in
        /// step.
        /// </summary>
        private int SuccessedRecord(BulkDIBRResponseVM responseVm, int rowNumber, CreateDIBRVM createDIBRVM, string SuccessMessage)
        {
            BulkDIBRVM bulkPartCodeVM = _mapper.Map<CreateDIBRVM, BulkDIBRVM>(createDIBRVM);
            bulkPartCodeVM.StatusMessage = SuccessMessage;
            bulkPartCodeVM.RowNumber = rowNumber;
            responseVm.SuccessList.Add(bulkPartCodeVM);
            rowNumber++;
            return rowNumber;
        }

        /// <summary>
        /// Failed rows share the numbering sequence with successful ones, so numbers stay unique
        /// across both lists.
        /// </summary>
        private int FailedRecord(BulkDIBRResponseVM responseVm, int rowNumber, CreateDIBRVM createSparePartVM, string validationMessage)
        {
            BulkDIBRVM bulkSparePartVM = _mapper.Map<CreateDIBRVM, BulkDIBRVM>(createSparePartVM);
            bulkSparePartVM.StatusMessage = validationMessage;
            bulkSparePartVM.RowNumber = rowNumber;
            responseVm.FailedList.Add(bulkSparePartVM);
            rowNumber++;
            return rowNumber;
        }
    }
}
