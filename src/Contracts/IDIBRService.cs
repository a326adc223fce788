using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    public interface IDIBRService : IBaseService<DIBR, DIBRVM, CreateDIBRVM, EditDIBRVM>
    {
        /// <summary>The gear motors of the gear unit (and flange, where given) with the motor's power.</summary>
        Task<List<RPMVM>> GetRPM(int mainGroup1Id, string mainGroup2, int mainGroup3Id);
        /// <summary>The chosen gear motor with its motor and part list; empty where there is no such gear motor.</summary>
        Task<List<DIBTechnicalDetailsVM>> DIBViewDetails(DIBViewDetailsVM dIBViewDetailsVM);
    }
}
