using Contracts;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Unlike the other controllers here, this one has no TokenVerify filter and does not derive
    /// from BaseController.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MenuController : Controller
    {
        private IMenuService _menuService;

        public MenuController(IMenuService menuService)
        {
            _menuService = menuService;
        }

        [HttpGet("GetMasterMenuData/{roleId}")]
        public async Task<IActionResult> GetMasterMenuData(int roleId)
        {
            ResponseHelper objHelper = new ResponseHelper();
            try
            {
                // The service call is synchronous; Task.FromResult only wraps its result.
                List<MenuView> objList = await Task.FromResult(_menuService.GetMasterMenuData(roleId));
                objHelper.Status = 200;
                objHelper.Message = "Get Successfully";
                objHelper.Data = objList;
                return this.Ok(objHelper);
            }
            catch (Exception ex)
            {
                // A missing "ErrorCode" entry converts to 0, and a value beyond the Int16 range
                // throws from inside the catch.
                objHelper.Status = Exceptions.InternalServerErrorException.Error(Convert.ToInt16(ex.Data["ErrorCode"]));
                objHelper.Message = ex.Message;
                return StatusCode(objHelper.Status, objHelper);
            }
        }
    }
}
