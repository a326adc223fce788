using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBMotorPriceService : BaseService<DIBMotorPrice, DIBMotorPriceVM, CreateDIBMotorPriceVM, EditDIBMotorPriceVM>, IDIBMotorPriceService
    {
        public DIBMotorPriceService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// The prices of the motor that a main group 3 (a motor data row's MotorId) names: its frame size from its
        /// motor option row, and its power.
        /// </summary>
        public Task<List<BrakeMotorWithoutBrakePriceVM>> GetBrakeMotorWithoutBrakeByMainGroup3Id(int mainGroup3Id)
        {
            var motor = _unitOfWork.GetRepository<DIBMotorData>().Find(x => x.MotorId == mainGroup3Id);
            var frameSize = motor == null ? null : _unitOfWork.GetRepository<DIBMO>().Find(x => x.MotorId == motor.MotorId)?.FrameSize;
            var prices = _repository.FindAll(x => x.IsActive && !x.IsDelete && x.FrameSize == frameSize).ToList()
                .Where(x => decimal.TryParse(x.PowerKW, out var power) && power == motor.MotorPower);
            return Task.FromResult(_mapper.Map<List<BrakeMotorWithoutBrakePriceVM>>(prices));
        }
    }
}
