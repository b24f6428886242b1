namespace AltaTix.Core.Forms.Pages.SmsSend
{
    using System;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using ViewModels.Sms;

    using Interfaces;

    /// <summary>
    /// A page that allows users to choose users to send an sms to.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsSendStudentsPage
    {
        /// <summary>
        /// Holds a reference to the dependency injection resolver.
        /// </summary>
        private readonly IResolver resolver;
        /// <summary>
        /// Constructs a new instance of <see cref="SmsSendStudentsPage"/>.
        /// </summary>
        /// <param name="resolver">A reference to the dependency injection resolver.</param>
        public SmsSendStudentsPage(IResolver resolver)
        {
            this.resolver = resolver;
            // The resolver is stored first so it is set before any handler wired by the XAML can
            // run.
            this.InitializeComponent();
        }

        /// <summary>
        /// Abstracts away binding to the view model.
        /// </summary>
        public SmsSendViewModel ViewModel => this.BindingContext as SmsSendViewModel;

        /// <inheritdoc />
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including coming back from the write-message page, so the
            // list is fetched again each time.
            await this.ViewModel.FetchStudents();
        }

        /// <summary>
        /// User can proceed to <see cref="SmsSendWriteMessagePage"/> to write the message.
        /// </summary>
        /// <param name="sender">The object that sent this event.</param>
        /// <param name="e">Any data associated with this event.</param>
        private async void BtnContinue_OnClicked(object sender, EventArgs e)
        {
            // Forms 5 makes ToolbarItem.IsEnabled read-only, so HasCheckedSelectedStudents is checked here.
            if (!this.ViewModel.HasCheckedSelectedStudents) return;
            var page = this.resolver.Get<SmsSendWriteMessagePage>();
            // The write-message page shares this view model, so the students ticked here are the
            // ones it sends to.
            page.BindingContext = this.ViewModel;
            await this.Navigation.PushAsync(page);
        }

        /// <summary>
        /// The user has selected an user for the sms
        /// We will deselect it from the list since it will still be selected and checked 
        /// and reopening the list would be reselecting it.
        /// </summary>
        /// <param name="sender">The object that sent this event.</param>
        /// <param name="e">Any data associated with this event.</param>
        private void LstStudents_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // Clearing the selection re-raises ItemSelected with a null item; the null check
                // stops that second event from looping back here. Ticking is done by each row's
                // switch, so list selection only needs clearing.
                this.LstStudents.SelectedItem = null;
            }
        }
    }
}
