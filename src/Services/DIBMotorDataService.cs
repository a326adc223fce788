using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;
using System.Linq.Expressions;

namespace PeldaTec.Services
{
    public class DIBMotorDataService : BaseService<DIBMotorData, DIBMotorDataVM, CreateDIBMotorDataVM, EditDIBMotorDataVM>, IDIBMotorDataService
    {
        public DIBMotorDataService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Returns the motors whose power is on a live DIBR row of that gear type and flange. A
        /// null mainGroup2 takes every flange.
        /// </summary>
        public Task<List<MainGroup3VM>> GetMainGroup3(int mainGroup1Id, string mainGroup2)
        {
            var powers = _unitOfWork.GetRepository<DIBR>().Query()
                .Where(x => x.RId == mainGroup1Id && (mainGroup2 == null || x.LIAFlange == mainGroup2) && x.IsActive && !x.IsDelete)
                .Select(x => x.PM);
            // The sort makes x.First() in each group below the lowest-Id row of that motor, which
            // supplies its type and power.
            var motors = Active().Where(x => powers.Contains(x.MotorPower)).OrderBy(x => x.MotorId).ThenBy(x => x.Id).ToList();
            return Task.FromResult(motors.GroupBy(x => x.MotorId)
                .Select(x => new MainGroup3VM { Id = x.Key.Value, MotorType = x.First().MotorType, MotorPower = x.First().MotorPower }).ToList());
        }

        public Task<List<DIBOptionVM>> GetTBCableEntry() => Task.FromResult(Options(Active(), x => x.TBCableEntry));

        public Task<List<DIBOptionVM>> GetBrakeVoltage() => Task.FromResult(Options(Active(), x => x.BrakeVoltage));

        public Task<List<DIBOptionVM>> GetBrakeVoltageByMainGroup3Id(int mainGroup3Id)
        {
            return Task.FromResult(Options(Active().Where(x => x.MotorId == mainGroup3Id), x => x.BrakeVoltage));
        }

        public Task<List<DIBOptionVM>> GetBrakeRectifier(int mainGroup3Id, int brakeVoltageId)
        {
            // Only the voltage text of the chosen row counts. Rectifiers of all this motor's rows
            // with the same text are offered.
            var voltage = _repository.Query().Where(x => x.Id == brakeVoltageId).Select(x => x.BrakeVoltage);
            return Task.FromResult(Options(Active().Where(x => x.MotorId == mainGroup3Id && voltage.Contains(x.BrakeVoltage)), x => x.BrakeRectifier));
        }

        public Task<List<DIBOptionVM>> GetBrakeTorque(int mainGroup3Id)
        {
            return Task.FromResult(Options(Active().Where(x => x.MotorId == mainGroup3Id), x => x.BrakeTorque));
        }

        /// <summary>
        /// The distinct texts of a column that are set, each by the first row that holds it.
        /// </summary>
        internal static List<DIBOptionVM> Options<T>(IQueryable<T> rows, Expression<Func<T, string>> column) where T : BaseMasterEntity
        {
            // Null and empty texts are dropped, and options sort by text. Rows 4 and 9 both
            // holding "230V" give one option with Id 4.
            return rows.GroupBy(column).Where(x => x.Key != null && x.Key != "")
                .Select(x => new DIBOptionVM { Id = x.Min(row => row.Id), Name = x.Key }).OrderBy(x => x.Name).ToList();
        }

        private IQueryable<DIBMotorData> Active() => _repository.Query().Where(x => x.IsActive && !x.IsDelete);
    }
}
