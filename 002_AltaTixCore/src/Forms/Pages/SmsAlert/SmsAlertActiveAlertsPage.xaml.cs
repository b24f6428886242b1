/*
 * Code-behind for a compiled XAML page whose close button dismisses it from the modal navigation
 * stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.SmsAlert
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsAlertActiveAlertsPage : ContentPage
    {
        public SmsAlertActiveAlertsPage()
        {
            InitializeComponent();
        }

        private async void BtnClose_OnClicked(object sender, EventArgs e)
        {
            // Pops whatever modal page is topmost, which is this page only when it was shown
            // modally.
            await Navigation.PopModalAsync();
        }
    }
}
