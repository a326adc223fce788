using PeldaTec.Contracts;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Contracts.Common;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Endpoints are served under api/DIBPartMaster, and every action requires the TokenVerify
    /// filter.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DIBPartMasterController : BaseController<IDIBPartMasterService>
    {
        IDIBPartMasterService _dIBPartMasterService;
        private ITokenService _tokenService;
        IMapper _mapper;

        public DIBPartMasterController(IDIBPartMasterService dIBPartMasterService, ITokenService tokenService, IMapper mapper)
        {
            _dIBPartMasterService = dIBPartMasterService;
            _tokenService = tokenService;
            _mapper = mapper;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new();
            List<ViewDIBPartMasterVM> result = await _dIBPartMasterService.GetAllData();
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only an editable request passes the caller's user id to the service. A null or false
            // value reads the record without it.
            if (editable.HasValue && editable.Value)
            {
                int? userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _dIBPartMasterService.GetDataById(id, userId);
            }
            else
            {

                responseHelper.Data = await _dIBPartMasterService.GetDataById(id);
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
            ResponseHelper responseHelper = new ResponseHelper();
            // The cast throws InvalidOperationException when no user id can be read from the
            // token.
            await _dIBPartMasterService.CancelEditingById(id, (int)this.GetUserIdFromAccessToken());
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new();
            global::Entities.ViewModel.PaginationResult<ViewDIBPartMasterVM> result = new();
            result = await _dIBPartMasterService.GetAllDataByPagination(PageNumber, PageSize);

            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, ViewDIBPartMasterByFilterVM dIBPartMasterByFilterVM)
        {
            Helpers.ResponseHelper responseHelper = new();
            global::Entities.ViewModel.PaginationResult<ViewDIBPartMasterVM> result = new();
            result = await _dIBPartMasterService.GetByFilterPagination(PageNumber, PageSize, dIBPartMasterByFilterVM);

            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBPartMasterVM dIBPartMasterVM)
        {
            ResponseHelper responseHelper = new();
            if (!ModelState.IsValid)
            {

                // The HTTP response is 400, while the body reports 424.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // Create only stages the record. Nothing is written until Save runs.
            await _dIBPartMasterService.Create(dIBPartMasterVM, this.GetUserIdFromAccessToken());
            await _dIBPartMasterService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = dIBPartMasterVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBPartMasterVM dIBPartMasterVM)
        {
            ResponseHelper responseHelper = new();
            var data = await _dIBPartMasterService.GetDataById(dIBPartMasterVM.Id);
            // An edit goes through when the caller is the user recorded in EditingBy. It also goes
            // through whenever IsForceEdit is true, even if no record was found.
            if ((data != null && data.EditingBy == this.GetUserIdFromAccessToken()) || (dIBPartMasterVM.IsForceEdit == true))
            {
                await _dIBPartMasterService.Modify(dIBPartMasterVM, this.GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBPartMasterVM;
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = dIBPartMasterVM;
            }
            return Ok(responseHelper);

        }

        /// <summary>
        /// Both values share one path segment, for example PUT api/DIBPartMaster/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new();
            await _dIBPartMasterService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new();
            bool? result = await _dIBPartMasterService.Delete(id);
            // The service returns null when there is nothing to delete, false when the record is
            // still active, and true once it is deleted.
            if (result == null)
            {

                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (result == false)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
        [HttpPost("BulkAddDIBPartMaster")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBPartMaster(IFormFile file)
        {
            ResponseHelper responseHelper = new();
            BulkDIBPartMasterResponseVM responseVm = new BulkDIBPartMasterResponseVM();
            responseVm.SuccessList = new List<BulkDIBPartMasterVM>();
            responseVm.FailedList = new List<BulkDIBPartMasterVM>();
            int? userId = this.GetUserIdFromAccessToken();
            //Read data from excel in JSON.
            string jsonString = null;
            try
            {
                // The expected column headers are the names of the DIBPartMasterExcelColumns enum,
                // so renaming or reordering enum members changes what the file must contain.
                string[] columns = Enum.GetNames(typeof(EnumList.DIBPartMasterExcelColumns)).Select(x => x.ToString()).ToArray();
                jsonString = ReadExcelasJSON(file, columns);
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

            //data binding start.
            List<BulkDIBPartMasterVM> DIBPartMasterVMs = JsonConvert.DeserializeObject<List<BulkDIBPartMasterVM>>(jsonString);
            List<CreateDIBPartMasterVM> createDIBPartMasterVM = new List<CreateDIBPartMasterVM>();
            // Reading or mapping the file fails here, before the truncate. A rejected file
            // therefore leaves the existing table untouched.
            try
            {
                createDIBPartMasterVM = _mapper.Map<List<CreateDIBPartMasterVM>>(DIBPartMasterVMs);// Excel of DIBPartMasterVm.
            }
            catch (Exception)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
              //data binding end.
            int rowNumber = 1;
            var DIBPartMaster = new DIBPartMaster();
            // The table is emptied and that truncation is saved before any row is created, so an
            // import replaces all existing records. New rows are committed only by the final Save
            // below.
            await _dIBPartMasterService.TruncateEntity(DIBPartMaster);
            await _dIBPartMasterService.Save();
            foreach (CreateDIBPartMasterVM createDIBPartMasterVM1 in createDIBPartMasterVM)
            {
                try
                {
                    // The first row whose string properties are all null or empty ends the import.
                    // Rows after it are neither created nor listed in either result list.
                    if (createDIBPartMasterVM1.GetType().GetProperties()
                        .Where(pi => pi.PropertyType == typeof(string))
                        .Select(pi => (string)pi.GetValue(createDIBPartMasterVM1))
                        .All(string.IsNullOrEmpty))
                        break;
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBPartMasterVM1, "Failed request");
                        continue;
                    }
                    await _dIBPartMasterService.Create(createDIBPartMasterVM1, this.GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBPartMasterVM1, "Record successfully created");
                }
                catch (Exception ex)
                {
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBPartMasterVM1, ex.Message);
                }
            }
            await _dIBPartMasterService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
        }
        /// <summary>
        /// This maps the row back to the bulk model, tags it with its message and row number, and
        /// returns the next row number.
        /// </summary>
        private int SuccessedRecord(BulkDIBPartMasterResponseVM responseVm, int rowNumber, CreateDIBPartMasterVM createDIBPartMasterVM, string SuccessMessage)
        {
            var success = _mapper.Map<BulkDIBPartMasterVM>(createDIBPartMasterVM);
            success.StatusMessage = SuccessMessage;
            success.RowNumber = rowNumber;
            responseVm.SuccessList.Add(success);
            rowNumber += 1;
            return rowNumber;

        }

        /// <summary>
        /// This does the same as SuccessedRecord but adds the row to FailedList, so numbering
        /// continues across both lists.
        /// </summary>
        private int FailedRecord(BulkDIBPartMasterResponseVM responseVm, int rowNumber, CreateDIBPartMasterVM createDIBPartMasterVM, string validationMessage)
        {
            var failed = _mapper.Map<BulkDIBPartMasterVM>(createDIBPartMasterVM);
            failed.StatusMessage = validationMessage;
            failed.RowNumber = rowNumber;
            responseVm.FailedList.Add(failed);
            rowNumber += 1;
            return rowNumber;
        }
    }
}
