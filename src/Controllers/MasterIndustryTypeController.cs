/*
 * Exposes HTTP endpoints for the industry-type master list: listing, paging, lookup, create, edit,
 * status toggle and delete. Each action delegates to IMasterIndustryTypeService and wraps the
 * outcome in a ResponseHelper that carries a status, a message and data. Every action carries the
 * TokenVerify service filter, and several read the caller's user id or role from the access token
 * through base-class helpers. Editing follows a sequence: GetById with editable=true passes the
 * caller's id to the service, Edit goes ahead only when the record's EditingBy equals that caller
 * or IsForceEdit is set, and CancelEditing hands the id and caller back to the service.
 */
using AutoMapper;
using Contracts.Common;
using PeldaTec.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using PeldaTec.WebApi.Common;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using Microsoft.Extensions.Options;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// The [controller] token makes the base path api/MasterIndustryType, and each action's
    /// template is appended to it.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterIndustryTypeController : BaseController<IMasterIndustryTypeService>
    {
        private IMasterIndustryTypeService _industryTypeService;
        private readonly AppSettings _appSettings;
        ResponseHelper responseHelper;
        /// <summary>
        /// The token service is passed to the base controller, while the service and the unwrapped
        /// AppSettings are kept for the actions.
        /// </summary>
        public MasterIndustryTypeController(IMasterIndustryTypeService industryTypeService, ITokenService tokenService, IOptions<AppSettings> appSettings) : base(tokenService)
        {
            _industryTypeService = industryTypeService;
            // AppSettings is read once here, and GetAllByPagination compares the caller's role
            // against its AdminRoleText.
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            List<ViewMasterIndustryTypeVM> viewMasterCountrys = await _industryTypeService.GetAllData();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = viewMasterCountrys;

            return Ok(responseHelper);
        }
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Only an explicit true selects the overload that also receives the caller's user id;
            // null and false both use the plain lookup.
            if (editable != null && editable == true)
                responseHelper.Data = await _industryTypeService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _industryTypeService.GetDataById(id);

            // A null result from either overload ends the action with an empty 204 response.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The user id from the token is cast to int because the service method takes an int.
            await _industryTypeService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterIndustryTypeVM> paginationResult = new PaginationResult<ViewMasterIndustryTypeVM>();

            // Callers whose role differs from the configured admin role text get the overload that
            // is also given their user id, while the admin role gets the unfiltered page.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                paginationResult = await _industryTypeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                paginationResult = await _industryTypeService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = paginationResult;

            return Ok(responseHelper);
        }
        /// <summary>
        /// Translates a DataTables-style request into a PaginationBy and shapes the service result
        /// back into a DataTables response.
        /// </summary>
        [HttpPost("getpaginated")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetPaginated(DatatableRequest searchBy)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationBy paginationBy = new PaginationBy();
            // Integer division turns the row offset into a zero-based page, for example start 20
            // with length 10 gives page 2; a length of 0 throws DivideByZeroException.
            paginationBy.PageIndex = searchBy.start / searchBy.length;
            paginationBy.PageSize = searchBy.length;
            paginationBy.RecordLimit = searchBy.length;
            paginationBy.CommonSearch = searchBy.search.value;

            var orderParts = new List<string>();
            // Each order entry's column index must point into searchBy.columns. For example,
            // column 1 with data "Type" and dir "DESC" becomes "Type desc".
            foreach (var item in searchBy.order)
            {
                string columnName = searchBy.columns[item.column].data;
                // Names that are blank or contain characters outside the allowed set are dropped,
                // so they never reach the OrderBy string.
                if (!string.IsNullOrWhiteSpace(columnName) && IsSortableColumnName(columnName))
                {
                    // Any direction other than a case-insensitive "desc" becomes "asc".
                    string direction = string.Equals(item.dir, "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
                    orderParts.Add(columnName + " " + direction);
                }
            }
            // If no entries survive the filter, OrderBy is an empty string.
            paginationBy.OrderBy = string.Join(",", orderParts);
            List<SearchBy> searchByList = new List<SearchBy>();

            ColumnWiseSearching columnWiseSearch;
            var columnWiseSearchList = new List<ColumnWiseSearching>();
            // Only columns with a non-empty search value are collected, and all of them go into a
            // single SearchBy entry.
            foreach (var column in searchBy.columns)
            {
                columnWiseSearch = new ColumnWiseSearching();
                if (!string.IsNullOrEmpty(column.search.value))
                {
                    columnWiseSearch.ColumnName = column.data;
                    columnWiseSearch.SearchValue = column.search.value;
                    columnWiseSearchList.Add(columnWiseSearch);
                }
            }

            searchByList.Add(new SearchBy { ColumnWiseSearching = columnWiseSearchList });
            paginationBy.SearchBy = searchByList;
            ReturnBy<MasterIndustryTypeVM> returnBy = await _industryTypeService.GetPaginated(paginationBy);
            DatatableResponse<MasterIndustryTypeVM> datatableResponse = new DatatableResponse<MasterIndustryTypeVM>();
            datatableResponse.data = returnBy.list.ToList();
            datatableResponse.draw = (searchBy.draw);
            // Both counts come from the same RecordCount, narrowed to int.
            datatableResponse.recordsTotal = (int)returnBy.RecordCount;
            datatableResponse.recordsFiltered = (int)returnBy.RecordCount;
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = datatableResponse;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Allows only letters, digits, underscores and dots. For example, "Type" or "a.Type" pass,
        /// while "Type desc" fails on the space.
        /// </summary>
        private static bool IsSortableColumnName(string columnName)
        {
            // All returns true for an empty string, which is why the caller also checks for blank
            // names.
            return columnName.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '.');
        }

        [HttpPost("Add")]
        [ServiceFilter(typeof(TokenVerify))]
        [AllowAnonymous] 
        public async Task<IActionResult> Add(CreateMasterIndustryTypeVM createMasterIndustryTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // A failed model validation returns HTTP 400, while the body's Status field holds 424
            // and its message lists the model errors.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = ModelException.Errors(ModelState);
                return BadRequest(responseHelper);
            }

            // A non-empty SapCode is checked against every record, with no filter on delete or
            // active flags.
            if (!string.IsNullOrEmpty(createMasterIndustryTypeVM.SapCode) && await _industryTypeService.Exists(x => x.SapCode == createMasterIndustryTypeVM.SapCode))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Sap Code already exist";
                responseHelper.Data = createMasterIndustryTypeVM;
                return Conflict(responseHelper);
            }

            // A duplicate Type only conflicts with records that are both not deleted and active.
            if (await _industryTypeService.Exists(x => x.Type == createMasterIndustryTypeVM.Type && !x.IsDelete && x.IsActive))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterIndustryTypeVM;
                return Conflict(responseHelper);
            }

            // Create receives the caller's id from the token, and Save is then called to persist
            // the new record.
            await _industryTypeService.Create(createMasterIndustryTypeVM, GetUserIdFromAccessToken());
            await _industryTypeService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterIndustryTypeVM;
            return Ok(responseHelper);
        }
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterIndustryTypeVM editMasterIndustryTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // On edit, the record itself and deleted records are excluded from the SapCode
            // duplicate check.
            if (!string.IsNullOrEmpty(editMasterIndustryTypeVM.SapCode) && await _industryTypeService.Exists(x => x.SapCode == editMasterIndustryTypeVM.SapCode && x.Id != editMasterIndustryTypeVM.Id && !x.IsDelete))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Sap Code already exist";
                responseHelper.Data = editMasterIndustryTypeVM;
                return Conflict(responseHelper);
            }
            // The Type check here excludes deleted records and the record itself, but it does not
            // filter on IsActive the way Add does.
            if (await _industryTypeService.Exists(x => x.Type == editMasterIndustryTypeVM.Type && !x.IsDelete && x.Id != editMasterIndustryTypeVM.Id))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterIndustryTypeVM;
                return Conflict(responseHelper);
            }
            var industryType = await _industryTypeService.GetDataById(editMasterIndustryTypeVM.Id);
            // The update runs when the stored EditingBy equals the caller's id, or when
            // IsForceEdit is true even if no record was found.
            if ((industryType != null && industryType.EditingBy == GetUserIdFromAccessToken()) || editMasterIndustryTypeVM.IsForceEdit == true)
            {
                await _industryTypeService.Modify(editMasterIndustryTypeVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterIndustryTypeVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200, and only the message tells the client
                // that another user holds the record.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterIndustryTypeVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values come from the path, for example PUT api/MasterIndustryType/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _industryTypeService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The service returns a three-way result: null means nothing to delete, false means
            // refused, and true means deleted.
            bool? isResult = await _industryTypeService.Delete(id);

            if (isResult == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            // A false result is reported with the message that active records cannot be deleted.
            if (isResult == false)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }
    }
}
