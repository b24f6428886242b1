/*
 * Saves the menu types on the device, reloads them and says whether saved ones exist.
 */
using System.Threading.Tasks;
using UMS.Common.App;

namespace AltaTix.Core.Interfaces.Services
{
    public interface ILocalMenuService
    {
        Task<MenuType[]> LoadItems();

        Task SaveItems(MenuType[] menuItems);

        Task<bool> HasLocalCollection();
    }
}
