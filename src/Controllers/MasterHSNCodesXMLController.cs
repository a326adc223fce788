using AutoMapper;
using Contracts.Common;
using Contract.Common;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Entities.ViewModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;
using System.Reflection;
using System;
using System.Linq;
using PeldaTec.Entities.Models;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;
using PeldaTec.Contracts;
using System.IO;
using Newtonsoft.Json;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MasterHSNCodesXMLController : BaseController<IMasterHSNCodesXMLService>
    {
        private IMasterHSNCodesXMLService _masterHSNCodesXMLService;
        private ITokenService _tokenService;
        private IMapper _mapper;
        private readonly AppSettings _appSettings;
        private ResponseHelper responseHelper = new();
        public MasterHSNCodesXMLController(IMasterHSNCodesXMLService masterHSNCodesXMLService, IMapper mapper, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterHSNCodesXMLService = masterHSNCodesXMLService;
            _tokenService = tokenService;
            _mapper = mapper;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var MasterHSNCodesXMLs = await _masterHSNCodesXMLService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = MasterHSNCodesXMLs;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only an explicit true takes this path; null and false read the record without the
            // user id.
            if (editable != null && editable == true)
            {
                //If found then update its modified time and return the details
                int? currentUserId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterHSNCodesXMLService.GetDataById(id, currentUserId);
            }
            else
            {
                responseHelper.Data = await _masterHSNCodesXMLService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // A 204 response carries no body, so the helper filled above does not reach the
                // client.
                return this.NoContent();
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
            // Value throws InvalidOperationException when the token yields no user id.
            await _masterHSNCodesXMLService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var getMasterHSNCodesXMLWithCount = new PaginationResult<ViewMasterHSNCodesXMLVM>();
            // The role text is compared with the exact string equality of C#; any other role sees
            // only data filtered by its own user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                getMasterHSNCodesXMLWithCount = await _masterHSNCodesXMLService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());

            }
            else
            {
                getMasterHSNCodesXMLWithCount = await _masterHSNCodesXMLService.GetAllDataByPagination(PageNumber, PageSize);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = getMasterHSNCodesXMLWithCount;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterHSNCodesXMLVM HSNCodesXMLVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status sent is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            await _masterHSNCodesXMLService.Create(HSNCodesXMLVM, GetUserIdFromAccessToken());
            await _masterHSNCodesXMLService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = HSNCodesXMLVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterHSNCodesXMLVM hSNCodesXMLVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            //Check record already exist or not
            var alreadyExist = await _masterHSNCodesXMLService.Exists(x => x.IndianCode == hSNCodesXMLVM.IndianCode && x.Id != hSNCodesXMLVM.Id && !x.IsDelete);
            if (alreadyExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = hSNCodesXMLVM;
                return Conflict(responseHelper);
            }



            var rec = await _masterHSNCodesXMLService.GetDataById(hSNCodesXMLVM.Id);
            // The edit goes through only when the stored record is marked as edited by the caller,
            // or when IsForceEdit is set, which bypasses that check.
            if ((rec != null && rec.EditingBy == GetUserIdFromAccessToken()) || hSNCodesXMLVM.IsForceEdit == true)
            {
                await _masterHSNCodesXMLService.Modify(hSNCodesXMLVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = hSNCodesXMLVM;
            }
            else //if data is in edit state
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = hSNCodesXMLVM;
            }


            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values come from one path segment, for example PUT api/MasterHSNCodesXML/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterHSNCodesXMLService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
       
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The result has three states: null means 204, false means an active record that is
            // refused with 400, and true means deleted.
            var res = await _masterHSNCodesXMLService.Delete(id);
            if (res == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return this.NoContent();
            }
            else if (res == false)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }

       [HttpGet("GetHSNDetailByTypeAndCode/{type}/{hsnCode}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetHSNDetailByTypeAndCode(string type, string hsnCode)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var getMasterHSNCodesXMLWithCount = new List<ViewMasterHSNCodesXMLVM>();
            getMasterHSNCodesXMLWithCount = await _masterHSNCodesXMLService.GetHSNDetailByTypeAndCode(type, hsnCode);
            // An empty list is not null, so a lookup with no matches answers 200 with empty data.
            if (getMasterHSNCodesXMLWithCount == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = getMasterHSNCodesXMLWithCount;
                return this.NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = getMasterHSNCodesXMLWithCount;
            return Ok(responseHelper);
        }

        #region Bulk APIs

        [HttpPost("BulkHSNCodesXML")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkHSNCodesXML(IFormFile file)
        {
            var responseHelper = new ResponseHelper();
            var responseVm = new BulkHSNCodesXMLResponseVM();
            responseVm.SuccessList = new List<BulkHSNCodesXMLVM>();
            responseVm.FailedList = new List<BulkHSNCodesXMLVM>();
            int? createdBy = GetUserIdFromAccessToken();
            string json = null;
            //get data from excel file
            try
            {
                // The expected column keys are the enum member names, in declaration order.
                string[] jsonKeys = Enum.GetNames(typeof(MasterHSNCodesXMLExcelColumns)).Select(x => x.ToString()).ToArray();
                json = ReadExcelasJSON(file, jsonKeys);
            }
            catch (InvalidExpressionException x)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Excel format is invalid with keys " + x.Message;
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

            //parse data from json
            var bulkHSNCodesXMLVM = JsonConvert.DeserializeObject<List<BulkHSNCodesXMLVM>>(json);
            var HSNCodesXMLVMs = new List<CreateMasterHSNCodesXMLVM>();
            try
            {
                HSNCodesXMLVMs = _mapper.Map<List<BulkHSNCodesXMLVM>, List<CreateMasterHSNCodesXMLVM>>(bulkHSNCodesXMLVM);
            }
            catch (Exception)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            // rowNumber advances once per processed row, success or failure, so three rows give
            // RowNumber 1, 2 and 3 across both lists.
            int rowNumber = 1;
            var HSNCodesXMLVMForEntity = new MasterHSNCodesXML();
            // TruncateEntity runs and is saved before any row is read, so whatever it clears stays
            // cleared even if every row below then fails.
            await _masterHSNCodesXMLService.TruncateEntity(HSNCodesXMLVMForEntity);
            await _masterHSNCodesXMLService.Save();

            foreach (var createHSNCodesXMLVM in HSNCodesXMLVMs)
            {
                try
                {
                    //stop at the first row whose cells are all empty
                    if (createHSNCodesXMLVM.GetType().GetProperties()
                    .Where(pi => pi.PropertyType == typeof(string))
                    .Select(pi => (string)pi.GetValue(createHSNCodesXMLVM))
                    .All(value => String.IsNullOrEmpty(value)))
                        break;

                    string stateName = string.Empty;
                
                    if (!string.IsNullOrEmpty(stateName))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createHSNCodesXMLVM, "Data not found" + stateName);
                        continue;
                    }

                    //check model level validations
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createHSNCodesXMLVM, "Failed request");
                        continue;
                    }

                    //proceed record
                    await _masterHSNCodesXMLService.Create(createHSNCodesXMLVM, GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createHSNCodesXMLVM, "Record successfully created");
                }
                catch (Exception ex)
                {
                    // A throwing row is listed as failed with the exception text, and the loop
                    // goes on with the next row.
                    rowNumber = FailedRecord(responseVm, rowNumber, createHSNCodesXMLVM, ex.Message);
                }
            }
            // Rows created in the loop are committed together by this one Save after the loop.
            await _masterHSNCodesXMLService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Maps the row back to its bulk shape, stamps message and row number, and returns the next
        /// row number; the caller must keep the return value.
        /// </summary>
        private int SuccessedRecord(BulkHSNCodesXMLResponseVM responseVm, int rowNumber, CreateMasterHSNCodesXMLVM createHSNCodesXMLVM, string SuccessMessage)
        {
            var bulkVM = _mapper.Map<CreateMasterHSNCodesXMLVM, BulkHSNCodesXMLVM>(createHSNCodesXMLVM);
            bulkVM.StatusMessage = SuccessMessage;
            bulkVM.RowNumber = rowNumber;
            responseVm.SuccessList.Add(bulkVM);
            rowNumber++;
            return rowNumber;
        }

        /// <summary>
        /// Same as SuccessedRecord, but the row goes to FailedList.
        /// </summary>
        private int FailedRecord(BulkHSNCodesXMLResponseVM responseVm, int rowNumber, CreateMasterHSNCodesXMLVM createHSNCodesXMLVM, string validationMessage)
        {
            var bulkVM = _mapper.Map<CreateMasterHSNCodesXMLVM, BulkHSNCodesXMLVM>(createHSNCodesXMLVM);
            bulkVM.StatusMessage = validationMessage;
            bulkVM.RowNumber = rowNumber;
            responseVm.FailedList.Add(bulkVM);
            rowNumber++;
            return rowNumber;
        }
        #endregion
    }

}
