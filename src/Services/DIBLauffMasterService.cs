using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBLauffMasterService : BaseService<DIBLauffMaster, ViewDIBLauffMasterVM, CreateDIBLauffMasterVM, EditDIBLauffMasterVM>, IDIBLauffMasterService
    {
        /// <summary>
        /// Stored in FrameSize to mark that the motor has no frame size. DIBRService drops rows
        /// that carry this marker.
        /// </summary>
        public const string NoCombination = "NO COMBINATION SELECTED";

        public DIBLauffMasterService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// This is the set frame size of the motor's lowest-Id live row, or null where none is set.
        /// </summary>
        public Task<string> GetFramSize(DIBViewDetailsVM dIBViewDetailsVM)
        {
            return Task.FromResult(_unitOfWork.GetRepository<DIBMO>().Query()
                .Where(x => x.MotorId == dIBViewDetailsVM.MainGroup3Id && x.FrameSize != null && x.IsActive && !x.IsDelete)
                .OrderBy(x => x.Id).Select(x => x.FrameSize).FirstOrDefault());
        }

        public async Task<List<DIBLauffMasterVM>> GetPartList(DIBViewDetailsVM choice)
        {
            string frameSize = await GetFramSize(choice);
            if (frameSize == null)
            {
                // A single marker row stands in for the missing frame size, so the result is never
                // empty.
                return new List<DIBLauffMasterVM> { new DIBLauffMasterVM { FrameSize = NoCombination } };
            }
            // ToList runs the database part first. Fits then runs in memory, so its
            // case-insensitive comparison is never translated to SQL.
            var parts = _repository.Query().Where(x => x.FrameSize == frameSize && x.IsActive && !x.IsDelete).OrderBy(x => x.Id).ToList()
                .Where(x => Fits(x.HRPosition, choice.HRPosition) && Fits(x.CableEntry, choice.CableEntry) && Fits(x.TF, choice.TF)
                    && Fits(x.TW, choice.TW) && Fits(x.Flange, choice.Flange) && Fits(x.IP, choice.IP) && Fits(x.C, choice.C));
            return _mapper.Map<List<DIBLauffMasterVM>>(parts);
        }

        /// <summary>
        /// An empty column fits every choice. Otherwise the texts must match, ignoring case.
        /// </summary>
        private static bool Fits(string column, string chosen)
        {
            return string.IsNullOrEmpty(column) || string.Equals(column, chosen, StringComparison.OrdinalIgnoreCase);
        }
    }
}
