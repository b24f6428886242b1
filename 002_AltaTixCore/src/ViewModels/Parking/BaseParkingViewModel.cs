using System.Collections.ObjectModel;
using System.Threading.Tasks;
using UMS.Data.Api;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Parking;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.Parking
{
    /// <summary>
    /// The user's car registrations in one parking system: listed on each focus, added, edited and
    /// deleted. Each server answer carries the new list.
    /// </summary>
    public abstract class BaseParkingViewModel : BaseViewModel
    {
        private bool canAdd;

        protected BaseParkingViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public ObservableCollection<BaseRegistrationWrapper> Registrations { get; } = new ObservableCollection<BaseRegistrationWrapper>();

        /// <summary>
        /// False when the system takes no more cars for this user.
        /// </summary>
        public bool CanAdd
        {
            get => canAdd;
            private set
            {
                if (canAdd == value) return;
                canAdd = value;
                OnPropertyChanged();
            }
        }

        public override string TitleTextSource => Description ?? base.TitleTextSource;

        /// <summary>
        /// The system's id on the server, from the user setting the page was opened with.
        /// </summary>
        protected abstract int SettingsId { get; }

        protected abstract string Description { get; }

        /// <summary>
        /// The registration page never calls Initialize; the list loads each time it shows.
        /// </summary>
        public override async void Focused()
        {
            base.Focused();
            await Initialize();
        }

        protected override async Task Init() => await Show(await WebService.GetParkingRegistrations(SettingsId));

        public async Task AddAction()
        {
            var plate = await AskLicensePlate(null);
            if (plate != null)
                await Show(await ShowLoadingFor(() => WebService.AddParkingRegistration(SettingsId, plate), 300));
        }

        internal async Task EditRegistration(BaseRegistrationWrapper registration)
        {
            var plate = await AskLicensePlate(registration.LicensePlate);
            if (plate != null)
                await Show(await ShowLoadingFor(() => WebService.EditParkingRegistration(SettingsId, registration.Id, plate), 300));
        }

        internal async Task DeleteRegistration(BaseRegistrationWrapper registration) =>
            await Show(await ShowLoadingFor(() => WebService.DeleteParkingRegistration(SettingsId, registration.Id), 300));

        /// <summary>
        /// Null when the user cancels or leaves the plate empty.
        /// </summary>
        private async Task<string> AskLicensePlate(string plate)
        {
            var text = await Dialogs.ShowInputDialog(Translate("LicensePlateHeader"), Description, Translate("Save"), Translate("Cancel"), "AB 12 345", plate);
            return string.IsNullOrWhiteSpace(text) ? null : text;
        }

        private async Task Show(UmsRawResponse response)
        {
            if (!LoadFirstStage(response.StatusCode))
            {
                await ShowDialogBox(new TranslationString(response.StatusCode.ToString("G"), true), "Error", "Ok");
                return;
            }

            var list = response.GetModel<ParkingRegistrations>();
            Registrations.Clear();
            foreach (var registration in list.Registrations)
                Registrations.Add(new BaseRegistrationWrapper(this, registration));
            CanAdd = list.CanAdd;
        }
    }
}
