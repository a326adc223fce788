/*
 * Provides token-protected CRUD endpoints for Role records, plus a paginated listing that speaks
 * the DataTables request and response shape. GetPaginated turns the DatatableRequest into a
 * PaginationBy: a page index, a sort string built only from real Role properties, and per-column
 * search filters. It then maps the service result back into a DatatableResponse. Most actions
 * write into the responseHelper field. ToogleStatus replaces that field with a new instance, and
 * Delete uses a local one instead.
 */
using PeldaTec.WebApi.Common;
using PeldaTec.WebApi.Exceptions;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using System.Reflection;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class RoleController : BaseController<global::Contracts.IRoleService>
    {
        private global::Contracts.IRoleService _roleService;
        /// <summary>
        /// One helper per controller instance, shared by every action that writes to the field.
        /// </summary>
        private ResponseHelper responseHelper = new ResponseHelper();
        public RoleController(global::Contracts.IRoleService roleService) : base()
        {
            _roleService = roleService;
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id)
        {
            var record = await _roleService.GetById(id);
            if (record == null)
            {
                return NotFound();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Successfully";
            responseHelper.Data = record;
            return Ok(responseHelper);
        }

        [HttpPost("getpaginated")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetPaginated(DatatableRequest searchBy)
        {
            var paginationBy = new PaginationBy();
            // Integer division turns the row offset into a zero-based page. For example, start 20
            // with length 10 gives page 2. A length of 0 throws DivideByZeroException.
            paginationBy.PageIndex = (searchBy.start / searchBy.length);
            paginationBy.PageSize = searchBy.length;
            paginationBy.RecordLimit = searchBy.length;
            paginationBy.CommonSearch = searchBy.search.value;
            var orderParts = new List<string>();
            // Each order entry names its column by index. An entry is kept only if that column's
            // data name matches a public Role property. Any dir other than "desc" becomes "asc".
            // For example, column data "name" with dir "DESC" gives "name desc".
            foreach (var item in searchBy.order)
            {
                var columnName = searchBy.columns[item.column].data;
                if (!string.IsNullOrWhiteSpace(columnName) && IsRoleColumn(columnName))
                {
                    var direction = string.Equals(item.dir, "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
                    orderParts.Add(columnName + (" ") + direction);
                }
            }
            // Kept entries are joined with commas. If no entries pass the check, OrderBy is an
            // empty string.
            var orderBy = string.Join(",", orderParts);

            paginationBy.OrderBy = orderBy;
            var searchBys = new List<SearchBy>();
            var columnWiseSearchings = new List<ColumnWiseSearching>();
            // Only columns with a non-empty search value become filters. Their column names are
            // passed on as sent, without the Role property check used for ordering.
            foreach (var item in searchBy.columns)
            {
                var ColumnWiseSearch = new ColumnWiseSearching();
                if (!string.IsNullOrEmpty(item.search.value))
                {
                    ColumnWiseSearch.ColumnName = item.data;
                    ColumnWiseSearch.SearchValue = item.search.value;
                    columnWiseSearchings.Add(ColumnWiseSearch);
                }
            }
            // All column filters go into a single SearchBy entry.
            searchBys.Add(new SearchBy { ColumnWiseSearching = columnWiseSearchings });
            paginationBy.SearchBy = searchBys;
            var result = await _roleService.GetPaginated(paginationBy);
            var response = new DatatableResponse<Role>();
            response.data = result.list.ToList();
            response.draw = searchBy.draw;
            response.recordsTotal = result.RecordCount;
            // Both DataTables counts are set to the same RecordCount from the service.
            response.recordsFiltered = result.RecordCount;
            responseHelper.Status = 200;
            responseHelper.Message = "Get Successfully";
            responseHelper.Data = response;
            return Ok(responseHelper);

        }
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(Role entity)
        {
            // Validation failures return HTTP 400, with Status 424 and the model errors written in
            // the body.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = ModelException.Errors(ModelState);
                return BadRequest(responseHelper);
            }
            // A duplicate, as judged by the service's Exists, stops the add by throwing before Add
            // and Save run.
            var value = await _roleService.Exists(entity);
            if (value)
            {
                throw new RecordAlreadyExistException("Data already available");
            }            
            // Add is called before Save, and the entity is returned in Data exactly as the service
            // leaves it.
            await _roleService.Add(entity);
            await _roleService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Saved Successfully";
            responseHelper.Data = entity;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit([FromBody] Role role)
        {
            // The posted role goes straight to Edit and then Save, with no model-state or
            // existence check here, and Data is left unset.
            await _roleService.Edit(role);
            await _roleService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Saved Successfully";
            return Ok(responseHelper);
        }

        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            // A new helper is assigned, so any Data left in the field from an earlier action is
            // not returned.
            responseHelper = new();
            await _roleService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Saved Successfully";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _roleService.Delete(id);
            responseHelper.Status = 200;
            responseHelper.Message = "Delete Successfully";
            return Ok(responseHelper);
        }

        /// <summary>
        /// Matches a name against Role's public instance properties, ignoring case, so "NAME" and
        /// "name" both pass if a Name property exists.
        /// </summary>
        private static bool IsRoleColumn(string name)
        {
            return typeof(Role).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null;
        }
    }
}
