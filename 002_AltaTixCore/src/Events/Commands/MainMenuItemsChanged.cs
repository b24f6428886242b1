using System.Collections.Generic;
using UMS.Common.App;

namespace AltaTix.Core.Events.Commands
{
    /// <summary>
    /// Sent when the user has saved a new main menu order.
    /// </summary>
    public class MainMenuItemsChanged
    {
        public MainMenuItemsChanged(List<MenuType> items)
        {
            Items = items;
        }

        public List<MenuType> Items { get; }
    }
}
