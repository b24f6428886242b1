/*
 * Code-behind for a page that sends an SMS through its bound view model and, when sending
 * succeeds, returns to the root page and opens the main menu.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AltaTix.Core.Forms.Extensions;
using AltaTix.Core.Forms.Pages.Main;
using AltaTix.Core.ViewModels.Sms;
using System.Threading.Tasks;

namespace AltaTix.Core.Forms.Pages.SmsSend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsSendExtraPage : BaseContentPage
    {
        public SmsSendExtraPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the binding context is some other type.
        /// </summary>
        public SmsSendViewModel ViewModel => BindingContext as SmsSendViewModel;
        
        async void BtnSend_OnClicked(object sender, EventArgs e)
        {
            // Nothing happens on a false result, so the page stays open.
            if (await ViewModel.SendMessage())
            {
                await Task.Delay(500);
                // The menu opens only when the app's main page is a MainPage; otherwise the
                // null-conditional skips the call.
                await Navigation.PopToRootAsync();
                (Application.Current.MainPage as MainPage)?.OpenMenu();
            }
        }
    }
}
