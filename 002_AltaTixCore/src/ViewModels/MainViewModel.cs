using System;
using System.Linq;
using System.Threading.Tasks;
using UMS.Common.App;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;
using Xamarin.Forms;

namespace AltaTix.Core.ViewModels
{
    /// <summary>
    /// The shell: which page the menu opens first and which page a menu type opens.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        private readonly IMenuService menuService;
        private readonly IResolver resolver;

        public MainViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache, IMenuService menuService, IResolver resolver)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
            this.menuService = menuService;
            this.resolver = resolver;
        }

        /// <summary>
        /// The page of the first menu entry the user may open.
        /// </summary>
        public async Task<Page> GetDefaultView()
        {
            var type = (await menuService.CreateMenuItems()).FirstOrDefault(i => i.PageType != null)?.PageType;
            return type == null ? null : resolver.Get<Page>(type);
        }

        /// <summary>
        /// Null when the menu type is not in the user's menu.
        /// </summary>
        public async Task<Type> GetViewFor(MenuType menuType) =>
            (await menuService.CreateMenuItems()).FirstOrDefault(i => i.Type == menuType)?.PageType;
    }
}
