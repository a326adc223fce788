using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterContainerNumberService : IExcelMasterService<MasterContainerNumber, ViewMasterContainerNumberVM, CreateMasterContainerNumberVM, EditMasterContainerNumberVM>
    {
    }
}
