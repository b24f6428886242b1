/*
 * Shows a privacy policy in a web view: each time the page appears, the resolved view model is
 * initialized, then the browser loads the user's configured address or a fixed default.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.PrivacyPolicy;

namespace AltaTix.Core.Forms.Pages.PrivacyPolicy
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyPage : BaseContentPage
    {
        public PrivacyPolicyViewModel ViewModel => BindingContext as PrivacyPolicyViewModel;

        public PrivacyPolicyPage(IResolver resolver)
        {
            InitializeComponent();
            BindingContext = resolver.Get<PrivacyPolicyViewModel>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited first so the browser refresh runs only after initialization finishes.
            await ViewModel.Initialize();

            RefreshBrowser();
        }

        private void RefreshBrowser()
        {
            string url = ViewModel.AuthService.CurrentUser.AppSettings.PrivacyPolicyUrl;
            // A null or empty setting falls back to the built-in address.
            Browser.Source = url.IsNullOrEmpty() ? "https://www.vendor.example/about/privacy-policy/" : url;
        }

    }
}
