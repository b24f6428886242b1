/*
 * Lists the user's parking settings and opens a registration page for the one chosen. The
 * constructor takes the view model from the resolver, and it is initialized each time the page
 * gains focus. On the first focus only, a single saved setting opens its registration page with no
 * tap. Taps and that automatic path both go through ShowParkingRegistrationPage, which picks a
 * view model by parking system type before pushing the page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UMS.Common;
using UMS.Data.Models;
using UMS.Data.Models.Parking;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Parking;
using AltaTix.LocalizationResources;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.Parking
{
    public partial class ParkingPage : BaseContentPage
    {
        private readonly IResolver resolver;

        /// <summary>
        /// Set false after the first focus, so the iOS layout nudge and the single-setting
        /// auto-open run once per page instance.
        /// </summary>
        private bool initialAppear = true;

        public ParkingPage(IResolver resolver)
        {
            this.resolver = resolver;

            this.InitializeComponent();

            this.BindingContext = this.resolver.Get<ParkingViewModel>();
        }

        protected override async void OnFocused()
        {
            base.OnFocused();

            // Awaited before the checks below so that UserSettings holds the loaded data when it
            // is counted.
            await ViewModel.Initialize();

            // Workaround for inconsistent layout after view is set to not visible in iOS and back visible using Settings.
            if (!initialAppear) return;

            initialAppear = false;
            if (Device.RuntimePlatform == Device.iOS)
            {
                // After a short pause, a throwaway item is added and removed at once. This makes
                // the collection raise change notifications, so the list lays out again while its
                // contents end up unchanged.
                await Task.Delay(200);
                var item = new ParkingUserSettingNew();
                ViewModel.UserSettings.Add(item);
                ViewModel.UserSettings.Remove(item);
            }
            // With exactly one setting the list is skipped; with zero or several the user picks.
            if (ViewModel.UserSettings.Count == 1)
            {
                await ShowParkingRegistrationPage(ViewModel.UserSettings[0]);
            }
        }

        public ParkingViewModel ViewModel => this.BindingContext as ParkingViewModel;

        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as ParkingUserSettingNew;
            if (item == null)
            {
                return;
            }

            // Clears the highlight so the row does not stay selected after navigating back.
            LstParkings.SelectedItem = null;

            AltaTix.LogAnalytic("Parking Item selected", new Dictionary<string, string> { { "Parking type", item.SystemType.ToString("G") } });

            await ShowParkingRegistrationPage(item);
        }

        private async Task ShowParkingRegistrationPage(ParkingUserSettingNew item)
        {
            var parkingRegistrationPage = resolver.Get<ParkingRegistrationPage>();
   
            // NationalParkings and Apcoa each get a fresh ParkingUserSetting whose own settings id
            // is taken from ParkingPlaces_ID. Any other type passes the tapped item itself to
            // NewParkingViewModel.
            switch (item.SystemType)
            {
                case UMS.Common.Parking.NationalParkings:
                    var parkzoneVm = resolver.Get<ParkzoneViewModel>();
                    parkzoneVm.UserSetting = new ParkingUserSetting { Description = item.Description, ParkZoneSettingsId = item.ParkingPlaces_ID };
                    parkingRegistrationPage.BindingContext = parkzoneVm;
                    break;
                case UMS.Common.Parking.Apcoa:
                    var apcoaVm = resolver.Get<ApcoaViewModel>();
                    apcoaVm.UserSetting = new ParkingUserSetting { Description = item.Description, ApcoaSettingsId = item.ParkingPlaces_ID };
                    parkingRegistrationPage.BindingContext = apcoaVm;
                    break;
                default:
                    var vm = resolver.Get<NewParkingViewModel>();
                    vm.UserSetting = item;
                    parkingRegistrationPage.BindingContext = vm;
                    break;
            }

            await Navigation.PushAsync(parkingRegistrationPage);
        }
    }
}
