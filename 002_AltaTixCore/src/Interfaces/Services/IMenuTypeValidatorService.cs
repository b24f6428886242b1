/*
 * Decides whether one menu type may be shown in the menu.
 */
using UMS.Common.App;

namespace AltaTix.Core.Interfaces.Services
{
    public interface IMenuTypeValidatorService
    {
        bool ValidMenuType(MenuType type);
    }
}
