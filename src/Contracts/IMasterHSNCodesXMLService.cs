using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterHSNCodesXMLService : IBaseService<MasterHSNCodesXML, ViewMasterHSNCodesXMLVM, CreateMasterHSNCodesXMLVM, EditMasterHSNCodesXMLVM>
    {
        /// <summary>The active codes whose German code (type German) or else Indian code is the one given; null where none.</summary>
        Task<List<ViewMasterHSNCodesXMLVM>> GetHSNDetailByTypeAndCode(string type, string hsnCode);
    }
}
