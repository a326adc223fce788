namespace PeldaTec.WebApi.Controllers
{
    using global::Contracts;
    using global::PeldaTec.WebApi.Common;
    using global::PeldaTec.WebApi.Exceptions;
    using global::PeldaTec.WebApi.Helpers;
    using global::Entities.Models;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using System;
    using System.Threading.Tasks;

    [ApiController]
    [Route("api/[controller]")]
    public class LayoutController : Controller
    {
        private ILayoutService _layoutService;
        public LayoutController(ILayoutService layoutService)
        {
            _layoutService = layoutService;
        }

        [HttpPost("upsert")]
        public async Task<IActionResult> Upsert(Layout layout)
        {
            ResponseHelper objHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP response itself is 400.
                objHelper.Status = Convert.ToInt16(StatusCodes.Status424FailedDependency);
                objHelper.Message = ModelException.Errors(ModelState);
                return BadRequest(objHelper);
            }

            try
            {
                // ModifiedBy is always overwritten with the logged-in user's id, so any value the
                // client sent for it is replaced before the save.
                layout.ModifiedBy = ExtensionMethods.LoggedInUser.GetLoggedInUserId<int>();
                await _layoutService.Upsert(layout);
                objHelper.Status = Convert.ToInt16(StatusCodes.Status200OK);
                objHelper.Message = "Saved Successfully";
                // Returns the same Layout instance that was passed to Upsert, including the
                // ModifiedBy set above.
                objHelper.Data = layout;
                return await Task.FromResult(Ok(objHelper));
            }
            catch (Exception ex)
            {
                // The inner exception's error code and message are used when one exists; otherwise
                // the outer exception's are used. A missing "ErrorCode" entry gives null, which
                // Convert.ToInt16 turns into 0.
                if(ex.InnerException != null) {
                    objHelper.Status = InternalServerErrorException.Error(Convert.ToInt16(ex.InnerException.Data["ErrorCode"]));
                    objHelper.Message = ex.InnerException.Message;
                }
                else {
                    objHelper.Status = InternalServerErrorException.Error(Convert.ToInt16(ex.Data["ErrorCode"]));
                    objHelper.Message = ex.Message;
                }
                // The HTTP status is whatever InternalServerErrorException.Error returned, and it
                // matches the Status field in the body.
                return StatusCode(objHelper.Status, objHelper);
            }
        }

        [HttpGet("{userId}")]
        public async Task<IActionResult> LayoutSetting(int userId)
        {
            ResponseHelper objHelper = new ResponseHelper();
            try
            {
                var result = await _layoutService.GetLayout(userId,"");
                var layout  = result;
                objHelper.Status = Convert.ToInt16(StatusCodes.Status200OK);
                objHelper.Message = "Get Successfully";
                objHelper.Data = layout;
                return Ok(objHelper);
            }
            catch (Exception ex)
            {
                objHelper.Status = InternalServerErrorException.Error(Convert.ToInt16(ex.Data["ErrorCode"]));
                objHelper.Message = ex.Message;
                return StatusCode(objHelper.Status, objHelper);
            }
        }
    }
}
