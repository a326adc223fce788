using AutoMapper;
using Contract.Common;
using Contracts;
using Entities.Models;
using Entities.ViewModel;

namespace Services
{
    /// <summary>
    /// Reads menus through their role links. It has no base service and writes nothing.
    /// </summary>
    public class MenuService : IMenuService
    {
        private readonly IRepository<Menu> _menuRepository;
        private readonly IRepository<RoleMenu> _roleMenuRepository;
        private readonly IMapper _mapper;

        public MenuService(IUnitOfWork unitOfWork, IMapper mapper)
        {
            _menuRepository = unitOfWork.GetRepository<Menu>();
            _roleMenuRepository = unitOfWork.GetRepository<RoleMenu>();
            _mapper = mapper;
        }

        /// <summary>
        /// The menu entries that the role sees, in their order.
        /// </summary>
        public List<MenuView> GetMasterMenuData(int roleId)
        {
            // Each RoleMenu row of the role yields its menu, so a duplicated link lists the menu
            // twice. Entries are sorted by SortOrder alone.
            var menus = from menu in _menuRepository.Query()
                        join roleMenu in _roleMenuRepository.Query() on menu.Id equals roleMenu.MenuId
                        where roleMenu.RoleId == roleId
                        orderby menu.SortOrder
                        select menu;
            return _mapper.Map<List<MenuView>>(menus.ToList());
        }
    }
}
