using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterHSNCodesXMLService : BaseService<MasterHSNCodesXML, ViewMasterHSNCodesXMLVM, CreateMasterHSNCodesXMLVM, EditMasterHSNCodesXMLVM>, IMasterHSNCodesXMLService
    {
        public MasterHSNCodesXMLService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<List<ViewMasterHSNCodesXMLVM>> GetHSNDetailByTypeAndCode(string type, string hsnCode)
        {
            // Any type starting with "german", in any letter case, matches German codes. Every
            // other type matches Indian codes. A null type throws here.
            bool german = type.StartsWith("german", StringComparison.OrdinalIgnoreCase);
            var list = _repository.Query().Where(x => !x.IsDelete && x.IsActive && (german ? x.GermanCode == hsnCode : x.IndianCode == hsnCode)).ToList();
            // No match gives null rather than an empty list, so callers must test for null.
            return Task.FromResult(list.Count == 0 ? null : _mapper.Map<List<ViewMasterHSNCodesXMLVM>>(list));
        }
    }
}
