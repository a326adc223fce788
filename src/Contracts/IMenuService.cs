using Entities.ViewModel;

namespace Contracts
{
    public interface IMenuService
    {
        /// <summary>
        /// Menus are selected by role id, not by user id.
        /// </summary>
        List<MenuView> GetMasterMenuData(int roleId);
    }
}
