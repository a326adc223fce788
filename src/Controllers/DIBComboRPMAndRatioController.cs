using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class DIBComboRPMAndRatioController : BaseController<IDIBComboRPMAndRatioService>
    {
        private readonly IDIBComboRPMAndRatioService _dIBComboRPMAndRatioService;
        private readonly global::Contracts.Common.ITokenService _tokenService;
        private readonly IMapper _mapper;
        public DIBComboRPMAndRatioController(IDIBComboRPMAndRatioService dIBComboRPMAndRatioService, global::Contracts.Common.ITokenService tokenService, IMapper mapper)
        {
            _dIBComboRPMAndRatioService = dIBComboRPMAndRatioService;
            _tokenService = tokenService;
            _mapper = mapper;
        }
        #region CRUD
        /// <summary>
        /// getting alll records
        /// </summary>
        /// <returns></returns>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            List<DIBComboRPMAndRatioVM>? dIBComboRPMAndRatioList = await _dIBComboRPMAndRatioService.GetAllData();
            if (dIBComboRPMAndRatioList == null)
            {
                // NoContent() sends an empty 204 response, so the Status and Message set here
                // never reach the client.
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBComboRPMAndRatioList;
            return Ok(responseHelper);
        }
        /// <summary>
        /// getting DIBComboRPMAndRatio by Id depending upon editable
        /// if editable True the record is fetched for the current user as editor
        /// if editable is not passed it defaults to false and the record is fetched without an editor
        /// </summary>
        /// <returns></returns>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only editable=true passes the caller's id. Per the summary above, that fetches the
            // record with the caller as editor, which is what Edit later compares against
            // EditingBy.
            if (editable.HasValue && editable.Value)
                responseHelper.Data = await _dIBComboRPMAndRatioService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _dIBComboRPMAndRatioService.GetDataById(id);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }
        /// <summary>
        /// updating editing to false after viewing
        /// </summary>
        /// <returns></returns>
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Value throws if the token yields no user id.
            await _dIBComboRPMAndRatioService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        /// <summary>
        /// GetAllByPagination
        /// </summary>
        /// <returns></returns>
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<DIBComboRPMAndRatioVM>? dIBComboRPMAndRatioList = new PaginationResult<DIBComboRPMAndRatioVM>();
            dIBComboRPMAndRatioList = await _dIBComboRPMAndRatioService.GetAllDataByPagination(PageNumber, PageSize);
            if (dIBComboRPMAndRatioList == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBComboRPMAndRatioList;
            return Ok(responseHelper);
        }
        /// <summary>
        /// GetByFilterPagination
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, DIBComboRPMAndRatioByFilterVM dIBComboRPMAndRatioByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<DIBComboRPMAndRatioVM>? dIBComboRPMAndRatioList = new PaginationResult<DIBComboRPMAndRatioVM>();


            dIBComboRPMAndRatioList = await _dIBComboRPMAndRatioService.GetByFilterPagination(PageNumber, PageSize, dIBComboRPMAndRatioByFilterVM);
            if (dIBComboRPMAndRatioList == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dIBComboRPMAndRatioList;
            return Ok(responseHelper);
        }

        /// <summary>
        /// add DIBComboRPMAndRatio
        /// </summary>
        /// <param name="dIBComboRPMAndRatioVM"></param>
        /// <returns></returns>
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBComboRPMAndRatioVM dIBComboRPMAndRatioVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            #region Validation

            if (!ModelState.IsValid)
            {
                // The body reports 424 while the response itself is a 400.
                responseHelper.Status = (int)HttpStatusCode.FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            #endregion

            await _dIBComboRPMAndRatioService.Create(dIBComboRPMAndRatioVM, GetUserIdFromAccessToken());
            await _dIBComboRPMAndRatioService.Save();
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = dIBComboRPMAndRatioVM;
            return Ok(responseHelper);
        }
        /// <summary>
        /// edit DIBComboRPMAndRatio
        /// </summary>
        /// <param name="dIBComboRPMAndRatioVM"></param>
        /// <returns></returns>
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBComboRPMAndRatioVM dIBComboRPMAndRatioVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            #region Validation

            DIBComboRPMAndRatioByIdVM dIBComboRPMAndRatioEdit = await _dIBComboRPMAndRatioService.GetDataById(dIBComboRPMAndRatioVM.Id);
            // The change goes through when the stored record's EditingBy is the caller, or when
            // IsForceEdit is true. IsForceEdit bypasses the lock even if no record was found for
            // the Id.
            if ((dIBComboRPMAndRatioEdit != null && dIBComboRPMAndRatioEdit.EditingBy == GetUserIdFromAccessToken()) || dIBComboRPMAndRatioVM.IsForceEdit == true)
            {
                await _dIBComboRPMAndRatioService.Modify(dIBComboRPMAndRatioVM, GetUserIdFromAccessToken());
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBComboRPMAndRatioVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200. Callers must read Message to tell it
                // apart from a successful edit.
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = dIBComboRPMAndRatioVM;
                return Ok(responseHelper);
            }
            #endregion

        }
        /// <summary>
        /// Activates or De activates record
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _dIBComboRPMAndRatioService.ToogleStatus(id, isActive);
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
        /// <summary>
        /// delete DIBComboRPMAndRatio
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)

        {
            ResponseHelper responseHelper = new ResponseHelper();
            #region Validation

            // The result has three states: null means nothing to delete (204), false means the
            // record is still active (400), and true means it was deleted (200).
            bool? isDeleted = await _dIBComboRPMAndRatioService.Delete(id);
            if (isDeleted == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (!isDeleted.Value)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            #endregion
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }

        #endregion

        /// <summary>
        /// Upload and add DIBComboRPMAndRatio  using BulkExcel
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>

        [HttpPost("BulkAddDIBComboRPMAndRatio")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBComboRPMAndRatio(IFormFile file)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            BulkDIBComboRPMAndRatioResponseVM responseVm = new BulkDIBComboRPMAndRatioResponseVM();
            responseVm.SuccessList = new List<BulkDIBComboRPMAndRatioVM>();
            responseVm.FailedList = new List<BulkDIBComboRPMAndRatioVM>();
            int? userId = GetUserIdFromAccessToken();

            #region

            List<BulkDIBComboRPMAndRatioVM>? BulkDIBComboRPMAndRatioVMList = null;
            string json = null;
            try
            {
                // The enum member names are passed as the expected column keys. Renaming or
                // reordering a member changes what the sheet must contain.
                json = ReadExcelasJSON(file, Enum.GetNames(typeof(EnumList.DIBComboRPMAndRatioExcelColumns)).Select(x => x.ToString()).ToArray());
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                // The exception text is appended so the caller sees which keys did not match.
                responseHelper.Message = "Excel format is invalid with keys " + ex.Message;
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            catch (Exception exp)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }

            BulkDIBComboRPMAndRatioVMList = JsonConvert.DeserializeObject<List<BulkDIBComboRPMAndRatioVM>>(json);

            List<CreateDIBComboRPMAndRatioVM>? createDIBComboRPMAndRatioVMs = new List<CreateDIBComboRPMAndRatioVM>();
            try
            {
                // Any row that cannot be mapped rejects the whole file before anything is
                // truncated.
                createDIBComboRPMAndRatioVMs = _mapper.Map<List<BulkDIBComboRPMAndRatioVM>?, List<CreateDIBComboRPMAndRatioVM>>(BulkDIBComboRPMAndRatioVMList);
            }
            catch (Exception ex)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }

            // Starts at 1 and is advanced by both SuccessedRecord and FailedRecord, so each listed
            // row keeps its position among the processed data rows.
            int rowNumber = 1;
            var DIBComboRPMAndRatio = new DIBComboRPMAndRatio();
            // The truncate and its Save run before any row is checked, so they take effect even
            // when every row below fails. Errors in reading or mapping the file return earlier and
            // leave stored records untouched.
            await _dIBComboRPMAndRatioService.TruncateEntity(DIBComboRPMAndRatio);
            await _dIBComboRPMAndRatioService.Save();

            foreach (CreateDIBComboRPMAndRatioVM createDIBComboRPMAndRatioVM in createDIBComboRPMAndRatioVMs)
            {
                try
                {


                    // A row whose string properties are all null or empty ends the loop. Later
                    // rows are neither created nor listed as succeeded or failed. Non-string
                    // properties are not looked at.
                    if (createDIBComboRPMAndRatioVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string)).Select(pi => (string?)pi.GetValue(createDIBComboRPMAndRatioVM)).All(value => string.IsNullOrEmpty(value)))
                    {
                        break;
                    }
                    string validationMessage = string.Empty;

                    // Combo is null inside this branch, so the appended text is only " Combo :".
                    if (createDIBComboRPMAndRatioVM.Combo == null)
                    {
                        validationMessage += " Combo :" + createDIBComboRPMAndRatioVM.Combo;
                    }

                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBComboRPMAndRatioVM, "Data not found" + validationMessage);
                        continue;
                    }
                    // ModelState holds the binding result of the uploaded file, not of this row,
                    // so this check gives the same answer for every row.
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBComboRPMAndRatioVM, "Failed request");
                        continue;
                    }
                    #endregion

                    // Rows are only passed to Create here. The single Save after the loop is the
                    // only commit that follows them, so a row counted as created depends on that
                    // later Save.
                    await _dIBComboRPMAndRatioService.Create(createDIBComboRPMAndRatioVM, GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBComboRPMAndRatioVM, "Record successfully created");


                }
                catch (Exception ex)
                {
                    // A failing row is recorded with the exception text and the loop goes on with
                    // the next row.
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBComboRPMAndRatioVM, ex.Message);
                }
            }

            await _dIBComboRPMAndRatioService.Save();

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);

        }

        /// <summary>
        /// For success data upload successfully
        /// </summary>
        /// <param name="responseVm"></param>
        /// <param name="rowNumber"></param>
        /// <param name="createDIBComboRPMAndRatioVM"></param>
        /// <param name="SuccessMessage"></param>
        private int SuccessedRecord(BulkDIBComboRPMAndRatioResponseVM responseVm, int rowNumber, CreateDIBComboRPMAndRatioVM createDIBComboRPMAndRatioVM, string SuccessMessage)
        {
            // The created row is mapped back to the bulk shape so the response can carry the row's
            // values with its status text and row number.
            var BulkdIBComboRPMAndRatioVM = _mapper.Map<CreateDIBComboRPMAndRatioVM, BulkDIBComboRPMAndRatioVM>(createDIBComboRPMAndRatioVM);
            BulkdIBComboRPMAndRatioVM.StatusMessage = SuccessMessage;
            BulkdIBComboRPMAndRatioVM.RowNumber = rowNumber;
            responseVm.SuccessList.Add(BulkdIBComboRPMAndRatioVM);
            // Returns the next row number. The caller must store it, or the following rows reuse
            // this number.
            rowNumber++;
            return rowNumber;
        }

        /// <summary>
        /// For fail or error data and validation fail list record
        /// </summary>
        /// <param name="responseVm"></param>
        /// <param name="rowNumber"></param>
        /// <param name="createDIBComboRPMAndRatioVM"></param>
        /// <param name="validationMessage"></param>
        private int FailedRecord(BulkDIBComboRPMAndRatioResponseVM responseVm, int rowNumber, CreateDIBComboRPMAndRatioVM createDIBComboRPMAndRatioVM, string validationMessage)
        {
            var BulkdIBComboRPMAndRatioVM = _mapper.Map<CreateDIBComboRPMAndRatioVM, BulkDIBComboRPMAndRatioVM>(createDIBComboRPMAndRatioVM);
            BulkdIBComboRPMAndRatioVM.StatusMessage = validationMessage;
            BulkdIBComboRPMAndRatioVM.RowNumber = rowNumber;
            responseVm.FailedList.Add(BulkdIBComboRPMAndRatioVM);
            // Failed rows also advance the count, so numbering stays aligned with row order
            // whatever the outcome.
            rowNumber++;
            return rowNumber;
        }
    }
}
