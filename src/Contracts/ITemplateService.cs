using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface ITemplateService : IBaseService<Template, DefaultTemplateVM, CreateDefaultTemplateVM, EditDefaultTemplateVM>
    {
        /// <summary>The templates of the employee that the user is.</summary>
        Task<List<DefaultTemplateVM>> GetAllData(int? userId);
        Task<List<DefaultTemplateVM>> GetDataByModule(string moduleName, int? userId);
        /// <summary>The user's default template of the module; null where there is none.</summary>
        Task<DefaultTemplateVM> GetDefaultTemplate(string moduleName, int? userId);
        /// <summary>Makes the template the user's default of the module (the others of it no longer are), or not.</summary>
        Task ToogleDefaultStatus(int id, bool isDefault, string moduleName, int? userId);
    }
}
