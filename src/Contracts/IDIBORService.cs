using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// The gear boxes; a main group 1 is a gear unit by its ORId, a main group 2 a flange.
    /// </summary>
    public interface IDIBORService : IBaseService<DIBOR, DIBORVM, CreateDIBORVM, EditDIBORVM>
    {
        Task<List<MainGroup1VM>> GetMainGroup1();
        Task<List<MainGroup2VM>> GetMainGroup2();
        Task<List<GearBoxVM>> GetGearBox(int mainGroup1Id);
    }
}
