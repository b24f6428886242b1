/*
 * Drives the first step of sending an SMS, choosing activities. The view model is resolved once in
 * the constructor and initialized on every appearance, and Continue pushes a students page bound
 * to that same instance so its selections carry forward.
 */
using System;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Sms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.SmsSend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsSendActivitiesPage
    {
        private readonly IResolver resolver;

        public SmsSendActivitiesPage(IResolver resolver)
        {
            this.resolver = resolver;

            InitializeComponent();

            BindingContext = resolver.Get<SmsSendViewModel>();
        }

        public SmsSendViewModel ViewModel => BindingContext as SmsSendViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including when returning from the students page.
            await ViewModel.Initialize();
        }

        private async void BtnContinue_OnClicked(object sender, EventArgs e)
        {
            // Forms 5 makes ToolbarItem.IsEnabled read-only, so HasSelectedSchemas is checked here.
            if (!ViewModel.HasSelectedSchemas) return;
            var page = resolver.Get<SmsSendStudentsPage>();
            // Sharing the instance hands the selected schemas to the next page.
            page.BindingContext = ViewModel;

            await this.Navigation.PushAsync(page);
        }

        private void LstActivities_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // Clearing the selection fires this handler again with null, which the check
                // skips.
                LstActivities.SelectedItem = null;
            }
        }
    }
}
