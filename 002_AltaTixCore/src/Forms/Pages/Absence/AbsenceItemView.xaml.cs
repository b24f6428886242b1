/*
 * A card for one absence registration that loads the registration's picture once its binding
 * context becomes an AbsenceRegistrationWrap, and forwards taps to that view model. A tap on the
 * card plays a colour animation before the view model handles it, and taps that arrive meanwhile
 * are ignored.
 */
using System;
using AltaTix.LocalizationResources;
using AltaTix.Core.Helpers;
using AltaTix.Core.ViewModels.Absence;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Absence
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsenceItemView : ContentView
    {
        /// <summary>
        /// True from the start of a card tap until the view model finishes, so that overlapping
        /// taps return early.
        /// </summary>
        private bool isWorking;

        public AbsenceItemView()
        {
            InitializeComponent();
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // When the binding context is null or of another type, no picture is fetched.
            if (ViewModel == null)
                return;

            await ViewModel.FetchPicture();
        }

        public AbsenceRegistrationWrap ViewModel => BindingContext as AbsenceRegistrationWrap;

        private async void CellTapped(object sender, EventArgs e)
        {
            if (isWorking)
                return;

            // This is set before the first await, so a second tap during the animation is already
            // blocked.
            isWorking = true;

            // Animate the color of the card
            await AbsenceCardContent.AnimateColor(Color.Transparent, new Color(Color.Gray.R, Color.Gray.G, Color.Gray.B, .5), c => AbsenceCardContent.BackgroundColor = c, 200, Easing.CubicOut, Easing.CubicIn);

            // This only runs after the animation has finished.
            await ViewModel.ItemTapped();

            isWorking = false;
        }

        /// <summary>
        /// The icon handlers do not check isWorking, so they can run while a card tap is in
        /// progress.
        /// </summary>
        private async void ImgNotes_OnTapped(object sender, EventArgs e)
        {
            await ViewModel.ShowNote();
        }

        private async void ImgAbsenceReason_OnTapped(object sender, EventArgs e)
        {
            await ViewModel.ShowAbsenceReason();
        }

        private async void ImgAbsenceMessages_OnTapped(object sender, EventArgs e)
        {
            await ViewModel.ShowAbsenceMessages();
        }

        private async void GridTooLate_OnTapped(object sender, EventArgs e)
        {
            await ViewModel.TooLateTapped();
        }
    }
}
