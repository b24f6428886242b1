/*
 * Offers two ways to report sickness: for today or for a past date. Each button handler ignores
 * repeat taps with its own flag, then tints its icon and labels to the primary color. It logs an
 * analytics event naming the choice and then navigates. Today pushes the sick-call page. Past
 * pushes the absence tabbed page, initializes its view model, and selects the occurrences tab if
 * one exists.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Forms.Pages.MyAbsence;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.CallInSick {
    public partial class CallInSickChoicePage : BaseContentPage {
        private readonly IResolver resolver;
        private bool todayTapped = false;
        private bool pastTapped = false;
        public CallInSickChoicePage (IResolver resolver) {
            this.resolver = resolver;
            InitializeComponent ();
            BindingContext = resolver.Get<ViewModels.CallInSick.CallInSickChoiceViewModel> ();
        }

        private async void BtnToday_Clicked (object sender, EventArgs e) {
            // The flag is set before the animation and cleared after it, so taps that arrive while
            // the animation runs return here.
            if (todayTapped) {
                return;
            }

            todayTapped = true;
            await AnimateTap (ImgTodayIcon, LblTodayHeader, LblTodayDescription);
            todayTapped = false;

            AltaTix.LogAnalytic ("CallInSick choice", new System.Collections.Generic.Dictionary<string, string> () {
                { "Selected choice" , "Today" }
            });

            await Navigation.PushAsync (resolver.Get<CallInSickPage> (), true);
        }

        private async void BtnPast_Clicked (object sender, EventArgs e) {
            if (pastTapped) {
                return;
            }

            pastTapped = true;
            await AnimateTap (ImgPastIcon, LblPastHeader, LblPastDescription);
            pastTapped = false;

            AltaTix.LogAnalytic ("CallInSick choice", new System.Collections.Generic.Dictionary<string, string> () {
                { "Selected choice" , "Past" }
            });

            var tabbedPage = resolver.Get<MyAbsenceTabbedPage> ();
            await Navigation.PushAsync (tabbedPage, true);
            // Initialize is awaited only after the push, so the tabbed page is already on screen
            // before its data loads.
            await tabbedPage.ViewModel.Initialize ();

            // FirstOrDefault gives null when no child is an occurrences page, and the tabbed page
            // then stays on its default tab.
            var page = tabbedPage.Children.FirstOrDefault (p => p is MyAbsenceOccurrencesPage);
            if (page != null) {
                tabbedPage.CurrentPage = page;
            }
        }

        private async Task AnimateTap (Plugin.CrossPlatformTintedImage.Abstractions.TintedImage icon, Label header, Label description) {
            var color = BaseViewModel.ColorPrimary;
            // WhenAll runs the three color animations together, so the await ends when the slowest
            // one finishes. Each setter lambda writes every intermediate color back to its
            // control.
            await Task.WhenAll (new [] {
                icon.AnimateColor (icon.TintColor, color, (c) => icon.TintColor = c),
                    header.AnimateColor (header.TextColor, color, (c) => header.TextColor = c),
                    description.AnimateColor (description.TextColor, color, (c) => description.TextColor = c),
            });
        }
    }
}
