/*
 * Points the shared parking registration logic at one APCOA system. The id and title come from
 * UserSetting, which must be set before the page gains focus and the base class starts loading.
 */
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Parking;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;

namespace AltaTix.Core.ViewModels.Parking
{
    /// <summary>
    /// Registrations in an APCOA system, given by the older user setting.
    /// </summary>
    public class ApcoaViewModel : BaseParkingViewModel
    {
        public ApcoaViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public ParkingUserSetting UserSetting { get; set; }

        /// <summary>
        /// Zero when no user setting has been given.
        /// </summary>
        protected override int SettingsId => UserSetting?.ApcoaSettingsId ?? 0;

        /// <summary>
        /// Null here makes the base title fall back to its default.
        /// </summary>
        protected override string Description => UserSetting?.Description;
    }
}
