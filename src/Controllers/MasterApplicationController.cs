/*
 * Serves the master application records over HTTP: reading, paging, creating, editing, toggling
 * status, deleting, and managing an edit claim, with each action delegating to the injected
 * service. Most actions wrap their result in a ResponseHelper carrying Status, Message and Data
 * and return it through Ok, Conflict or BadRequest. The NoContent paths send no body at all. Each
 * endpoint runs the TokenVerify filter first, and caller identity and role come from the inherited
 * token helpers. Editing works as a claim: GetById with editable passes the caller's id, Edit
 * writes only when the record's EditingBy matches the caller or the request forces it, and
 * CancelEditing hands the caller's id back to the service.
 */
using DocumentFormat.OpenXml.Office.Word;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using log4net.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterApplicationController : BaseController<global::PeldaTec.Contracts.IMasterApplicationService>
    {
        private global::PeldaTec.Contracts.IMasterApplicationService _applicationService;
        private global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        ResponseHelper responseHelper = new ResponseHelper();

        public MasterApplicationController(global::PeldaTec.Contracts.IMasterApplicationService applicationService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            // Settings are read once at construction; only AdminRoleText is used here, to decide
            // whether pagination is scoped to the caller.
            _appSettings = appSettings.Value;
            _applicationService = applicationService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// Get list of all data
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var lstData = await _applicationService.GetAllData();

            // The Status in the body only mirrors the HTTP code, which comes from the Ok call.
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = lstData;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // A null or false editable reads the record without a user id; only an explicit true
            // passes the caller's id to the service.
            if (editable.HasValue && editable.Value == true)
            {
                responseHelper.Data = await _applicationService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _applicationService.GetDataById(id, null);
            }
            
            // NoContent sends an empty 204, so the status and message set on the helper just above
            // do not reach the client.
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
            // Value on the nullable user id throws InvalidOperationException if the token yields
            // no id.
            await _applicationService.CancelEditingById(id,  GetUserIdFromAccessToken().Value);
            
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
            PaginationResult<ViewMasterApplicationVM> data = new PaginationResult<ViewMasterApplicationVM>();
            
            // The role check is a case-sensitive string comparison. Non-admins get pages for their
            // own user id, while the admin role passes null instead.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _applicationService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                data = await _applicationService.GetAllDataByPagination(PageNumber, PageSize, null);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Get paginated list of data for a datatable request
        /// </summary>
        [HttpPost("getpaginated")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetPaginated(DatatableRequest searchBy)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationBy paginatedBy = new PaginationBy();
            // Integer division turns the row offset into a page index. For example, start 30 with
            // length 10 gives page 3, and start 25 gives page 2. A length of 0 throws
            // DivideByZeroException.
            paginatedBy.PageIndex = searchBy.start / searchBy.length;
            paginatedBy.PageSize = searchBy.length;
            paginatedBy.RecordLimit = searchBy.length;            
            paginatedBy.CommonSearch = searchBy.search.value;       

            var orderBy = "";
            int i = 0;
            // Builds a sort string such as "Name asc,Code desc" from the datatable's order
            // entries, in the order the client sent them.
            foreach (var OrderColumn in searchBy.order)
            
            {
                // The client's column index selects from searchBy.columns, so an index outside
                // that list throws. Only names matching a MasterApplicationVM property pass, and
                // the direction is reduced to asc or desc, so nothing else from the request enters
                // the sort string.
                if(!string.IsNullOrWhiteSpace(searchBy.columns[OrderColumn.column].data) && IsSortableColumn(searchBy.columns[OrderColumn.column].data))
                {
                    i++;
                    var direction = string.Equals(OrderColumn.dir, "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
                    orderBy = orderBy + searchBy.columns[OrderColumn.column].data + " " + direction;
                    // The counter i counts only accepted columns, so a skipped column can leave a
                    // trailing comma. For orders [Name, X] where X is not sortable, Name gives
                    // "Name asc", then i=1 differs from Count=2 so a comma is added, X is skipped,
                    // and the TrimEnd below yields "Name asc".
                    if (searchBy.order.Count > 1 && searchBy.order.Count != i)
                    {
                        orderBy += ",";
                    }
                }
            }
            paginatedBy.OrderBy = orderBy.TrimEnd(',');

            List<SearchBy> searchs = new List<SearchBy>();

            List<ColumnWiseSearching> cwss = new List<ColumnWiseSearching>();
            // A column becomes a filter only when its search value is non-empty; whitespace-only
            // values still count. Column names here are not checked against the view model.
            foreach (var Column in searchBy.columns)
            {
                ColumnWiseSearching cws = new ColumnWiseSearching();
                if(!string.IsNullOrEmpty(Column.search.value))
                {
                    cws.ColumnName = Column.data;
                    cws.SearchValue = Column.search.value;
                    cwss.Add(cws);
                }
            }
            // All column filters go into a single SearchBy entry, which is added even when the
            // filter list is empty.
            searchs.Add(new SearchBy { ColumnWiseSearching = cwss });
            paginatedBy.SearchBy = searchs;

            var paginatedResult = await _applicationService.GetPaginated(paginatedBy);

            DatatableResponse<MasterApplicationVM> dt = new DatatableResponse<MasterApplicationVM>();
            dt.data = paginatedResult.list.ToList();
            dt.draw = searchBy.draw;
            dt.recordsTotal = paginatedResult.RecordCount;
            // recordsFiltered reuses the same RecordCount as recordsTotal.
            dt.recordsFiltered = paginatedResult.RecordCount;

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = dt;

            return Ok(responseHelper);
        }

        /// <summary>
        /// Matches the name case-insensitively against the public properties of
        /// MasterApplicationVM, found by reflection on every call.
        /// </summary>
        private static bool IsSortableColumn(string columnName)
        {
            return typeof(MasterApplicationVM).GetProperties()
                .Any(p => string.Equals(p.Name, columnName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Add new data
        /// </summary>
        /// <param id="createMasterApplicationVM"></param>
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterApplicationVM createMasterApplicationVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // An invalid model returns HTTP 400, with 424 placed in the body.
            if (ModelState.IsValid)
            {
                // Only active, non-deleted records with the same name count as duplicates, so a
                // name held only by an inactive or deleted record may be reused.
                if (await _applicationService.Exists(x => x.Name == createMasterApplicationVM.Name && x.IsDelete == false && x.IsActive == true))
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterApplicationVM;
                    return Conflict(responseHelper);
                }
                // Create is followed by Save in this action; the record in the response is the
                // submitted view model, not a reloaded one.
                await _applicationService.Create(createMasterApplicationVM, GetUserIdFromAccessToken());
                await _applicationService.Save();
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterApplicationVM;
                return Ok(responseHelper);
            }
            else
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
        }
        /// <summary>
        /// Edit data
        /// </summary>
        /// <param id="editMasterApplicationVM"></param>
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterApplicationVM editMasterApplicationVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
                       
            // Unlike Add, this duplicate check ignores IsActive, and it excludes the record being
            // edited by its own Id.
            if (await _applicationService.Exists(x => x.Name == editMasterApplicationVM.Name && x.Id != editMasterApplicationVM.Id && x.IsDelete == false))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterApplicationVM;
                return Conflict(responseHelper);
            }

            var masterApplication = await _applicationService.GetDataById(editMasterApplicationVM.Id, null);
            // Because && binds tighter than ||, IsForceEdit true skips both the null check and the
            // claim check. For a record with EditingBy 5 and caller 7, the edit is refused without
            // force and applied with it. A missing record without force is refused.
            if (masterApplication != null && masterApplication.EditingBy == GetUserIdFromAccessToken() || editMasterApplicationVM.IsForceEdit == true)
            {                
                await _applicationService.Modify(editMasterApplicationVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterApplicationVM;
                return Ok(responseHelper);
            }
            // A refused edit still returns HTTP 200, so clients must read the message to tell it
            // apart from success.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterApplicationVM;
            return Ok(responseHelper);

        }
        /// <summary>
        /// Toggle Status Active/Inactive
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isActive"></param>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _applicationService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
        /// <summary>
        /// Delete data
        /// </summary>
        /// <param id="id"></param>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The service returns a three-way result. Null gives an empty 204, false gives 400
            // because the record is active, and true gives 200.
            var isDeleted = await _applicationService.Delete(id);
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
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }
    }
}
