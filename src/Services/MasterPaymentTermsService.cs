using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterPaymentTermsService : BaseService<MasterPaymentTerm, ViewMasterPaymentTermsVM, CreateMasterPaymentTermsVM, EditMasterPaymentTermsVM>, IMasterPaymentTermsService
    {
        public MasterPaymentTermsService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// The active payment terms of one payment term type, by the type's stored value.
        /// </summary>
        public List<ViewMasterPaymentTermsVM> GetDataByPaymentTermType(string paymentTermType)
        {
            // The type value must match as stored, and an unknown type gives an empty list.
            // Ordering by Id keeps the list order the same on every call.
            return _mapper.Map<List<ViewMasterPaymentTermsVM>>(_repository.Query()
                .Where(x => x.SeedingPaymentTermTypeValue == paymentTermType && x.IsActive && !x.IsDelete).OrderBy(x => x.Id).ToList());
        }
    }
}
