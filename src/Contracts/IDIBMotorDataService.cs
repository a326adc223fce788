using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// The motor data; a main group 3 is a motor by its MotorId, a brake voltage id the row of
    /// one of its brake voltages.
    /// </summary>
    public interface IDIBMotorDataService : IBaseService<DIBMotorData, DIBMotorDataVM, CreateDIBMotorDataVM, EditDIBMotorDataVM>
    {
        /// <summary>The motors of the gear motors of the gear unit (and flange, where given), by power.</summary>
        Task<List<MainGroup3VM>> GetMainGroup3(int mainGroup1Id, string mainGroup2);
        Task<List<DIBOptionVM>> GetTBCableEntry();
        Task<List<DIBOptionVM>> GetBrakeVoltage();
        Task<List<DIBOptionVM>> GetBrakeVoltageByMainGroup3Id(int mainGroup3Id);
        Task<List<DIBOptionVM>> GetBrakeRectifier(int mainGroup3Id, int brakeVoltageId);
        Task<List<DIBOptionVM>> GetBrakeTorque(int mainGroup3Id);
    }
}
