using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Plain create, read, edit and delete of DIBFlangePrice rows; all behaviour comes from
    /// BaseService.
    /// </summary>
    public class DIBFlangePriceService : BaseService<DIBFlangePrice, DIBFlangePriceVM, CreateDIBFlangePriceVM, EditDIBFlangePriceVM>, IDIBFlangePriceService
    {
        public DIBFlangePriceService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
