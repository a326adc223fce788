using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBORService : BaseService<DIBOR, DIBORVM, CreateDIBORVM, EditDIBORVM>, IDIBORService
    {
        public DIBORService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<List<MainGroup1VM>> GetMainGroup1()
        {
            // One entry per distinct ORId and TypeR pair, so an ORId with two TypeR texts appears
            // twice.
            return Task.FromResult(Active().Where(x => x.ORId != null).Select(x => new { x.ORId, x.TypeR }).Distinct()
                .OrderBy(x => x.ORId).Select(x => new MainGroup1VM { Id = x.ORId.Value, Name = x.TypeR }).ToList());
        }

        public Task<List<MainGroup2VM>> GetMainGroup2()
        {
            // Distinct non-empty flange texts in order. Their Id is left unset.
            return Task.FromResult(Active().Where(x => x.Flange != null && x.Flange != "").Select(x => x.Flange).Distinct()
                .OrderBy(x => x).Select(x => new MainGroup2VM { Name = x }).ToList());
        }

        public Task<List<GearBoxVM>> GetGearBox(int mainGroup1Id)
        {
            // Gear boxes of gear type mainGroup1Id, in row order.
            return Task.FromResult(Active().Where(x => x.ORId == mainGroup1Id).OrderBy(x => x.Id)
                .Select(x => new GearBoxVM { Id = x.Id, GBRR = x.GBRR, Price1 = x.Price1, SpecialityGB = x.SpecialityGB, Price2 = x.Price2 }).ToList());
        }

        private IQueryable<DIBOR> Active() => _repository.Query().Where(x => x.IsActive && !x.IsDelete);
    }
}
