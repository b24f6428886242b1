using System;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Base;
using AltaTix.Core.ViewModels.Sms;
using UMS.Data.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.SmsAlert
{
    /// <summary>
    /// The SMS alerts menu entry: pick a department, then one of its alert messages (or write one where the
    /// school allows it) to confirm on SmsAlertConfirmPage. The active alerts open from the toolbar.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsAlertDepartmentPage : BaseContentPage
    {
        private readonly IResolver resolver;

        public SmsAlertDepartmentPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
            BindingContext = resolver.Get<SmsAlertViewModel>();
        }

        public SmsAlertViewModel ViewModel => BindingContext as SmsAlertViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so an alert sent from the confirm page is listed on return.
            await ViewModel.Initialize();
        }

        private void LstDepartments_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is LstItem department)
                ViewModel.SelectedDepartment = department;
        }

        private async void LstMessages_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            LstMessages.SelectedItem = null;
            await Confirm((SmsAlertMessage)e.SelectedItem);
        }

        private async void BtnCustomMessage_OnClicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TxtCustomMessage.Text))
            {
                ViewModel.ShowToast("SmsEmptyMessageError", ToastLevel.Warning);
                return;
            }

            await Confirm(new SmsAlertMessage
            {
                LocationId = int.Parse(ViewModel.SelectedDepartment.Value),
                Title = ViewModel.Translate("SmsAlert_CustomMessage"),
                Message = TxtCustomMessage.Text
            });
        }

        private Task Confirm(SmsAlertMessage message)
        {
            ViewModel.SelectedMessage = message;
            var page = resolver.Get<SmsAlertConfirmPage>();
            page.BindingContext = ViewModel;
            return Navigation.PushAsync(page);
        }

        private async void BtnActiveAlerts_OnClicked(object sender, EventArgs e)
        {
            var page = resolver.Get<SmsAlertActiveAlertsPage>();
            page.BindingContext = ViewModel;
            // The alerts page closes itself with PopModalAsync; the navigation page shows its toolbar.
            await Navigation.PushModalAsync(new NavigationPage(page));
        }
    }
}
