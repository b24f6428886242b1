using System;
using System.Linq;
using AltaTix.Core.Helpers;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Dialogs
{
    /// <summary>
    /// Asks once whether the app may collect usage data and stores the answer in
    /// Settings.CollectAnalytics. Closing it without an answer leaves the setting unset, so it is
    /// asked again next time.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectAnalyticsDialog : PopupPage
    {
        public CollectAnalyticsDialog()
        {
            InitializeComponent();
        }

        private void BtnYes_OnClicked(object sender, EventArgs e) => Choose(true);

        private void BtnNo_OnClicked(object sender, EventArgs e) => Choose(false);

        private async void Choose(bool collect)
        {
            Settings.CollectAnalytics = collect;
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
