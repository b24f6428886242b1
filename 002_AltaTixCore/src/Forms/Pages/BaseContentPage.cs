/*
 * Base page that applies the iOS safe area and the theme background, then tells the bound
 * BaseViewModel and subclasses, through OnFocused and OnUnfocused, when the page appears or
 * disappears.
 */
using System.Threading.Tasks;
using AltaTix.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace AltaTix.Core.Forms.Pages
{
    public class BaseContentPage : ContentPage
    {
        public BaseContentPage()
        {
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ThemeBackground"];
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The focus calls run 500 ms after appearing, while OnDisappearing notifies without
            // delay.
            await Task.Delay(500);
            (BindingContext as BaseViewModel)?.Focused();
            OnFocused();
        }

        protected override void OnDisappearing()
        {
            (BindingContext as BaseViewModel)?.Unfocused();
            OnUnfocused();
            base.OnDisappearing();
        }

        protected virtual void OnFocused() { }
        protected virtual void OnUnfocused() { }
    }
}
