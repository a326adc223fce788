using AutoMapper;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// API for DIBLauffMaster records. Every action needs a token checked by TokenVerify. Most
    /// actions wrap their result in a ResponseHelper whose Status field can differ from the real
    /// HTTP status.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DIBLauffMasterController : BaseController<IDIBLauffMasterService>
    {
        private IDIBLauffMasterService _dIBLauffMasterService;
        private ITokenService _tokenService;
        private IMapper _mapper;

        public DIBLauffMasterController(IDIBLauffMasterService dIBLauffMasterService, ITokenService tokenService, IMapper mapper)
        {
            _dIBLauffMasterService = dIBLauffMasterService;
            _tokenService = tokenService;
            _mapper = mapper;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            List<ViewDIBLauffMasterVM> DIBLauffMasterVMs = await _dIBLauffMasterService.GetAllData();
            if (DIBLauffMasterVMs == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                // NoContent() sends no body, so the message set above never reaches the client.
                return NoContent();
            }
            else
            {
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = DIBLauffMasterVMs;
                return Ok(responseHelper);
            }
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // Only editable requests pass the caller's id to the service. A null or false flag
            // reads without it.
            if (editable.HasValue && editable.Value)
            {
                int? userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _dIBLauffMasterService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _dIBLauffMasterService.GetDataById(id, null);
            }
            if (responseHelper.Data == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            else
            {
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Get Data Successfully";
                return Ok(responseHelper);
            }
        }



        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();

            // .Value throws InvalidOperationException when the token yields no user id.
            await _dIBLauffMasterService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewDIBLauffMasterVM> DIBLauffMasterParametersVMs = new PaginationResult<ViewDIBLauffMasterVM>();
            DIBLauffMasterParametersVMs = await _dIBLauffMasterService.GetAllDataByPagination(PageNumber, PageSize);
            if (DIBLauffMasterParametersVMs == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            else
            {

                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = DIBLauffMasterParametersVMs;
                return Ok(responseHelper);
            }
        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, ViewDIBLauffMasterByFilterVM dIBLauffMasterByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewDIBLauffMasterVM> DIBLauffMasterParametersVMs = new PaginationResult<ViewDIBLauffMasterVM>();

            DIBLauffMasterParametersVMs = await _dIBLauffMasterService.GetByFilterPagination(PageNumber, PageSize, dIBLauffMasterByFilterVM);
            if (DIBLauffMasterParametersVMs == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            else
            {

                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = DIBLauffMasterParametersVMs;
                return Ok(responseHelper);
            }
        }

        [HttpPost("GetPartList")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetPartList(DIBViewDetailsPartListVM dIBViewDetailsPartListVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<DIBLauffMasterVM> result = new List<DIBLauffMasterVM>();

            result = await _dIBLauffMasterService.GetPartList(dIBViewDetailsPartListVM);

            // Unlike the other reads, an empty part list returns HTTP 200 and carries NoContent
            // only in the body.
            if (result.Count == 0)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "No Content";
                responseHelper.Data = null;
                return Ok(responseHelper);
            }
            // A single row whose FrameSize is this marker means no combination was chosen. It is
            // answered the same way as an empty list.
            if (result.Count == 1 && result[0].FrameSize == "NO COMBINATION SELECTED")
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "No Combination Selected";
                responseHelper.Data = null;
                return Ok(responseHelper);
            }

            string frameSize;
            string ExcelSheetName;
            frameSize= await _dIBLauffMasterService.GetFramSize(dIBViewDetailsPartListVM);

            // The frame size names both the worksheet and the downloaded file, e.g. "Config-" +
            // "X" gives sheet "Config-X" and file "Config-X.xlsx".
            ExcelSheetName = "Config-"+frameSize; 

            
           //Create Excel file
             using (var workbook = new ClosedXML.Excel.XLWorkbook())
             {
                 var worksheet = workbook.Worksheets.Add(ExcelSheetName);
                 int r = 1;

                 worksheet.Cell(r, 1).Value = "Lauff_No";
                 worksheet.Cell(r, 2).Value = "Part_NO";
                 worksheet.Cell(r, 3).Value = "PartDescription";
                 worksheet.Cell(r, 4).Value = "Qty";
                 worksheet.Cell(r, 5).Value = "Unit of Measure";
                 worksheet.Cell(r, 6).Value = "Item Category";
                 worksheet.Cell(r, 7).Value = "Operation";
                 worksheet.Cell(r, 8).Value = "Sequenc";
                 worksheet.Cell(r, 9).Value = "Plant";
                 worksheet.Cell(r, 10).Value = "Storage Location";

                 foreach (DIBLauffMasterVM dIBLauffMasterVM in result)
                 {
                     r++;
                     worksheet.Cell(r, 1).Value = dIBLauffMasterVM.LauffNo;
                     worksheet.Cell(r, 2).Value = dIBLauffMasterVM.PartNO;
                     worksheet.Cell(r, 3).Value = dIBLauffMasterVM.PartDescription;
                     // Per-unit quantity times the requested quantity. For example, 2 per unit
                     // with a request Qty of 5 gives 10.
                     worksheet.Cell(r, 4).Value = dIBLauffMasterVM.Qty * dIBViewDetailsPartListVM.Qty;
                     worksheet.Cell(r, 5).Value = dIBLauffMasterVM.UnitOfMeasure;
                     worksheet.Cell(r, 6).Value = dIBLauffMasterVM.ItemCategory;
                     worksheet.Cell(r, 7).Value = dIBLauffMasterVM.Operation;
                     worksheet.Cell(r, 8).Value = dIBLauffMasterVM.Sequenc;
                     // Plant comes from the request, so every row shows the same plant.
                     worksheet.Cell(r, 9).Value = dIBViewDetailsPartListVM.Plant;
                     worksheet.Cell(r, 10).Value = dIBLauffMasterVM.StorageLocation;


                 }
                 using (MemoryStream memoryStream = new MemoryStream()) 
                 {
                     // The workbook is saved to memory and sent as a byte array, so no file is
                     // written to disk.
                     workbook.SaveAs(memoryStream);
                     var content = memoryStream.ToArray();

                     Response.Headers.Add("Content-Disposition", "attachment; filename=" + ExcelSheetName + ".xlsx");

                     return File(content,
                         "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                         ExcelSheetName + ".xlsx");
                 }
             }
            

        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBLauffMasterVM dIBLauffMasterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {
                await _dIBLauffMasterService.Create(dIBLauffMasterVM, GetUserIdFromAccessToken());
                await _dIBLauffMasterService.Save();
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = dIBLauffMasterVM;
                return Ok(responseHelper);
            }
            else
            {
                // The body reports FailedDependency while the HTTP status is 400.
                responseHelper.Status = (int)HttpStatusCode.FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBLauffMasterVM dIBLauffMasterVM)
        {
            var responseHelper = new ResponseHelper();

            // The lookup passes no user id, so it is made the same way as a read-only GetById.
            var ExistDatadIBLauffMaster = await _dIBLauffMasterService.GetDataById(dIBLauffMasterVM.Id, default);

            // Because && binds tighter than ||, IsForceEdit == true lets the edit through even
            // when no record was found or another user holds it. Otherwise the caller's id must
            // match EditingBy.
            if (ExistDatadIBLauffMaster != null && ExistDatadIBLauffMaster.EditingBy == GetUserIdFromAccessToken() || dIBLauffMasterVM.IsForceEdit == true)
            {
                await _dIBLauffMasterService.Modify(dIBLauffMasterVM, GetUserIdFromAccessToken());
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBLauffMasterVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200, so clients must check Message to tell it
                // from success.
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = dIBLauffMasterVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values share one path segment, separated by a comma, e.g.
        /// api/DIBLauffMaster/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _dIBLauffMasterService.ToogleStatus(id, isActive);
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }


        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            // Delete returns a nullable bool. Null means no such record, false means the record is
            // still active, and true means it was deleted.
            var record = await _dIBLauffMasterService.Delete(id);
            if (record == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (record == false)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            else
            {
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }


        [HttpPost("BulkAddDIBLauffMaster")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBLauffMaster(IFormFile file)
        {
            var responseHelper = new ResponseHelper();
            BulkDIBLauffMasterResponseVM responseVm = new BulkDIBLauffMasterResponseVM
            {
                SuccessList = new List<BulkDIBLauffMasterVM>(),
                FailedList = new List<BulkDIBLauffMasterVM>()
            };
            var userId = GetUserIdFromAccessToken();
            string xmlToJson = null;

            try
            {
                // The expected headers are the names of DIBLauffMasterExcelColumns, so renaming an
                // enum member changes the column header the upload must carry.
                string[] headers = Enum.GetNames(typeof(EnumList.DIBLauffMasterExcelColumns)).Select(x => x.ToString()).ToArray();
                xmlToJson = ReadExcelasJSON(file, headers);
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                responseHelper.Message = "Excel format is invalid with keys " + ex.Message;
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }

            catch (Exception)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            var result = JsonConvert.DeserializeObject<List<BulkDIBLauffMasterVM>>(xmlToJson);

            List<CreateDIBLauffMasterVM> DIBLauffMasterVMs = new List<CreateDIBLauffMasterVM>();
            try
            {
                // If the mapper rejects any row, the whole file is refused before the table is
                // touched.
                DIBLauffMasterVMs = _mapper.Map<List<BulkDIBLauffMasterVM>, List<CreateDIBLauffMasterVM>>(result);
            }
            catch (Exception)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            // RowNumber counts processed data rows from 1 and skips the header. For example, the
            // third data row reports RowNumber 3, whatever its sheet row was.
            int rowNumber = 1;

            var DIBLauffMasters = new DIBLauffMaster();
            // The table is emptied and saved before any row is added. The file is parsed and
            // mapped above this point, so an unreadable file leaves the existing data in place.
            // Once this runs, only rows that succeed below end up in the table.
            await _dIBLauffMasterService.TruncateEntity(DIBLauffMasters);
            await _dIBLauffMasterService.Save();
            
            foreach (var createDIBLauffMasterVM in DIBLauffMasterVMs)
            {
                try
                {
                    // The first row whose string properties are all null or empty ends the import.
                    // Rows after it are ignored, even if they hold data.
                    if (createDIBLauffMasterVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string)).Select(pi => (string)pi.GetValue(createDIBLauffMasterVM)).All(value => string.IsNullOrEmpty(value)))
                        break;

                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createDIBLauffMasterVM, "Failed request");
                        continue;

                    }

                    await _dIBLauffMasterService.Create(createDIBLauffMasterVM, GetUserIdFromAccessToken());
                    rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBLauffMasterVM, "Record successfully created");
                }
                catch (Exception ex)
                {
                    // A row that throws is recorded as failed with the exception message, and the
                    // loop goes on to the next row.
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBLauffMasterVM, ex.Message);
                }
            }

            // Created rows are saved together once the loop ends, not one by one.
            await _dIBLauffMasterService.Save();

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);

        }

        /// <summary>
        /// Records a created row and returns the next row number. It has the same contract as
        /// FailedRecord.
        /// </summary>
        private int SuccessedRecord(BulkDIBLauffMasterResponseVM responseVm, int rowNumber, CreateDIBLauffMasterVM createDIBLauffMasterVM, string SuccessMessage)
        {
            var successRecord = _mapper.Map<CreateDIBLauffMasterVM, BulkDIBLauffMasterVM>(createDIBLauffMasterVM);
            successRecord.StatusMessage = SuccessMessage;
            successRecord.RowNumber = rowNumber;
            responseVm.SuccessList.Add(successRecord);
            rowNumber++;
            return rowNumber;
        }

        /// <summary>
        /// Records a rejected row with its message and returns rowNumber + 1, so callers must
        /// assign the result back.
        /// </summary>
        private int FailedRecord(BulkDIBLauffMasterResponseVM responseVm, int rowNumber, CreateDIBLauffMasterVM createDIBLauffMasterVM, string validationMessage)
        {
            var failedRecord = _mapper.Map<CreateDIBLauffMasterVM, BulkDIBLauffMasterVM>(createDIBLauffMasterVM);
            failedRecord.StatusMessage = validationMessage;
            failedRecord.RowNumber = rowNumber;
            responseVm.FailedList.Add(failedRecord);
            rowNumber++;
            return rowNumber;
        }


    }
}
