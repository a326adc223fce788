using AutoMapper;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using log4net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every endpoint here is behind the TokenVerify filter. The caller's id is read from the
    /// access token wherever editing ownership or creation needs it.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DIBMotorDataController : BaseController<IDIBMotorDataService>
    {
        private IDIBMotorDataService _dIBMotorDataService;
        private readonly ITokenService _tokenService;
        private readonly IMapper _mapper;

        public DIBMotorDataController(IDIBMotorDataService dIBMotorDataService, ITokenService tokenService, IMapper mapper)
        {
            _dIBMotorDataService = dIBMotorDataService;
            _tokenService = tokenService;
            _mapper = mapper;
        }

        #region Select Methods
        
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = await _dIBMotorDataService.GetAllData();
            if (results == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends no body, so the status and message set on the helper above are
                // never returned. The same applies to the other 204 branches.
                return NoContent();
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = results;
                return Ok(responseHelper);
            }
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // A null editable counts as false. Only an explicit true passes the caller's id to the
            // service.
            if (editable.HasValue == true && editable == true)
                responseHelper.Data = await _dIBMotorDataService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _dIBMotorDataService.GetDataById(id, null);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Get Data Successfully";
                return Ok(responseHelper);
            }
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Nullable.Value throws when there is no user id, so this endpoint requires one in the
            // token.
            await _dIBMotorDataService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        
        [HttpGet("GetMainGroup3/{MainGroup1Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetMainGroup3(int MainGroup1Id, string MainGroup2)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = await _dIBMotorDataService.GetMainGroup3(MainGroup1Id, MainGroup2);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = results;
            return Ok(responseHelper);
        }

        [HttpGet("GetTBCableEntry")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetTBCableEntry()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = await _dIBMotorDataService.GetTBCableEntry();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = results;
            return Ok(responseHelper);
        }

        [HttpGet("GetBrakeVoltage")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetBrakeVoltage()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = await _dIBMotorDataService.GetBrakeVoltage();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = results;
            return Ok(responseHelper);
        }

        [HttpGet("GetBrakeVoltageByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetBrakeVoltageByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = await _dIBMotorDataService.GetBrakeVoltageByMainGroup3Id(MainGroup3Id);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = results;
            return Ok(responseHelper);
        }

        [HttpGet("GetBrakeRectifier/{MainGroup3Id}/{BrakeVoltageId}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetBrakeRectifier(int MainGroup3Id, int BrakeVoltageId)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = await _dIBMotorDataService.GetBrakeRectifier(MainGroup3Id, BrakeVoltageId);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = results;
            return Ok(responseHelper);
        }

        [HttpGet("GetBrakeTorque/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetBrakeTorque(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = await _dIBMotorDataService.GetBrakeTorque(MainGroup3Id);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = results;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = new PaginationResult<DIBMotorDataVM>();
            results = await _dIBMotorDataService.GetAllDataByPagination(PageNumber, PageSize);
            if (results == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = results;
                return Ok(responseHelper);
            }
        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, ViewDIBMotorDataByFilterVM dIBMotorDataByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = new PaginationResult<DIBMotorDataVM>();
            results = await _dIBMotorDataService.GetByFilterPagination(PageNumber, PageSize, dIBMotorDataByFilterVM);
            if (results == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = results;
                return Ok(responseHelper);
            }
        }

        #endregion

        #region Action Methods

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBMotorDataVM dIBMotorDataVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424, but the HTTP status sent is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            await _dIBMotorDataService.Create(dIBMotorDataVM, GetUserIdFromAccessToken());
            await _dIBMotorDataService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            // The response echoes the submitted model, not the stored entity.
            responseHelper.Data = dIBMotorDataVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBMotorDataVM dIBMotorDataVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _dIBMotorDataService.GetDataById(dIBMotorDataVM.Id, null);
            // The update goes ahead if the caller is the one recorded in EditingBy, or if
            // IsForceEdit is set. IsForceEdit applies even when no record was found for the id.
            if ((result != null && result.EditingBy == GetUserIdFromAccessToken()) || dIBMotorDataVM.IsForceEdit == true)
            {
                await _dIBMotorDataService.Modify(dIBMotorDataVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBMotorDataVM;

                return Ok(responseHelper);
            }
            // A refused edit still answers HTTP 200, so clients have to check Message to tell it
            // from a success.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = dIBMotorDataVM;
            return Ok(responseHelper);
        }

        /// <summary>
        /// With the default controller route, a request looks like PUT api/DIBMotorData/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _dIBMotorDataService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _dIBMotorDataService.Delete(id);
            // Delete returns a three-state result: null gives 204, false gives 400 for an active
            // record, and true gives 200.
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

        [HttpPost("BulkAddDIBMotorData")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBMotorData(IFormFile file)
        {
            var responseHelper = new ResponseHelper();

            var responseVm = new BulkDIBMotorDataResponseVM();
            responseVm.SuccessList = new List<BulkDIBMotorDataVM>();
            responseVm.FailedList = new List<BulkDIBMotorDataVM>();
            int? editingBy = GetUserIdFromAccessToken();
            string json = null;
            try
            {
                // The expected column names are the names of the DIBMotorDataExcelColumns enum, in
                // declaration order.
                var columns = Enum.GetNames(typeof(EnumList.DIBMotorDataExcelColumns)).Select(x => x.ToString()).ToArray();

                json = ReadExcelasJSON(file, columns);
            }
            catch (InvalidExpressionException ex)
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

            var list = JsonConvert.DeserializeObject<List<BulkDIBMotorDataVM>>(json);

            var dIBMotorDataVMs = new List<CreateDIBMotorDataVM>();
            try
            {
                dIBMotorDataVMs = _mapper.Map<List<BulkDIBMotorDataVM>, List<CreateDIBMotorDataVM>>(list);
            }
            catch (Exception)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            // Success and failure share one counter, so each reported row gets the next number.
            // For example, if the first two rows succeed and the third fails, the failed entry has
            // RowNumber 3.
            int rowNumber = 1;

            var dIBMotorData = new DIBMotorData();
            // The table is emptied and saved before any row is inserted, so a file that gets this
            // far replaces all existing data even if every row then fails. Parsing and mapping
            // come first so that an unreadable file returns before anything is deleted.
            await _dIBMotorDataService.TruncateEntity(dIBMotorData);
            await _dIBMotorDataService.Save();

            foreach (var createDIBMotorDataVM in dIBMotorDataVMs)
            {
                try
                {
                    // This only looks at string properties, so non-string values do not stop a row
                    // from counting as blank.
                    bool IsParameterEmpty = createDIBMotorDataVM.GetType().GetProperties()
                                           .Where(pi => pi.PropertyType == typeof(string))
                                           .Select(pi => (string)pi.GetValue(createDIBMotorDataVM)).All(value => string.IsNullOrEmpty(value));

                    // The first row whose string properties are all null or empty ends the import.
                    // Later rows are neither inserted nor listed in the response.
                    if (IsParameterEmpty)
                    {
                        break;
                    }

                    string x = string.Empty;
                    if (!string.IsNullOrEmpty(x))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBMotorDataVM, "Data not found" + x);
                        continue;
                    }

                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBMotorDataVM, "Failed request");
                        continue;
                    }

                    await _dIBMotorDataService.Create(createDIBMotorDataVM, GetUserIdFromAccessToken());

                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBMotorDataVM, "Record successfully created");

                }
                catch (Exception e)
                {
                    // An exception on one row is recorded against that row, and the loop moves on
                    // to the next row.
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBMotorDataVM, e.Message);
                }
            }
            // One save after the loop stores every row that was created. Failed rows are only
            // reported in FailedList.
            await _dIBMotorDataService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the created row back to the bulk shape, tags it with the message and its row
        /// number, adds it to SuccessList, and returns the next row number.
        /// </summary>
        private int SuccessedRecord(BulkDIBMotorDataResponseVM responseVm, int rowNumber, CreateDIBMotorDataVM createDIBMotorDataVM, string SuccessMessage)
        {
            var viewModel = _mapper.Map<CreateDIBMotorDataVM, BulkDIBMotorDataVM>(createDIBMotorDataVM);
            viewModel.StatusMessage = SuccessMessage;
            viewModel.RowNumber = rowNumber;
            responseVm.SuccessList.Add(viewModel);
            rowNumber += 1;
            return rowNumber;
        }

        /// <summary>
        /// Same as SuccessedRecord, except the entry goes to FailedList with the failure reason.
        /// </summary>
        private int FailedRecord(BulkDIBMotorDataResponseVM responseVm, int rowNumber, CreateDIBMotorDataVM createDIBMotorDataVM, string validationMessage)
        {
            var viewModel = _mapper.Map<CreateDIBMotorDataVM, BulkDIBMotorDataVM>(createDIBMotorDataVM);
            viewModel.StatusMessage = validationMessage;
            viewModel.RowNumber = rowNumber;
            responseVm.FailedList.Add(viewModel);
            rowNumber += 1;
            return rowNumber;
        }

        #endregion
    }
}
