/*
 * Shows the call-in-sick form. Each appearance initializes the resolved view model and then either
 * reports that calling in is not allowed now and opens the main menu, or focuses the message
 * editor.
 */
using System;
using System.Threading.Tasks;
using AltaTix.Core.Forms.Pages.Main;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.CallInSick;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.CallInSick
{
    public partial class CallInSickPage : BaseContentPage
    {
        public static bool ShowKeyboard = true;
        private bool alive = true;
        private int appearance;

        public CallInSickPage(IResolver resolver)
        {
            InitializeComponent();

            this.BindingContext = resolver.Get<CallInSickViewModel>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            alive = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            alive = true;
            // Each appearance gets its own number, so an older timer stops at its next tick. For
            // example, the second appearance sets 2, and the first timer's check of 1 == 2 fails.
            var current = ++appearance;

            // The 500 ms delay means the availability check and focus happen no sooner than half a
            // second after appearing.
            await Task.WhenAll(ViewModel.Initialize(), Task.Delay(500));

            // Re-raises CanCallInSick every minute so the switches, editor and send button
            // re-evaluate availability; the timer stops once the page has disappeared or appeared
            // again, which starts a timer of its own.
            Device.StartTimer(TimeSpan.FromMinutes(1), () =>
            {
                ViewModel.OnPropertyChanged(nameof(ViewModel.CanCallInSick));
                return alive && current == appearance;
            });

            if (!ViewModel.CanCallInSick)
            {
                await ViewModel.ShowDialogBox("CallInSickInvalidTime", "Error", "Continue", null);
                (Application.Current.MainPage as MainPage)?.OpenMenu();
                return;
            }

            if (ShowKeyboard)
            {
                TxtAbsenceMessage.Focus();
            }
        }

        public CallInSickViewModel ViewModel => BindingContext as CallInSickViewModel;

        private async void BtnSend_OnClicked(object sender, EventArgs e)
        {
            // The menu opens only when Submit reports success; otherwise the page stays open.
            if (await ViewModel.Submit())
            {
                (Application.Current.MainPage as MainPage)?.OpenMenu();
            }
        }
    }
}
