/*
 * Exposes HTTP endpoints for listing, reading, creating, editing, toggling and deleting region
 * records. Each action runs behind the TokenVerify filter and wraps its result in a ResponseHelper
 * envelope carrying a status and a message. All data work goes to the injected
 * IMasterRegionService, while the caller's user id and role from the access token drive per-user
 * listing, editor checks and the user passed to Create and Modify. Editing works as a handshake:
 * GetById with editable=true passes the caller's id to the service, Edit applies changes only when
 * the record's EditingBy matches the caller or IsForceEdit is set, and CancelEditing passes the
 * caller's id back to the service.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterRegionController : BaseController<IMasterRegionService>
    {
        private IMasterRegionService _regionService;
        private global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        /// <summary>
        /// Built once from MasterRegionVM's property names with case-insensitive matching, so a
        /// client column named "name" matches "Name", and any name that is not a property is left
        /// out of the order-by string in GetPaginated.
        /// </summary>
        private static readonly HashSet<string> _sortableColumns = new HashSet<string>(typeof(MasterRegionVM).GetProperties().Select(p => p.Name), StringComparer.OrdinalIgnoreCase);

        public MasterRegionController(IMasterRegionService regionService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings) : base(tokenService)
        {
            _regionService = regionService;
            _tokenService = tokenService;
            // The settings value is read once here; later changes to the options are not seen by
            // this instance.
            _appSettings = appSettings.Value;

         }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var results = await _regionService.GetAllData();
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = results;
            return Ok(responseHelper);
        }


        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // A null editable and a false editable both take the plain lookup; only an explicit
            // true sends the caller's id.
            if (editable.HasValue && editable.Value)
            {
                int? currentUserId = GetUserIdFromAccessToken();
                responseHelper.Data = await _regionService.GetDataById(id, currentUserId);
            }
            else
            {
                responseHelper.Data = await _regionService.GetDataById(id);
            }

            // A missing record yields an empty 204 response, so the envelope filled in here is
            // never sent.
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

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Calling Value throws InvalidOperationException if the token gives no user id.
            await _regionService.CancelEditingById(id, this.GetUserIdFromAccessToken().Value);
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
            PaginationResult<ViewMasterRegionVM> regions = new PaginationResult<ViewMasterRegionVM>();

            // The role is compared to AdminRoleText with case-sensitive string equality, and any
            // mismatch scopes the page to the caller's user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                regions = await _regionService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                regions = await _regionService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = regions; ;
            return Ok(responseHelper);
        }

        [HttpPost("getpaginated")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetPaginated(DatatableRequest searchBy)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var cmnpagination = new PaginationBy();
            // Integer division turns the row offset into a page index, for example start 20 and
            // length 10 give page 2. A length of 0 throws DivideByZeroException.
            cmnpagination.PageIndex = searchBy.start / searchBy.length;
            cmnpagination.PageSize = searchBy.length;
            cmnpagination.RecordLimit = searchBy.length;
            cmnpagination.CommonSearch = searchBy.search.value;
            //sort
            var orderByParts = new List<string>();
            // Order entries whose column index falls outside the columns list are skipped and add
            // nothing to the sort.
            foreach (var i in searchBy.order)
            {
                if (i.column < 0 || i.column >= searchBy.columns.Count())
                {
                    continue;
                }
                var columnName = searchBy.columns[i.column].data;
                if (!string.IsNullOrWhiteSpace(columnName) && _sortableColumns.Contains(columnName))
                {
                    // Any direction other than "desc", in any letter case, becomes "asc", so the
                    // raw client text never reaches the string. For example, column 1 with data
                    // "Name" and dir "DESC" gives "Name desc".
                    var direction = string.Equals(i.dir, "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
                    orderByParts.Add(columnName + ' ' + direction);
                }

            }
            // When no entries survive, OrderBy is an empty string.
            string codeOrderByValue = string.Join(",", orderByParts);
            cmnpagination.OrderBy = codeOrderByValue;
            List<SearchBy> searchByList = new List<SearchBy>();
            //searching
            var allColumn = new List<ColumnWiseSearching>();
            // Each column whose search value is non-empty adds a filter keyed by that column's
            // data name; columns with empty search values are ignored.
            foreach (var i in searchBy.columns)
            {
                var searchByValue = new ColumnWiseSearching();
                if (!string.IsNullOrEmpty(i.search.value))
                {
                    searchByValue.ColumnName = i.data;
                    searchByValue.SearchValue = i.search.value;
                    allColumn.Add(searchByValue);
                }
            }


            // All column filters go into one SearchBy entry, which is added even when the list is
            // empty.
            searchByList.Add(new SearchBy { ColumnWiseSearching = allColumn });
            cmnpagination.SearchBy = searchByList;


            var results = await _regionService.GetPaginated(cmnpagination);
            DatatableResponse<MasterRegionVM> response = new DatatableResponse<MasterRegionVM>();
            response.data = results.list.ToList();
            response.draw = searchBy.draw;
            response.recordsTotal = results.RecordCount;
            // The total and filtered counts both take the same RecordCount, so the client cannot
            // tell how many rows matched before filtering.
            response.recordsFiltered = results.RecordCount;
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = response;
            return Ok(responseHelper);
        }



        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterRegionVM createMasterRegionVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The response is a 400 BadRequest, but the envelope's status field reads 424.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // The duplicate check only counts records that are not deleted and are active, so an
            // inactive record with the same name does not block creation.
            var exisits = await _regionService.Exists(x => x.Name == createMasterRegionVM.Name && !x.IsDelete && x.IsActive == true);
            if (exisits)
            {
                responseHelper.Status = (int)HttpStatusCode.Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterRegionVM;
                return Conflict(responseHelper);
            }
            await _regionService.Create(createMasterRegionVM, GetUserIdFromAccessToken());
            await _regionService.Save();
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterRegionVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterRegionVM editMasterRegionVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Unlike Add, this check ignores IsActive and excludes the record being edited by Id,
            // so an inactive record with the same name still blocks the rename.
            var exisits = await _regionService.Exists(x => x.Name == editMasterRegionVM.Name && !x.IsDelete && x.Id != editMasterRegionVM.Id);
            if (exisits)
            {
                responseHelper.Status = (int)HttpStatusCode.Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterRegionVM;
                return Conflict(responseHelper);
            }

            var existingRegion = await _regionService.GetDataById(editMasterRegionVM.Id);
            // A forced edit goes through even when the record is locked by another user or when
            // the lookup returned null.
            if ((existingRegion != null && existingRegion.EditingBy == GetUserIdFromAccessToken()) || editMasterRegionVM.IsForceEdit == true)
            {
                await _regionService.Modify(editMasterRegionVM, GetUserIdFromAccessToken());
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterRegionVM;
                return Ok(responseHelper);
            }
            else
            {
                // The refusal is sent with HTTP 200, so a client can only tell it apart from
                // success by its message.
                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterRegionVM;
                return Ok(responseHelper);
            }
        }

        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The result is always 200 "Success", whatever the service did for this id.
            await _regionService.ToogleStatus(id, isActive);
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The service returns a nullable bool: null maps to 204, false to 400 for an active
            // record, and true to 200.
            var res = await _regionService.Delete(id);
            if (res == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (!res.Value)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
    }
}
