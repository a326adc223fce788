/*
 * Exposes HTTP endpoints for a master list of spare parts: listing (all, paged, filtered), reading
 * by id, create, edit, status toggle, delete and bulk import from an Excel file. Every action sits
 * behind the TokenVerify service filter and wraps its result in a ResponseHelper with Status,
 * Message and Data, though NoContent paths send no body. Before Create or Modify, PartNumber and
 * PartNumber1 are each checked for uniqueness by trimmed, lower-cased comparison against records
 * that are not soft-deleted. Editing is gated on the stored record's EditingBy matching the
 * caller, unless IsForceEdit is set. Bulk import turns sheet rows into JSON, maps them to create
 * models and then creates, updates or rejects each row, collecting outcomes in success and failure
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using AutoMapper;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Microsoft.AspNetCore.StaticFiles;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;
using Entities.ViewModel;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")] 
    public class MasterSparePartListController : BaseController<IMasterSparePartListService>
    {
        private IMasterSparePartListService _masterSparePartListService;
        ITokenService _tokenService;
        private IMapper _mapper;

        public MasterSparePartListController(IMasterSparePartListService MasterSparePartListService, ITokenService tokenService, IMapper mapper)
        {
            _masterSparePartListService = MasterSparePartListService;
            _tokenService = tokenService;
            _mapper = mapper;
        }
        /// <summary>
        /// Returns whatever GetAllData yields with status 200; there is no not-found branch, so an
        /// empty result is still a 200.
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var objData = await _masterSparePartListService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = objData;
            return Ok(responseHelper);
        }
        /// <summary>
        /// Page number and size go to the service unchecked, so zero or negative values are
        /// handled, or not, by the service.
        /// </summary>
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var obj = await _masterSparePartListService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = obj;
            return Ok(responseHelper);
        }

        /// <summary>
        /// When editable is null or false the service gets a null user id; only editable=true
        /// passes the caller's id from the access token.
        /// </summary>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // For a bool? this is the same as editable == true; null falls to the else branch.
            if (editable != null && editable == true)
            {
                int? userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterSparePartListService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterSparePartListService.GetDataById(id, null);
                
            }
                
            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends an empty 204, so the Status and Message set just above never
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
            var responseHelper = new ResponseHelper();

                // The cast needs a user id from the token; a null id throws
                // InvalidOperationException before the service is called. On success Data echoes
                // the id.
                await _masterSparePartListService.CancelEditingById(id, (int)GetUserIdFromAccessToken());
                responseHelper.Status = 200;

                responseHelper.Message = "Success";
                responseHelper.Data = id;
                return Ok(responseHelper);
            
        }

        /// <summary>
        /// Add SparePart
        /// </summary>
        /// <param name="createMasterSparePartListVM"></param>
        /// <returns></returns>
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterSparePartListVM createMasterSparePartListVM)
        {

            CreateMasterSparePartListVM createSparePartVM = createMasterSparePartListVM;
            ResponseHelper responseHelper = new ResponseHelper();
            // The body says 424 while the HTTP status is 400 from BadRequest.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            else if (await _masterSparePartListService.Exists(x =>x.PartNumber.Trim().ToLower() == createSparePartVM.PartNumber.Trim().ToLower()&& !x.IsDelete))
            {
                // Matching ignores case and outer spaces and skips soft-deleted rows, so " AB-1 "
                // collides with an existing "ab-1".
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createSparePartVM;
                return Conflict(responseHelper);
            }

            else if (await _masterSparePartListService.Exists(x => x.PartNumber1.Trim().ToLower() == createSparePartVM.PartNumber1.Trim().ToLower() && !x.IsDelete))
            {
                // Runs only if PartNumber was free, so a clash on both fields is reported once,
                // for PartNumber.
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createSparePartVM;
                return Conflict(responseHelper);
            }

            // Create is followed by Save here, whereas Edit calls Modify without a Save in this
            // class. Data echoes the submitted model, not the stored entity.
            await _masterSparePartListService.Create(createSparePartVM, GetUserIdFromAccessToken());

            await _masterSparePartListService.Save();

            responseHelper.Status = 200;

            responseHelper.Message = "Record successfully created";
            

            responseHelper.Data = createSparePartVM;
            return Ok(responseHelper);
        }
        /// <summary>
        /// Edit Method
        /// </summary>
        /// <param name="editMasterSparePartListVM"></param>
        /// <returns></returns>
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterSparePartListVM editMasterSparePartListVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Excluding the record's own Id lets an edit keep its current part numbers without
            // tripping the duplicate check.
            if (await _masterSparePartListService.Exists(x => x.PartNumber.Trim().ToLower() == editMasterSparePartListVM.PartNumber.Trim().ToLower() && x.Id != editMasterSparePartListVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterSparePartListVM;
                return Conflict(responseHelper);
            }
            else if(await _masterSparePartListService.Exists(x => x.PartNumber1.Trim().ToLower() == editMasterSparePartListVM.PartNumber1.Trim().ToLower() && x.Id != editMasterSparePartListVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterSparePartListVM;
                return Conflict(responseHelper);
            }
            var dbSpare = await _masterSparePartListService.GetDataById(editMasterSparePartListVM.Id, null);
            // && binds tighter than ||, so this reads (dbSpare != null && EditingBy == caller) ||
            // IsForceEdit; with IsForceEdit true, Modify runs even when no record was found.
            // Example: EditingBy 7 and caller 7 edits; caller 9 without force gets the refusal.
            if (dbSpare != null &&  dbSpare.EditingBy == GetUserIdFromAccessToken() || editMasterSparePartListVM.IsForceEdit == true)
            {
                await _masterSparePartListService.Modify(editMasterSparePartListVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;

                responseHelper.Message = "Record successfully edited";

                responseHelper.Data = editMasterSparePartListVM;
                return Ok(responseHelper);
            }
            else
            {
                
                    // A refused edit still returns HTTP 200, so clients must read Message to tell
                    // it from a successful edit.
                    responseHelper.Status = 200;

                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";

                    responseHelper.Data = editMasterSparePartListVM;
                    return Ok(responseHelper);
            }
           


        }


        /// <summary>
        /// Both values come from the path, e.g. PUT api/MasterSparePartList/5,true; the reply is
        /// 200 whatever the service did.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterSparePartListService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Delete yields a tri-state result: null gives an empty 204, false a 400 saying active
            // records cannot be deleted, true a 200.
            var isDeleted = await _masterSparePartListService.Delete(id);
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

        /// <summary>
        /// Add Bulk SparePart from Excel
        /// </summary>
        /// <param name="file">excel file</param>
        /// <returns></returns>
        [HttpPost("BulkAddSparePart")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddSparePart(IFormFile file)
        {
            var responseHelper = new ResponseHelper();
            // Both lists start empty so that early error replies still carry a well-formed Data
            // object.
            var responseVm = new BulkMasterSparePartResponseVM();
            responseVm.SuccessList = new List<BulkMasterSparePartVM>();
            responseVm.FailedList = new List<BulkMasterSparePartVM>();

            int? userId = GetUserIdFromAccessToken();
            string json = null;
            try
            {
                // The expected column names are the names of the SparePartExcelColumns enum. An
                // InvalidExpressionException's message is reported as the offending keys; any
                // other read error becomes "Invalid File", both as 400.
                var excelColumns = Enum.GetNames(typeof(SparePartExcelColumns))
                    .Select(x => x.ToString()).ToArray();
                json = ReadExcelasJSON(file, excelColumns);
            }
            catch (InvalidExpressionException ex)
            {
                responseHelper.Status = 400;
                responseHelper.Message = $"Excel format is invalid with keys {ex.Message}";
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
            // Rows are deserialized into bulk models, then mapped to create models; a mapping
            // failure rejects the whole file with 400.
            var createSparePartVMList = JsonConvert.DeserializeObject<List<BulkMasterSparePartVM>>(json);
            var updateSparePartVMList = new List<CreateMasterSparePartListVM>();
            try
            {
                updateSparePartVMList = _mapper.Map<List<BulkMasterSparePartVM>, List<CreateMasterSparePartListVM>>(createSparePartVMList);
            }
            catch (Exception)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }


            
            // rowNumber starts at 1 and every FailedRecord or SuccessedRecord call returns it plus
            // one, so it numbers processed rows in order. The set holds PartNumber keys already
            // seen in this file.
            var rowNumber = 1;
            var existingPartNumbersInExcel = new HashSet<string>();

            foreach (var createSparePartVM in updateSparePartVMList)
            {
                try
                {
                    // A row whose string properties are all null or empty stops the loop with
                    // break, so every row after the first blank one is ignored, and that row gets
                    // no row number.
                    if (createSparePartVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string))
                           .Select(pi => (string)pi.GetValue(createSparePartVM)).All(value => string.IsNullOrEmpty(value)))
                    {
                        break;
                    }
                    var errorString = string.Empty;
                    // Missing either part number fails the row with "Data not found" plus a label
                    // for each missing field.
                    if (string.IsNullOrEmpty(createSparePartVM.PartNumber))
                    {
                        errorString += " PartNumber :" + createSparePartVM.PartNumber;
                    }
                    if (string.IsNullOrEmpty(createSparePartVM.PartNumber1))
                    {
                        errorString += " PartNumber :" + createSparePartVM.PartNumber1;
                    }
                    if (!string.IsNullOrEmpty(errorString))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createSparePartVM, "Data not found" + errorString);
                        continue;
                    }
                    else if (!ModelState.IsValid)
                    {
                        // ModelState reflects binding of this request, not of the row, so this
                        // outcome is the same for every row.
                        rowNumber = FailedRecord(responseVm, rowNumber, createSparePartVM, "Failed request");
                        continue;
                    }
                    else
                    {
                        // The in-file key is recorded before any database check, so a later row
                        // with the same trimmed, lower-cased PartNumber fails even if the first
                        // occurrence failed. Example: "X1" then " x1 " leaves the second as
                        // "Duplicate record in Excel".
                        var partNumberKey = createSparePartVM.PartNumber?.Trim().ToLower();
                        if (existingPartNumbersInExcel.Contains(partNumberKey))
                        {
                            rowNumber = FailedRecord(responseVm, rowNumber, createSparePartVM, "Duplicate record in Excel");
                            continue;
                        }

                        existingPartNumbersInExcel.Add(partNumberKey);

                        // An existing PartNumber turns the row into an update, forced active and
                        // with IsForceEdit set, so no EditingBy check applies.
                        if (await _masterSparePartListService.Exists(x =>
                    x.PartNumber.Trim().ToLower() == createSparePartVM.PartNumber.Trim().ToLower() && !x.IsDelete))
                        {

                            var editMasterSparePartListVM = _mapper.Map<CreateMasterSparePartListVM, EditMasterSparePartListVM>(createSparePartVM);

                            // The target must match both part numbers; .Result waits synchronously
                            // on the lookup, and any exception from it is caught below and
                            // recorded as this row's failure message.
                            var SparePartId = (_masterSparePartListService.
                                FindByCondition(x => x.PartNumber.Trim().ToLower() == createSparePartVM.PartNumber.Trim().ToLower() &&
                                x.PartNumber1.Trim().ToLower() == createSparePartVM.PartNumber1.Trim().ToLower() && !x.IsDelete)).Result.Id;
                            editMasterSparePartListVM.IsActive = true;
                            editMasterSparePartListVM.IsForceEdit = true;
                            editMasterSparePartListVM.Id = SparePartId;

                            // Rejects the update when a different live record already holds the
                            // same pair.
                            if (await _masterSparePartListService.Exists(x => x.PartNumber.Trim().ToLower() == createSparePartVM.PartNumber.Trim().ToLower() &&
                                x.PartNumber1.Trim().ToLower() == createSparePartVM.PartNumber1.Trim().ToLower() && x.Id != SparePartId && !x.IsDelete))
                            {
                                rowNumber = FailedRecord(responseVm, rowNumber, createSparePartVM, "Data already exist");
                                continue;
                            }
                            // Save is called per row rather than once after the loop.
                            await _masterSparePartListService.Modify(editMasterSparePartListVM, GetUserIdFromAccessToken());
                            await _masterSparePartListService.Save();

                            rowNumber = SuccessedRecord(responseVm, rowNumber, createSparePartVM, "Record successfully edited");

                        }


                        else if (await _masterSparePartListService.Exists(x => x.PartNumber1.Trim().ToLower() == createSparePartVM.PartNumber1.Trim().ToLower() && !x.IsDelete))
                        {
                            // A new PartNumber whose PartNumber1 is already used by a live record
                            // cannot be created.
                            rowNumber = FailedRecord(responseVm, rowNumber, createSparePartVM, "Data already exist");
                            continue;
                        }
                        else
                        {
                            // Neither part number exists among live records, so the row is
                            // inserted and saved straight away.
                            await _masterSparePartListService.Create(createSparePartVM, GetUserIdFromAccessToken());
                            await _masterSparePartListService.Save();
                            rowNumber = SuccessedRecord(responseVm, rowNumber, createSparePartVM, "Record successfully created");
                        }
                    }
                }

                catch (Exception ex)
                {
                    // The exception message becomes the row's status and the loop moves on to the
                    // next row.
                    rowNumber = FailedRecord(responseVm, rowNumber, createSparePartVM, ex.Message);
                }
            }

            // Once the file has been parsed the reply is always 200; per-row outcomes are only in
            // SuccessList and FailedList.
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);

        }

        /// <summary>
        /// Maps the create model back to the bulk shape, stamps message and row number, appends it
        /// to SuccessList and returns the next row number, which the caller must assign back.
        /// </summary>
        private int SuccessedRecord(BulkMasterSparePartResponseVM responseVm, int rowNumber, CreateMasterSparePartListVM createSparePartVM, string SuccessMessage)
        {
            var recordObj = _mapper.Map<CreateMasterSparePartListVM, BulkMasterSparePartVM>(createSparePartVM);
            recordObj.StatusMessage = SuccessMessage;
            recordObj.RowNumber = rowNumber;
            responseVm.SuccessList.Add(recordObj);
            rowNumber++;
            return rowNumber;
        }

        /// <summary>
        /// Mirrors SuccessedRecord but appends to FailedList; both helpers share one counter
        /// through their return values.
        /// </summary>
        private int FailedRecord(BulkMasterSparePartResponseVM responseVm, int rowNumber, CreateMasterSparePartListVM createSparePartVM, string validationMessage)
        {
            var recordObj = _mapper.Map<CreateMasterSparePartListVM, BulkMasterSparePartVM>(createSparePartVM);
            recordObj.StatusMessage = validationMessage;
            recordObj.RowNumber = rowNumber;
            responseVm.FailedList.Add(recordObj);
            rowNumber++;
            return rowNumber;
        }

        /// <summary>
        /// Under ApiController binding the page values come from the query string and the filter
        /// model from the request body.
        /// </summary>
        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int pageNumber,int pageSize, ViewSparePartByFilterVM filterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var obj = await _masterSparePartListService.GetByFilterPagination(pageNumber,pageSize,filterVM);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = obj;
            return Ok(responseHelper);
        }
    }
}
