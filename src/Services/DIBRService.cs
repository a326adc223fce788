using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBRService : BaseService<DIBR, DIBRVM, CreateDIBRVM, EditDIBRVM>, IDIBRService
    {
        private readonly IDIBLauffMasterService _dIBLauffMasterService;

        public DIBRService(IUnitOfWork unitOfWork, IMapper mapper, IDIBLauffMasterService dIBLauffMasterService) : base(unitOfWork, mapper)
        {
            _dIBLauffMasterService = dIBLauffMasterService;
        }

        public Task<List<RPMVM>> GetRPM(int mainGroup1Id, string mainGroup2, int mainGroup3Id)
        {
            // Powers of the chosen motor's live rows. A ratio row must match one of them.
            var powers = Motor(mainGroup3Id).Select(x => x.MotorPower);
            // Sorted by DIBSNA, which is returned as RPM.
            return Task.FromResult(Active()
                .Where(x => x.RId == mainGroup1Id && (mainGroup2 == null || x.LIAFlange == mainGroup2) && powers.Contains(x.PM))
                .OrderBy(x => x.DIBSNA).Select(x => new RPMVM { Id = x.Id, RPM = x.DIBSNA, I = x.I }).ToList());
        }

        /// <summary>
        /// At most one entry. The list is empty where RPMId names no live row.
        /// </summary>
        public async Task<List<DIBTechnicalDetailsVM>> DIBViewDetails(DIBViewDetailsVM dIBViewDetailsVM)
        {
            var details = new List<DIBTechnicalDetailsVM>();
            DIBR gearMotor = Active().FirstOrDefault(x => x.Id == dIBViewDetailsVM.RPMId);
            if (gearMotor != null)
            {
                // Parts are looked up only once the gear motor is found.
                var parts = await _dIBLauffMasterService.GetPartList(dIBViewDetailsVM);
                details.Add(new DIBTechnicalDetailsVM
                {
                    GearMotor = _mapper.Map<DIBRVM>(gearMotor),
                    Motor = _mapper.Map<DIBMotorDataVM>(Motor(dIBViewDetailsVM.MainGroup3Id).OrderBy(x => x.Id).FirstOrDefault()),
                    PartList = parts.Where(x => x.FrameSize != DIBLauffMasterService.NoCombination).ToList()
                });
            }
            return details;
        }

        private IQueryable<DIBMotorData> Motor(int mainGroup3Id)
        {
            return _unitOfWork.GetRepository<DIBMotorData>().Query().Where(x => x.MotorId == mainGroup3Id && x.IsActive && !x.IsDelete);
        }

        private IQueryable<DIBR> Active() => _repository.Query().Where(x => x.IsActive && !x.IsDelete);
    }
}
