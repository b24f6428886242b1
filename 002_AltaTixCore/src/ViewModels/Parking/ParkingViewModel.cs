/*
 * Loads the user's parking settings from the web service into an observable list, then chooses
 * between the list and the empty state by the list's count once loading has finished.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Parking;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.Parking
{
    /// <summary>
    /// The parking systems set up for the user; each opens its registration list.
    /// </summary>
    public class ParkingViewModel : BaseViewModel
    {
        public ParkingViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public ObservableCollection<ParkingUserSettingNew> UserSettings { get; } = new ObservableCollection<ParkingUserSettingNew>();

        /// <summary>
        /// Both flags wait for HasInitialized, so neither the list nor the empty state shows while
        /// loading is still under way.
        /// </summary>
        public override bool ShowView => HasInitialized && UserSettings.Count > 0;

        public override bool ShowEmptyState => HasInitialized && UserSettings.Count == 0;

        protected override async Task Init()
        {
            var response = await WebService.GetParkingUserSettings();
            // On a failed status the status name is shown in an error dialog, and the previous
            // list stays as it was.
            if (!LoadFirstStage(response.StatusCode))
            {
                await ShowDialogBox(new TranslationString(response.StatusCode.ToString("G"), true), "Error", "Ok");
                return;
            }

            // The list is cleared before filling, so a repeated Init does not append the same
            // settings twice.
            UserSettings.Clear();
            foreach (var setting in response.GetModel<List<ParkingUserSettingNew>>())
                UserSettings.Add(setting);
        }
    }
}
