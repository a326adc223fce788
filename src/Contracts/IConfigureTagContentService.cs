using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IConfigureTagContentService : IBaseService<ConfigureTagContent, ConfigureTagContentByIdVM, EditConfigureTagContentVM, EditConfigureTagContentVM>
    {
        /// <summary>Saves the change, with the stored file's path where it is not empty, and ends the editing.</summary>
        Task Modify(EditConfigureTagContentVM editVM, int? userId, string filePath);
    }
}
