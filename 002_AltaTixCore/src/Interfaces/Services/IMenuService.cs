/*
 * Builds the wrapped menu entries and loads or saves the ordered menu types for the menu.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UMS.Common.App;
using AltaTix.Core.ViewModels.Menu;

namespace AltaTix.Core.Interfaces.Services
{
    public interface IMenuService
    {
        Task<MenuWrapper[]> CreateMenuItems();

        Task<IEnumerable<MenuType>> LoadItems();

        Task SaveItems(IEnumerable<MenuType> items);
    }
}
