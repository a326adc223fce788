using AutoMapper;
using Contracts.Common;
using PeldaTec.Contracts;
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
using System.Threading.Tasks;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every endpoint here runs the TokenVerify filter, and the controller reads the caller's user
    /// id from the access token.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DIBGBRRAndStageController : BaseController<IDIBGBRRAndStageService>
    {
        private IDIBGBRRAndStageService _dIBGBRRAndStageService;
        private ITokenService _tokenService;
        private IMapper _mapper;

        public DIBGBRRAndStageController(IDIBGBRRAndStageService dIBGBRRAndStageService, ITokenService tokenService,
            IMapper mapper)
        {
            _dIBGBRRAndStageService = dIBGBRRAndStageService;
            _tokenService = tokenService;
            _mapper = mapper;
        }

        #region APIs
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var responseData = await _dIBGBRRAndStageService.GetAllData();
            // Only a null result yields 204. An empty collection is returned as 200.
            if (responseData == null)
            {
                // These helper values are not sent, because NoContent() carries no body.
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = responseData;

            return Ok(responseHelper);
        }

        [HttpGet]
        [Route("{id}")]

        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            
            // The caller's id is passed to the lookup only when editable is true.
            if(editable.HasValue && editable.Value)
                responseHelper.Data = await _dIBGBRRAndStageService.GetDataById(id,GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _dIBGBRRAndStageService.GetDataById(id);
            
            ///if item not found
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
            
            // .Value throws if the token yields no user id.
            await _dIBGBRRAndStageService.CancelEditingById(id,GetUserIdFromAccessToken().Value);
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

            PaginationResult<DIBGBRRAndStageVM> responseData = new PaginationResult<DIBGBRRAndStageVM>();

            responseData = await _dIBGBRRAndStageService.GetAllDataByPagination(PageNumber, PageSize);
            if (responseData == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = responseData;

            return Ok(responseHelper);
        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, DIBGBRRAndStageByFilterVM dIBGBRRAndStageByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            PaginationResult<DIBGBRRAndStageVM> responseData = new PaginationResult<DIBGBRRAndStageVM>();

            responseData = await _dIBGBRRAndStageService.GetByFilterPagination(PageNumber, PageSize, dIBGBRRAndStageByFilterVM);
            if (responseData == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = responseData;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBGBRRAndStageVM dIBGBRRAndStageVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body carries 424 while the HTTP status is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            await _dIBGBRRAndStageService.Create(dIBGBRRAndStageVM,GetUserIdFromAccessToken());
            await _dIBGBRRAndStageService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            // The response echoes the submitted model, not the stored entity.
            responseHelper.Data = dIBGBRRAndStageVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBGBRRAndStageVM dIBGBRRAndStageVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            
            var dbInstance = await _dIBGBRRAndStageService.GetDataById(dIBGBRRAndStageVM.Id);
            
            // && binds tighter than ||, so IsForceEdit=true bypasses the editing lock even when no
            // record was found.
            if(dbInstance!=null && (dbInstance.EditingBy == GetUserIdFromAccessToken()) ||
               dIBGBRRAndStageVM.IsForceEdit.HasValue && dIBGBRRAndStageVM.IsForceEdit.GetValueOrDefault())
            {
                await _dIBGBRRAndStageService.Modify(dIBGBRRAndStageVM,GetUserIdFromAccessToken());
                

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBGBRRAndStageVM;
            }
            else
            {
                // A refused edit still returns HTTP 200. Clients must tell it apart by the
                // message.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = dIBGBRRAndStageVM;
            }
            
            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values travel in one path segment, e.g. PUT api/DIBGBRRAndStage/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _dIBGBRRAndStageService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete]
        [Route("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The result is tri-state: null means not found (204), false means the record is
            // active and is kept (400), and true means it was deleted (200).
            bool? result = await _dIBGBRRAndStageService.Delete(id);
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

        [HttpPost("BulkEditPercentage")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkEditPercentage(BulkDIBGBRRAndStagePercentageVM bulkDIBGBRRAndStagePercentageVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _dIBGBRRAndStageService.BulkModifyPercentage(bulkDIBGBRRAndStagePercentageVM,GetUserIdFromAccessToken());
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully edited";
            responseHelper.Data = bulkDIBGBRRAndStagePercentageVM;

            return Ok(responseHelper);
        }

        [HttpPost("BulkAddDIBGBRRAndStage")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBGBRRAndStage(IFormFile file)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            

            BulkDIBGBRRAndStageResponseVM responseVm = new BulkDIBGBRRAndStageResponseVM();
            responseVm.SuccessList = new List<BulkDIBGBRRAndStageVM>();
            responseVm.FailedList = new List<BulkDIBGBRRAndStageVM>();

            int? userid = GetUserIdFromAccessToken();
            
            string jsonString = null;
            
            try
            {
                // The names of the DIBGBRRAndStageExcelColumns members are the keys the sheet is
                // read against. Renaming a member changes which column headers are accepted.
                string[] keyNames =
                    Enum.GetNames(typeof(DIBGBRRAndStageExcelColumns)).Select(x => x.ToString()).ToArray();
               jsonString = ReadExcelasJSON(file, keyNames);
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                responseHelper.Status = 400;
                // The message of the exception is appended, so the client sees which keys did not
                // match.
                responseHelper.Message = "Excel format is invalid with keys " + ex.Message;
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            catch (Exception ex)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }



            List<BulkDIBGBRRAndStageVM> _bulkDIBGBRRAndStageVMs = JsonConvert.DeserializeObject<List<BulkDIBGBRRAndStageVM>>(jsonString);
            
            List<CreateDIBGBRRAndStageVM> dIBGBRRAndStageVMs = new List<CreateDIBGBRRAndStageVM>(); 
            try
            {
                // A mapping failure on any row rejects the whole file before anything is
                // truncated.
                dIBGBRRAndStageVMs = _mapper.Map<List<BulkDIBGBRRAndStageVM>, List<CreateDIBGBRRAndStageVM>>(_bulkDIBGBRRAndStageVMs);
            }
            catch(Exception ex)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
           
            // The row number rises once per processed row, whether it succeeded or failed.
            // Example: if row 1 succeeds and row 2 fails, they are reported as 1 and 2.
            int rowNumber = 1;
            DIBGBRRAndStage dIBGBRRAndStageModel = new DIBGBRRAndStage();
            // The existing table contents are removed and committed before any row of the upload
            // is created. A file that passes parsing and mapping therefore replaces all data, even
            // if every row then fails.
            await _dIBGBRRAndStageService.TruncateEntity(dIBGBRRAndStageModel);
            await _dIBGBRRAndStageService.Save();
            foreach (CreateDIBGBRRAndStageVM createDIBGBRRAndStageVM in dIBGBRRAndStageVMs)
            {
               
                try
                {
                    var keys = from p in createDIBGBRRAndStageVM.GetType().GetProperties()
                            where p.PropertyType == typeof(string)
                            select (string)p.GetValue(createDIBGBRRAndStageVM);
                   // A row whose string properties are all null or empty is treated as the end of
                   // the data. It stops the loop, so later rows are neither created nor listed in
                   // either result list.
                   if (keys.All(value => string.IsNullOrEmpty(value)))
                    {
                        break;
                    }
                
                    var errorMessage = string.Empty;
                    if (createDIBGBRRAndStageVM.GBCombination == null)
                    {
                        // The value appended is always null here, so the reported message reads
                        // "Data not found GBCombination :".
                        errorMessage = errorMessage + " GBCombination :" + createDIBGBRRAndStageVM.GBCombination;
                    }
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBGBRRAndStageVM, "Data not found"+ errorMessage);
                        continue;
                    }
                    // ModelState describes the bound request, not the current row, so this check
                    // gives the same result for every row.
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBGBRRAndStageVM, "Failed request");
                        continue;
                    }
                    await _dIBGBRRAndStageService.Create(createDIBGBRRAndStageVM, GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBGBRRAndStageVM, "Record successfully created");
                }
                catch (Exception ex)
                {
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBGBRRAndStageVM, ex.Message);
                }
            }
            // The rows created in the loop are committed by this single Save. Failed rows were
            // never passed to Create.
            await _dIBGBRRAndStageService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;

            return Ok(responseHelper);
        }

       

        /// <summary>
        /// Maps the row back to its bulk form, stamps the message and row number, and adds it to
        /// the success list. It returns the next row number.
        /// </summary>
        private int SuccessedRecord(BulkDIBGBRRAndStageResponseVM responseVm, int rowNumber, CreateDIBGBRRAndStageVM createDIBGBRRAndStageVM, string SuccessMessage)
        {
            BulkDIBGBRRAndStageVM bulkDIBGBRRAndStageVM = _mapper.Map<CreateDIBGBRRAndStageVM, BulkDIBGBRRAndStageVM>(createDIBGBRRAndStageVM);
            bulkDIBGBRRAndStageVM.StatusMessage = SuccessMessage;
            bulkDIBGBRRAndStageVM.RowNumber = rowNumber;
            responseVm.SuccessList.Add(bulkDIBGBRRAndStageVM);
            rowNumber = rowNumber + 1;

            return rowNumber;
        }
        /// <summary>
        /// The same as SuccessedRecord, but the row goes to the failed list with the validation
        /// message.
        /// </summary>
        private int FailedRecord(BulkDIBGBRRAndStageResponseVM responseVm, int rowNumber, CreateDIBGBRRAndStageVM createDIBGBRRAndStageVM, string validationMessage)
        {
            BulkDIBGBRRAndStageVM bulkDIBGBRRAndStageVM = _mapper.Map<CreateDIBGBRRAndStageVM, BulkDIBGBRRAndStageVM>(createDIBGBRRAndStageVM);
            bulkDIBGBRRAndStageVM.StatusMessage = validationMessage;
            bulkDIBGBRRAndStageVM.RowNumber = rowNumber;
            responseVm.FailedList.Add(bulkDIBGBRRAndStageVM);
            rowNumber = rowNumber + 1;

            return rowNumber;
        }
        #endregion
    }
}
