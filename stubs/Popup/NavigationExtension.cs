// Stands in for Rg.Plugins.Popup.Extensions (INavigation.PushPopupAsync): forwards to PopupNavigation.Instance.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>
    /// Forwards to the shared popup stack, which ignores animate.
    /// </summary>
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);
    }
}
