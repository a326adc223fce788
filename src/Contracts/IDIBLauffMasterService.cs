using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    public interface IDIBLauffMasterService : IBaseService<DIBLauffMaster, ViewDIBLauffMasterVM, CreateDIBLauffMasterVM, EditDIBLauffMasterVM>
    {
        /// <summary>The frame size of the chosen motor, from its motor options; null where it has none.</summary>
        Task<string> GetFramSize(DIBViewDetailsVM dIBViewDetailsVM);
        /// <summary>The parts of the frame size that fit the chosen options; where no motor with a
        /// frame size is chosen, one line whose FrameSize says so.</summary>
        Task<List<DIBLauffMasterVM>> GetPartList(DIBViewDetailsVM dIBViewDetailsVM);
    }
}
