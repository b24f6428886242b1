/*
 * Binds the page to a resolved SettingsViewModel, removes the feedback cell when the view model
 * hides it, and initialises the view model each time the page appears. Taps on menu order,
 * changelog and privacy policy push pages resolved through the stored resolver; a feedback tap
 * opens the view model's dialog.
 */
using System;
using AltaTix.Core.Forms.Pages.Changelog;
using AltaTix.Core.Forms.Pages.PrivacyPolicy;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Settings;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Settings
{
    /// <summary>
    /// Analytics switch, feedback, menu order, changelog and privacy policy.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : BaseContentPage
    {
        private readonly IResolver resolver;

        public SettingsPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
            BindingContext = resolver.Get<SettingsViewModel>();
            // ShowFeedbackButton is read only here, at construction, so a later change to it does
            // not bring the removed cell back.
            if (!ViewModel.ShowFeedbackButton)
                SectionSettings.Remove(CellFeedback);
        }

        public SettingsViewModel ViewModel => BindingContext as SettingsViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Unlike SettingsMenuOrderPage, there is no HasInitialized guard, so Initialize runs
            // again each time a pushed settings page is popped and this page reappears.
            await ViewModel.Initialize();
        }

        private async void MenuOrder_OnTapped(object sender, EventArgs e) =>
            await Navigation.PushAsync(resolver.Get<SettingsMenuOrderPage>());

        private async void Feedback_OnTapped(object sender, EventArgs e) => await ViewModel.OpenFeedbackDialog();

        private async void Changelog_OnTapped(object sender, EventArgs e) =>
            await Navigation.PushAsync(resolver.Get<ChangelogPage>());

        private async void PrivacyPolicy_OnTapped(object sender, EventArgs e) =>
            await Navigation.PushAsync(resolver.Get<PrivacyPolicyPage>());
    }
}
