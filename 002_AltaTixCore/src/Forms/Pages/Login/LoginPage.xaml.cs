/*
 * Login screen that gets its view model from the injected resolver, initializes it each time the
 * page appears, and turns each login result into feedback. A failed field shakes, or the
 * change-password page is pushed. The login button stays disabled while an attempt runs. A counter
 * shared by the version label and logo handlers opens app info after a hidden tap sequence.
 */
using System;
using System.Threading.Tasks;
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.Forms.Pages.ChangePassword;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BaseContentPage
    {
        private readonly IResolver resolver;

        /// <summary>
        /// Holds progress through the hidden tap sequence and only ever takes the values 0, 1 or 2.
        /// </summary>
        private int counter = 0;

        public LoginPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // ViewModel casts this binding context back, so it yields null if the context is
            // replaced by another type.
            BindingContext = this.resolver.Get<LoginViewModel>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including when returning from a pushed page.
            await ViewModel.Initialize();
        }

        public LoginViewModel ViewModel => BindingContext as LoginViewModel;

        async void BtnLogin_OnClicked(object sender, EventArgs e)
        {
            // Blocks double submission; TxtPassword_OnCompleted also checks this flag before
            // submitting.
            BtnLogin.IsEnabled = false;

            switch (await ViewModel.TryLogin(false))
            {
                case LoginViewModel.LoginResult.Success:
                    // Success returns early, so the button is left disabled.
                    return;
                case LoginViewModel.LoginResult.InvalidUsername:
                    await TxtUsername.AnimateShake(20, 500);
                    break;
                case LoginViewModel.LoginResult.InvalidPassword:
                    await TxtPassword.AnimateShake(20, 500);
                    break;
                case LoginViewModel.LoginResult.InvalidCredentials:
                    await Task.WhenAll(TxtUsername.AnimateShake(20, 500), TxtPassword.AnimateShake(20, 500));
                    break;
                case LoginViewModel.LoginResult.ChangePassword:
                    await Navigation.PushAsync(resolver.Get<ChangePasswordPage>());
                    break;   
            }

            // Reached for every non-success result, after the shake or the page push has
            // completed.
            BtnLogin.IsEnabled = true;
        }

        void TxtUsername_OnCompleted(object sender, EventArgs e)
        {
            TxtPassword.Focus();
        }

        void TxtPassword_OnCompleted(object sender, EventArgs e)
        {
            // Only auto-submits when both fields have text and no attempt is running (the button
            // is enabled). Otherwise the Enter key does nothing.
            if (!BtnLogin.IsEnabled || ViewModel.Username.IsNullOrEmpty() || ViewModel.Password.IsNullOrEmpty())
                return;

            BtnLogin_OnClicked(sender, e);
        }

        private async void Version_OnTapped(object sender, EventArgs e)
        {
            // Example: version tap (0→1), logo tap (1→2), then version tap (2→0) shows app info; a
            // version tap at 1 resets to 0.
            switch (counter)
            {
                case 0:
                    this.counter++;
                    break;
                case 2:
                    this.counter = 0;
                    await ViewModel.ShowAppInfo();
                    break;
                default:
                    this.counter = 0;
                    return;
            }
        }

        private void Logo_OnTapped(object sender, EventArgs e)
        {
            // Only advances from step 1; a logo tap at any other point restarts the sequence.
            if (this.counter == 1)
            {
                this.counter++;
                return;
            }
            this.counter = 0;
        }
    }
}
