using PeldaTec.Contracts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {

    }
}
