using AutoMapper;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using LoggerService;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;



namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD, edit-lock and bulk Excel import endpoints for DIBMotorPrice. Every action needs the
    /// TokenVerify filter.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class DIBMotorPriceController : BaseController<IDIBMotorPriceService>
    {
        private IDIBMotorPriceService _dIBMotorPriceService;
        private ITokenService _tokenService;
        IMapper _mapper;
        public DIBMotorPriceController(IDIBMotorPriceService DIBMotorPriceService, ITokenService tokenService, IMapper mapper)
        {
            _dIBMotorPriceService = DIBMotorPriceService;
            _tokenService = tokenService;
            _mapper = mapper;

        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper(); ;

            List<DIBMotorPriceVM> DIBMotorPrices = await _dIBMotorPriceService.GetAllData();

            if (DIBMotorPrices == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends no body, so the Status and Message set above never reach the
                // client.
                return NoContent();
            }


            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = DIBMotorPrices;
            return Ok(responseHelper);

        }


        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper(); ;

            // Only an editable read passes the caller's id to the service. Edit later compares the
            // record's EditingBy with that same id.
            if (editable == true)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _dIBMotorPriceService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _dIBMotorPriceService.GetDataById(id);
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

            // Reading .Value throws InvalidOperationException when the token gives no user id.
            await _dIBMotorPriceService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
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
            PaginationResult<DIBMotorPriceVM> DIBMotorPrices = new PaginationResult<DIBMotorPriceVM>();


            DIBMotorPrices = await _dIBMotorPriceService.GetAllDataByPagination(PageNumber, PageSize);


            if (DIBMotorPrices == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }


            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
           
            responseHelper.Data = DIBMotorPrices;
           
            return Ok(responseHelper);

        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, DIBMotorPriceByFilterVM dIBMotorPriceByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<DIBMotorPriceVM> DIBMotorPrices = new PaginationResult<DIBMotorPriceVM>();


            DIBMotorPrices = await _dIBMotorPriceService.GetByFilterPagination(PageNumber, PageSize, dIBMotorPriceByFilterVM);


            if (DIBMotorPrices == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }


            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";

            responseHelper.Data = DIBMotorPrices;

            return Ok(responseHelper);

        }

        [HttpGet("GetBrakeMotorWithoutBrakeByMainGroup3Id/{MainGroup3Id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetBrakeMotorWithoutBrakeByMainGroup3Id(int MainGroup3Id)
        {
            ResponseHelper responseHelper = new ResponseHelper(); ;

            // No null check is made, so an empty or null result still answers 200.
            List<BrakeMotorWithoutBrakePriceVM> motorWithoutBrakePriceVMs = await _dIBMotorPriceService.GetBrakeMotorWithoutBrakeByMainGroup3Id(MainGroup3Id);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = motorWithoutBrakePriceVMs;
            return Ok(responseHelper);

        }



        
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateDIBMotorPriceVM dIBMotorPriceVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

               var user = GetUserIdFromAccessToken();
            await _dIBMotorPriceService.Create(dIBMotorPriceVM, user);
             await _dIBMotorPriceService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = dIBMotorPriceVM;
            return Ok(responseHelper);


        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditDIBMotorPriceVM dIBMotorPriceVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var DIBMotorPrice = await _dIBMotorPriceService.GetDataById(dIBMotorPriceVM.Id);

            // && binds tighter than ||, so IsForceEdit set to true lets Modify run even when the
            // record is missing or another user holds EditingBy. Without it, only the user whose
            // id matches EditingBy may edit.
            if (DIBMotorPrice != null && DIBMotorPrice.EditingBy == GetUserIdFromAccessToken() || dIBMotorPriceVM.IsForceEdit == true)
            {
                await _dIBMotorPriceService.Modify(dIBMotorPriceVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = dIBMotorPriceVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200. Callers have to tell it apart from
                // success by the message.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = dIBMotorPriceVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// The route takes both values in one segment, for example PUT api/DIBMotorPrice/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _dIBMotorPriceService.ToogleStatus(id, isActive);


            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
              var isDeleted = await _dIBMotorPriceService.Delete(id);
            

            // Delete returns null when nothing was found (204), false when the record is active
            // (400), and true when it was deleted (200).
            if (isDeleted == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if (!isDeleted.Value)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }


        [HttpPost("BulkAddDIBMotorPrice")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddDIBMotorPrice(IFormFile file)
        {

            ResponseHelper responseHelper = new ResponseHelper();
            BulkDIBMotorPriceResponseVM responseVm = new BulkDIBMotorPriceResponseVM();
            responseVm.SuccessList = new List<BulkDIBMotorPriceVM>();
            responseVm.FailedList = new List<BulkDIBMotorPriceVM>();

            var userId = GetUserIdFromAccessToken();
            string excelColumns = null;
            try
            {
                // read excel as json
                var excelColumnsListArray = Enum.GetNames(typeof(EnumList.DIBMotorPriceExcelColumns)).Select(x => x.ToString()).ToArray();
                excelColumns = ReadExcelasJSON(file, excelColumnsListArray);

            }

            catch (InvalidExpressionException ex)
            {
                responseHelper.Status = 400;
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
             // excelColumns is only set when reading succeeded, because both catches above return.
             var BulkDIBMotorPriceVMList = JsonConvert.DeserializeObject<List<BulkDIBMotorPriceVM>>(excelColumns);
            List<CreateDIBMotorPriceVM> createDIBMotorPriceVMList = new List<CreateDIBMotorPriceVM>();
            try
            {
                createDIBMotorPriceVMList = _mapper.Map<List<BulkDIBMotorPriceVM>, List<CreateDIBMotorPriceVM>>(BulkDIBMotorPriceVMList);
            }
            catch (Exception ex)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }

            // rowNumber is the 1-based position among processed rows. SuccessedRecord and
            // FailedRecord each return it plus one, so the caller has to assign the result back.
            int rowNumber = 1;

            DIBMotorPrice dIBMotorPrice = new DIBMotorPrice();
            // The whole table is cleared and committed before any row is read. An upload therefore
            // replaces all existing prices, and rows that fail are not brought back.
            await _dIBMotorPriceService.TruncateEntity(dIBMotorPrice);
            await _dIBMotorPriceService.Save();
            // iterate all data and add record to database
            foreach (var createDIBMotorPriceVM in createDIBMotorPriceVMList)
            {
                try
                {

                    #region  check null cell values
                   
                        // check null cell values
                        if (!createDIBMotorPriceVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string)).Select(pi => (string)pi.GetValue(createDIBMotorPriceVM)).All(value =>
                    String.IsNullOrEmpty(value)))
                        {
                            string conditionalMsg = string.Empty;


                            // FrameSize is the only field checked per row. Because it is null
                            // here, the text added after "FrameSize :" is always empty.
                            if (createDIBMotorPriceVM.FrameSize == null)
                            {
                                conditionalMsg += " FrameSize :" + createDIBMotorPriceVM.FrameSize;
                            }

                            if (!String.IsNullOrEmpty(conditionalMsg))
                            {
                                rowNumber = FailedRecord(responseVm, rowNumber, createDIBMotorPriceVM, "Data not found" + conditionalMsg);
                                continue;
                            }

                            // ModelState comes from binding the upload request, not from this row,
                            // so this check gives the same result for every row.
                            if (!ModelState.IsValid)
                            {
                                rowNumber = FailedRecord(responseVm, rowNumber, createDIBMotorPriceVM, "Failed request");
                                continue;
                            }

                            // add record to database
                            await _dIBMotorPriceService.Create(createDIBMotorPriceVM, GetUserIdFromAccessToken());

                            rowNumber = SuccessedRecord(responseVm, rowNumber, createDIBMotorPriceVM, "Record successfully created");
                        }
                        #endregion
                        else
                        {
                            // The first row whose string properties are all null or empty ends the
                            // import. Rows after it are never read, counted or reported.
                            break;
                        }
                   
                }

                catch (Exception ex)
                {

                    // A row that throws is reported as failed with the exception message, and the
                    // loop goes on to the next row.
                    rowNumber = FailedRecord(responseVm, rowNumber, createDIBMotorPriceVM, ex.Message);
                }


            }

            // Save is called once, after every row, just as Add calls Save after Create.
            await _dIBMotorPriceService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);

        }

        /// <summary>
        /// Maps the row back to its bulk shape and stamps the message and row number, then adds it
        /// to SuccessList.
        /// </summary>
        private int SuccessedRecord(BulkDIBMotorPriceResponseVM responseVm, int rowNumber, CreateDIBMotorPriceVM createDIBMotorPriceVM, string SuccessMessage)
        {

            var BulkDIBMotorPriceVM = _mapper.Map<CreateDIBMotorPriceVM, BulkDIBMotorPriceVM>(createDIBMotorPriceVM);

            BulkDIBMotorPriceVM.StatusMessage = SuccessMessage;
            BulkDIBMotorPriceVM.RowNumber = rowNumber;
            responseVm.SuccessList.Add(BulkDIBMotorPriceVM);
            rowNumber++;

            return rowNumber;
        }

        /// <summary>
        /// Works like SuccessedRecord, but adds the row to FailedList.
        /// </summary>
        private int FailedRecord(BulkDIBMotorPriceResponseVM responseVm, int rowNumber, CreateDIBMotorPriceVM createDIBMotorPriceVM, string validationMessage)
        {
            var BulkDIBMotorPriceVM = _mapper.Map<CreateDIBMotorPriceVM, BulkDIBMotorPriceVM>(createDIBMotorPriceVM);
          
            BulkDIBMotorPriceVM.StatusMessage = validationMessage;
            BulkDIBMotorPriceVM.RowNumber = rowNumber;
            responseVm.FailedList.Add(BulkDIBMotorPriceVM);
            rowNumber++;
            return rowNumber;
        }






    }



}
