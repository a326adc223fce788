using PeldaTec.Contracts;
using PeldaTec.Entities.Model;
using PeldaTec.Services.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {

    }
}
