/*
 * Supplies the base parking view model with the id and description of one user setting of the
 * newer kind. The caller assigns UserSetting, and both values read it on each access.
 */
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Parking;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;

namespace AltaTix.Core.ViewModels.Parking
{
    /// <summary>
    /// Registrations in any other parking system, given by its user setting.
    /// </summary>
    public class NewParkingViewModel : BaseParkingViewModel
    {
        public NewParkingViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public ParkingUserSettingNew UserSetting { get; set; }

        /// <summary>
        /// With no setting assigned yet, the id falls back to 0.
        /// </summary>
        protected override int SettingsId => UserSetting?.ParkingPlaces_ID ?? 0;

        protected override string Description => UserSetting?.Description;
    }
}
