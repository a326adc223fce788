using AutoMapper;
using Contracts.Common;
using PeldaTec.Contracts;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using IMapper = AutoMapper.IMapper;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]

    public class MasterMaterialGroupController : BaseController<IMasterMaterialGroupService>
    {

        private IMasterMaterialGroupService _masterMaterialGroupService;
        private ITokenService _tokenService;
        private IMapper _mapper;
        public MasterMaterialGroupController(IMasterMaterialGroupService MasterMaterialGroupService, ITokenService tokenService, IMapper mapper)
        {
            _masterMaterialGroupService = MasterMaterialGroupService;
            _tokenService = tokenService;
            _mapper = mapper;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var response = new ResponseHelper();

            List<ViewMasterMaterialGroupVM> lstViewMasterMaterialGroupVM = await _masterMaterialGroupService.GetAllData();

            response.Status = 200;
            response.Message = "Get Data Successfully";
            response.Data = lstViewMasterMaterialGroupVM;

            return Ok(response);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var response = new ResponseHelper();

            PaginationResult<ViewMasterMaterialGroupVM> lstMasterMaterialGroupVM = await _masterMaterialGroupService.GetAllDataByPagination(PageNumber, PageSize);

            response.Status = 200;
            response.Message = "Get Data Successfully";
            response.Data = lstMasterMaterialGroupVM;

            return Ok(response);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responceMessage = new ResponseHelper();

            // editable is nullable. Only an explicit true passes the caller's id, and null or
            // false take the plain lookup.
            if (editable == true)
                responceMessage.Data = await _masterMaterialGroupService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responceMessage.Data = await _masterMaterialGroupService.GetDataById(id);
            if (responceMessage.Data == null)
            {
                responceMessage.Status = 204;
                responceMessage.Message = "Data not found";
                // NoContent sends no body, so the Status and Message set above never reach the
                // client.
                return NoContent();
            }
            responceMessage.Status = 200;
            responceMessage.Message = "Get Data Successfully";

            return Ok(responceMessage);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responceMessage = new ResponseHelper();

            await _masterMaterialGroupService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responceMessage.Status = 200;
            responceMessage.Message = "Success";
            responceMessage.Data = id;
            return Ok(responceMessage);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterMaterialGroupVM createMasterMaterialGroupVM)
        {
            var response = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body says 424, but BadRequest sends HTTP 400.
                response.Status = StatusCodes.Status424FailedDependency;
                response.Message = "Failed request";
                return BadRequest(response);
            }

            // Only active, non-deleted records block a create. Edit's check ignores IsActive, so
            // an inactive record with the same name blocks an edit but not an add.
            if (await _masterMaterialGroupService.Exists(x => x.MaterialGroup == createMasterMaterialGroupVM.MaterialGroup && (!x.IsDelete && x.IsActive == true)))
            {
                response.Status = StatusCodes.Status409Conflict;
                response.Message = "Data already exist";
                response.Data = createMasterMaterialGroupVM;
                return Conflict(response);
            }

            await _masterMaterialGroupService.Create(createMasterMaterialGroupVM, GetUserIdFromAccessToken());

            await _masterMaterialGroupService.Save();

            response.Status = 200;
            response.Message = "Record successfully created";
            response.Data = createMasterMaterialGroupVM;

            return Ok(response);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterMaterialGroupVM editMasterMaterialGroupVM)
        {
            var response = new ResponseHelper();

            if (await _masterMaterialGroupService.Exists(x => x.MaterialGroup == editMasterMaterialGroupVM.MaterialGroup && (x.Id != editMasterMaterialGroupVM.Id && !x.IsDelete)))
            {
                response.Status = StatusCodes.Status409Conflict;
                response.Message = "Data already exist";
                response.Data = editMasterMaterialGroupVM;
                return Conflict(response);
            }

            var dbData = await _masterMaterialGroupService.GetDataById(editMasterMaterialGroupVM.Id);
            // Editing needs the caller to be the record's EditingBy, or IsForceEdit. With
            // IsForceEdit, Modify runs even when no record was found.
            if ((dbData != null && dbData.EditingBy == GetUserIdFromAccessToken()) || editMasterMaterialGroupVM.IsForceEdit == true)
            {
                await _masterMaterialGroupService.Modify(editMasterMaterialGroupVM, GetUserIdFromAccessToken());

                response.Status = 200;
                response.Message = "Record successfully edited";
                response.Data = editMasterMaterialGroupVM;
                return Ok(response);
            }
            else
            {
                // A refused edit still returns HTTP 200, so clients must read Message to tell it
                // from success.
                response.Status = 200;
                response.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                response.Data = editMasterMaterialGroupVM;
                return Ok(response);
            }
        }

        /// <summary>
        /// Both values sit in one segment split by a comma, for example
        /// api/MasterMaterialGroup/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var response = new ResponseHelper();

            await _masterMaterialGroupService.ToogleStatus(id, isActive);

            response.Status = 200;
            response.Message = "Success";

            return Ok(response);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var response = new ResponseHelper();
            // The result has three states: null gives 204, false gives 400 because the record is
            // active, and true gives 200.
            bool? isDele = await _masterMaterialGroupService.Delete(id);
            if (isDele == null)
            {
                response.Status = 204;
                response.Message = "No Content";
                return NoContent();
            }
            else if (isDele == false)
            {
                response.Status = 400;
                response.Message = "Active record cannot be deleted";
                return BadRequest(response);
            }
            response.Status = 200;
            response.Message = "Record successfully deleted";
            return Ok(response);
        }

        [HttpPost("BulkAddMaterialGroup")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddMaterialGroup(IFormFile file)
        {
            var response = new ResponseHelper();
            BulkMasterMaterialGroupResponseVM bulkMaterialGroupResponseVM = new BulkMasterMaterialGroupResponseVM
            {
                SuccessList = new List<BulkMasterMaterialGroupVM>(),
                FailedList = new List<BulkMasterMaterialGroupVM>()
            };
            var userId = GetUserIdFromAccessToken();

            string JSONresult = null;
            try
            {
                // Expected columns are the MaterialGroupExcelColumns member names in declaration
                // order, so renaming a member changes the required header.
                string[] excelColumns = Enum.GetNames(typeof(MaterialGroupExcelColumns)).Select(x => x.ToString()).ToArray();
                JSONresult = ReadExcelasJSON(file, excelColumns);
            }
            catch (InvalidExpressionException IEexceptions)
            {
                response.Status = 400;
                response.Message = "Excel format is invalid with keys " + IEexceptions.Message;
                response.Data = bulkMaterialGroupResponseVM;
                return BadRequest(response);
            }
            catch (Exception)
            {
                response.Status = 400;
                response.Message = "Invalid File";
                response.Data = bulkMaterialGroupResponseVM;
                return BadRequest(response);
            }
            // JSONresult is set here because both catch blocks return.
            List<BulkMasterMaterialGroupVM> lstBulkMasterMaterialGroupVM = JsonConvert.DeserializeObject<List<BulkMasterMaterialGroupVM >>(JSONresult);
            var lstMasterMaterialGroupVM = _mapper.Map<List<BulkMasterMaterialGroupVM>, List<CreateMasterMaterialGroupVM>>(lstBulkMasterMaterialGroupVM);

            // Counts reported rows, not sheet rows. SuccessedRecord and FailedRecord each return
            // it plus one. For three rows where the second fails, the rows get 1, 2, 3 and only 2
            // is in FailedList.
            int rowNumber = 1;

            // This runs and is saved before any row is checked, so it takes effect even when the
            // file yields no row that succeeds.
            await _masterMaterialGroupService.TruncateEntity(new MasterMaterialGroup());
            await _masterMaterialGroupService.Save();

            foreach (var createMaterialGroupVM in lstMasterMaterialGroupVM)
            {
                try
                {
                    // A row whose string properties are all null or empty ends the whole loop with
                    // break, not continue, so rows after the first blank row are neither created
                    // nor reported.
                    if (createMaterialGroupVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string))
                                .Select(pi => (string)pi.GetValue(createMaterialGroupVM)).All(value => string.IsNullOrEmpty(value)))
                    {
                        break;
                    }

                    string addOprationMessage = string.Empty;
                    if (string.IsNullOrEmpty(createMaterialGroupVM.MaterialGroup))
                    {
                        // The value is empty on this path, so the message reads "Data not found
                        // MaterialGroup :".
                        addOprationMessage += " MaterialGroup :" + createMaterialGroupVM.MaterialGroup;
                    }
                    if (!string.IsNullOrEmpty(addOprationMessage))
                    {
                        rowNumber = FailedRecord(bulkMaterialGroupResponseVM, rowNumber, createMaterialGroupVM, "Data not found" + addOprationMessage);
                        continue;
                    }
                    // ModelState belongs to this request's binding, not to the row, so it gives
                    // the same answer for every row.
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(bulkMaterialGroupResponseVM, rowNumber, createMaterialGroupVM, "Failed request");
                        continue;
                    }

                    // Each row is saved before the next is checked, so a name repeated later in
                    // the same file fails here as "Data already exist". Only active, non-deleted
                    // records count as duplicates.
                    if (await _masterMaterialGroupService.Exists(x => x.MaterialGroup == createMaterialGroupVM.MaterialGroup && (!x.IsDelete && x.IsActive == true)))
                    {
                        rowNumber = FailedRecord(bulkMaterialGroupResponseVM, rowNumber, createMaterialGroupVM, "Data already exist");
                        continue;
                    }
                    // Saving per row commits each success on its own; a later failing row does not
                    // undo earlier ones.
                    await _masterMaterialGroupService.Create(createMaterialGroupVM, GetUserIdFromAccessToken());
                    await _masterMaterialGroupService.Save();

                    rowNumber = SuccessedRecord(bulkMaterialGroupResponseVM, rowNumber, createMaterialGroupVM, "Record successfully created");
                }
                catch (Exception ex)
                {
                    // Any exception puts the row in FailedList with its message, and the loop goes
                    // on with the next row.
                    rowNumber = FailedRecord(bulkMaterialGroupResponseVM, rowNumber, createMaterialGroupVM, ex.Message);
                }
            }

            response.Status = 200;
            response.Message = "Success";
            response.Data = bulkMaterialGroupResponseVM;
            return Ok(response);
        }

        /// <summary>
        /// Returns rowNumber plus one, so the caller must assign the result back.
        /// </summary>
        private int SuccessedRecord(BulkMasterMaterialGroupResponseVM responseVm, int rowNumber, CreateMasterMaterialGroupVM createMaterialGroupVM, string SuccessMessage)
        {
            var bulkcreateMaterialGroupVM = _mapper.Map<CreateMasterMaterialGroupVM, BulkMasterMaterialGroupVM>(createMaterialGroupVM);
            bulkcreateMaterialGroupVM.StatusMessage = SuccessMessage;
            bulkcreateMaterialGroupVM.RowNumber = rowNumber;
            responseVm.SuccessList.Add(bulkcreateMaterialGroupVM);
            rowNumber++;
            return rowNumber;
        }

        private int FailedRecord(BulkMasterMaterialGroupResponseVM responseVm, int rowNumber, CreateMasterMaterialGroupVM createMaterialGroupVM, string validationMessage)
        {
            var bulkcreateMaterialGroupVM = _mapper.Map<CreateMasterMaterialGroupVM, BulkMasterMaterialGroupVM>(createMaterialGroupVM);
            bulkcreateMaterialGroupVM.StatusMessage = validationMessage;
            bulkcreateMaterialGroupVM.RowNumber = rowNumber;
            responseVm.FailedList.Add(bulkcreateMaterialGroupVM);
            rowNumber++;
            return rowNumber;
        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int pageNumber, int pageSize, ViewMaterialGroupByFilterVM filterVM)
        {
            var response = new ResponseHelper();

            var lstMaterialGroup = await _masterMaterialGroupService.GetByFilterPagination(pageNumber, pageSize, filterVM);

            response.Status = 200;
            response.Message = "Get Data Successfully";
            response.Data = lstMaterialGroup;

            return Ok(response);
        }
    }
}
