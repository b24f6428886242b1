/*
 * Code-behind for a page where completing a slide gesture asks the bound view model to confirm,
 * then send, an SMS alert, and shows a success or failure dialog. The view model comes from
 * BindingContext, so the context must be set before the slide finishes.
 */
using System;
using AltaTix.Core.ViewModels.Sms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.SmsAlert
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsAlertConfirmPage : ContentPage
    {
        #region Constructor
        public SmsAlertConfirmPage()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        private async void Handle_SlideCompleted(object sender, EventArgs e)
        {
            bool isConfirmed = await ViewModel.ConfirmAlert();

            // If confirmation is declined, the handler ends here: nothing is sent and no dialog is
            // shown.
            if (isConfirmed == false)
            {
                return;
            }

            bool alertSent = await ViewModel.SendAlert();

            if (alertSent)
            {
                await ViewModel.ShowDialogBox("SmsAlert_SendAlertSuccess", "Success", "Continue", null);
            }
            else
            {
                await ViewModel.ShowDialogBox("SmsAlert_SendAlertFailed", "Error", "Back", null);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The as-cast yields null when BindingContext is not an SmsAlertViewModel.
        /// </summary>
        public SmsAlertViewModel ViewModel => BindingContext as SmsAlertViewModel;

        #endregion
    }
}
