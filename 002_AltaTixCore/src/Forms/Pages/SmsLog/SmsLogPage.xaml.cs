/*
 * Resolves its view model through the resolver, reinitializes it each time the page shows, and
 * opens a detail page bound to whichever list entry is tapped.
 */
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Sms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.SmsLog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsLogPage : BaseContentPage
    {
        private readonly IResolver resolver;
        public SmsLogPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
            BindingContext = resolver.Get<SmsLogViewModel>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // This also runs when navigating back from the detail page, so the data is reloaded
            // then too.
            await ViewModel.Initialize();
        }

        public SmsLogViewModel ViewModel => BindingContext as SmsLogViewModel;

        private async void LstLogs_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item; this return
            // ends that second call.
            if (e.SelectedItem == null)
                return;
            LstLogs.SelectedItem = null;
            var mySelectedItem = (SmsLogItemsWrapper)e.SelectedItem;
            var page = resolver.Get<SmsLogItemsPage>();
            // The detail page binds straight to the tapped wrapper rather than to a view model of
            // its own.
            page.BindingContext = mySelectedItem;
            await Navigation.PushAsync(page);
        }
    }
}
