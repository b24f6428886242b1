using System;
using UMS.Common.App;
using AltaTix.Core.Interfaces;

namespace AltaTix.Core.ViewModels.Menu
{
    /// <summary>
    /// One entry of the side menu; an entry without a page type is Log out.
    /// </summary>
    public class MenuWrapper
    {
        public MenuWrapper(ITranslator translator, string textKey, string iconPath, Type pageType = null, MenuType? type = null)
        {
            DisplayText = translator.GetText(textKey);
            Icon = iconPath;
            PageType = pageType;
            Type = type;
        }

        public string DisplayText { get; }

        public string Icon { get; }

        public Type PageType { get; }

        public MenuType? Type { get; }
    }
}
