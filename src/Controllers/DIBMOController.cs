using AutoMapper;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Routes resolve under api/DIBMO. Every action runs the TokenVerify filter, which must be
    /// registered in dependency injection because ServiceFilter resolves it from there.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DIBMOController : BaseController<IDIBMOService>
    {
        private IDIBMOService _dIBMOService; private ITokenService _tokenService; private IMapper _mapper;
        public DIBMOController(IDIBMOService dIBMOService, ITokenService tokenService, IMapper mapper)
        {
            _dIBMOService = dIBMOService;
            _tokenService = tokenService;
            _mapper = mapper;
        }


        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetAllData();
            return Ok(responseHelper);
        }

        [HttpGet("GetBreakSize/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetBreakSize(int MainGroup3Id) 
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetBreakSize(MainGroup3Id);
            return Ok(responseHelper);
        }

        [HttpGet("GetHRHFPriceByMainGroup3IdAndBreakSizeId/{MainGroup3Id}/{BreakSizeId}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetHRHFPriceByMainGroup3IdAndBreakSizeId(int MainGroup3Id, int BreakSizeId) 
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetHRHFPriceByMainGroup3IdAndBreakSizeId(MainGroup3Id , BreakSizeId);
            return Ok(responseHelper);
        }

        [HttpGet("GetHRPosition")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetHRPosition()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetHRPosition();
            return Ok(responseHelper);
        }

        [HttpGet("GetTFPriceByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetTFPriceByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetTFPriceByMainGroup3Id(MainGroup3Id);
            return Ok(responseHelper);
        }


        [HttpGet("GetVfanPriceByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetVfanPriceByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetVfanPriceByMainGroup3Id(MainGroup3Id);
            return Ok(responseHelper);
        }
       
        [HttpGet("GetRSPriceByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetRSPriceByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetRSPriceByMainGroup3Id(MainGroup3Id);
            return Ok(responseHelper);
        }
       
        [HttpGet("GetSpecialLubricantPriceByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetSpecialLubricantPriceByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetSpecialLubricantPriceByMainGroup3Id(MainGroup3Id);
            return Ok(responseHelper);
        }
       
        [HttpGet("GetIPPriceByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetIPPriceByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetIPPriceByMainGroup3Id(MainGroup3Id);
            return Ok(responseHelper);
        }

        [HttpGet("GetTwoWPriceByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetTwoWPriceByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetTwoWPriceByMainGroup3Id(MainGroup3Id);
            return Ok(responseHelper);
        }
      
        [HttpGet("GetCPriceByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetCPriceByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _dIBMOService.GetCPriceByMainGroup3Id(MainGroup3Id);
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The caller's user id is passed only when editable is exactly true. Null or false
            // both take the read-only overload.
            if (editable == true)
            {
                responseHelper.Data = await _dIBMOService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _dIBMOService.GetDataById(id);
            }
            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends an empty 204 response, so the Status and Message set above never
                // reach the client.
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
            // .Value throws InvalidOperationException when the token yields no user id, so this
            // endpoint needs a resolvable user.
            await _dIBMOService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        /// <summary>
        /// PageNumber and PageSize come from the query string and are passed to the service
        /// unchecked.
        /// </summary>
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = new PaginationResult<ViewDIBMOVM>();
            data = await _dIBMOService.GetAllDataByPagination(PageNumber, PageSize);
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
        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, ViewDIBMOByFilterVM dIBMOByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = new PaginationResult<ViewDIBMOVM>();
            data = await _dIBMOService.GetByFilterPagination(PageNumber, PageSize, dIBMOByFilterVM);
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
        public async Task<IActionResult> Add(CreateDIBMOVM dIBMOVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424, but the HTTP status actually sent is 400 from BadRequest.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            await _dIBMOService.Create(dIBMOVM, GetUserIdFromAccessToken());
            await _dIBMOService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            // The response echoes the submitted view model, not the stored entity. Values assigned
            // by the store are not included.
            responseHelper.Data = dIBMOVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBMOVM dIBMOVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var data = await _dIBMOService.GetDataById(dIBMOVM.Id);
            // && binds tighter than ||. An edit goes through when the caller holds the edit lock,
            // or whenever IsForceEdit is true, even if no record was found.
            if (data != null && data.EditingBy == GetUserIdFromAccessToken() || dIBMOVM.IsForceEdit == true)
            {

                await _dIBMOService.Modify(dIBMOVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBMOVM;
                return Ok(responseHelper);
            }
            else
            {
                // A lock conflict is still answered with HTTP 200, so clients must read Message to
                // tell it apart from a successful edit.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = dIBMOVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values sit in one path segment separated by a comma, for example PUT
        /// api/DIBMO/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _dIBMOService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _dIBMOService.Delete(id);
            // Delete yields a three-way result. Null means no record, which becomes 204. False
            // means the record is active and was not deleted, which becomes 400. True means it was
            // deleted, which becomes 200.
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

        [HttpPost("BulkAddDIBMO")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBMO(IFormFile file)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            BulkDIBMOResponseVM responseVm = new BulkDIBMOResponseVM();
            responseVm.SuccessList = new List<BulkDIBMOVM>();
            responseVm.FailedList = new List<BulkDIBMOVM>();
            var requestedBy = GetUserIdFromAccessToken();
            string? jsonString = null;
            // read Excel file and convert to json
            try
            {
                // The expected column headers are the names of the DIBMOExcelColumns enum members.
                // Renaming or adding a member changes which Excel headers are accepted.
                string[] values = (Enum.GetNames(typeof(EnumList.DIBMOExcelColumns)).Select(x => x.ToString()).ToArray());
                jsonString = ReadExcelasJSON(file, values);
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

            // dtoList is for view of excel
            var dtoList = JsonConvert.DeserializeObject<List<BulkDIBMOVM>>(jsonString);
            List<CreateDIBMOVM> dIBMOVMs = new List<CreateDIBMOVM>();
            try
            {
                // A mapping failure on any row rejects the whole file before anything is truncated
                // or created.
                dIBMOVMs = _mapper.Map<List<CreateDIBMOVM>>(dtoList);
            }
            catch (Exception)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            // Both SuccessedRecord and FailedRecord increment this counter, so it numbers rows in
            // file order whatever the outcome. With three rows where the second fails, SuccessList
            // holds rows 1 and 3 and FailedList holds row 2.
            var rowNumber = 1;
            DIBMO oDIBMO = new DIBMO();
            // The table is truncated and that truncation is saved before any row is created. From
            // here on, existing records are gone even if every row later fails. File-level errors
            // above all return before this point, so they leave the table untouched.
            await _dIBMOService.TruncateEntity(oDIBMO);
            await _dIBMOService.Save();

            foreach (var createDIBMOVM in dIBMOVMs)
            {
                try
                {
                    // A row whose string properties are all null or empty ends the import with
                    // break. Any rows after the first blank one are never read, created or
                    // reported.
                    if (createDIBMOVM.GetType().GetProperties()
                          .Where(pi => pi.PropertyType == typeof(string))
                          .Select(pi => (string)pi.GetValue(createDIBMOVM))
                          .All(value => string.IsNullOrEmpty(value)))
                    {
                        break;
                    }
                    string validationMessage = string.Empty;
                   
                    var MotorId = createDIBMOVM.MotorId;
                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBMOVM, "Data not found" + validationMessage);
                        continue;
                    }
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBMOVM, "Failed request");
                        continue;
                    }
                    await _dIBMOService.Create(createDIBMOVM, GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBMOVM, "Record successfully created");
                }
                catch (Exception ex)
                {
                    // A failure on one row is only reported, and the loop goes on. Rows created
                    // before it stay pending and are written by the single Save after the loop.
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBMOVM, ex.Message);
                }
            }
            // Created rows are persisted together here, not one by one inside the loop.
            await _dIBMOService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
        }
        private int SuccessedRecord(BulkDIBMOResponseVM responseVm, int rowNumber, CreateDIBMOVM createDIBMOVM, string SuccessMessage)
        {
            // Each outcome is mapped back to the Excel row shape, so the report lists rows in the
            // same columns as the upload.
            var item = _mapper.Map<BulkDIBMOVM>(createDIBMOVM);
            item.StatusMessage = SuccessMessage;
            item.RowNumber = rowNumber;
            responseVm.SuccessList.Add(item);
            ++rowNumber;
            return rowNumber;
        }
        private int FailedRecord(BulkDIBMOResponseVM responseVm, int rowNumber, CreateDIBMOVM createDIBMOVM, string validationMessage)
        {
            var item = _mapper.Map<BulkDIBMOVM>(createDIBMOVM);
            item.StatusMessage = validationMessage;
            item.RowNumber = rowNumber;
            responseVm.FailedList.Add(item);
            ++rowNumber;
            return rowNumber;
        }
    }
}
