using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class ConfigureTagContentService : BaseService<ConfigureTagContent, ConfigureTagContentByIdVM, EditConfigureTagContentVM, EditConfigureTagContentVM>, IConfigureTagContentService
    {
        public ConfigureTagContentService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// The file path is set in a second change after the edit, and only when one is given. An
        /// empty path keeps the stored one.
        /// </summary>
        public async Task Modify(EditConfigureTagContentVM editVM, int? userId, string filePath)
        {
            await Modify(editVM, userId);
            if (!string.IsNullOrEmpty(filePath))
            {
                await Change(editVM.Id, x => x.FilePath = filePath);
            }
        }
    }
}
