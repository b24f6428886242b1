using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Absence;

namespace AltaTix.Core.ViewModels.CallInSick
{
    /// <summary>
    /// A student reports being sick today, with a message, to the school and/or Elevplan, inside the school's time window.
    /// </summary>
    public class CallInSickViewModel : BaseViewModel
    {
        private CallInSickSettings settings;
        private bool schoolChecked;
        private bool elevplanChecked;
        private string message;

        public CallInSickViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public string Day => Time.Now.GetUmsDateString();

        /// <summary>The school takes the report in both places, so the student chooses.</summary>
        public bool ShowCheckBox => settings?.School == true && settings.Elevplan;

        /// <summary>The app's clock is inside the school's window (read again when the page re-raises it).</summary>
        public bool CanCallInSick => settings != null && Time.Now.TimeOfDay >= settings.From && Time.Now.TimeOfDay < settings.To;

        public string Rules => settings?.Rules;

        public bool SchoolChecked
        {
            get => schoolChecked;
            set
            {
                schoolChecked = value;
                OnPropertyChanged();
            }
        }

        public bool ElevplanChecked
        {
            get => elevplanChecked;
            set
            {
                elevplanChecked = value;
                OnPropertyChanged();
            }
        }

        public string Message
        {
            get => message;
            set
            {
                message = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Loads the rules and window; the targets start checked on the first load.</summary>
        protected override async Task Init()
        {
            if (!ReadyToRunWebservice()) return;
            var response = await WebService.GetCallInSickSettings();
            if (!LoadFirstStage(response.StatusCode)) return;
            var first = settings == null;
            settings = response.GetModel<CallInSickSettings>();
            if (first)
            {
                SchoolChecked = settings.School;
                ElevplanChecked = settings.Elevplan;
            }

            OnPropertyChanged(nameof(Day));
            OnPropertyChanged(nameof(ShowCheckBox));
            OnPropertyChanged(nameof(CanCallInSick));
            OnPropertyChanged(nameof(Rules));
        }

        /// <summary>Sends the report; true when the server took it.</summary>
        public async Task<bool> Submit()
        {
            if (!CanCallInSick) return false;
            var school = SchoolChecked && settings.School;
            var elevplan = ElevplanChecked && settings.Elevplan;
            if (!school && !elevplan)
            {
                await ShowDialogBox("CallInSickNoTarget", "Error", "Ok");
                return false;
            }

            var response = await ShowLoadingFor(() => WebService.CallInSick(Message, school, elevplan), 300);
            if (!response.StatusCode.IsSuccessful())
            {
                await ShowDialogBox("CallInSickFailed", "Error", "Ok");
                return false;
            }

            ShowToast("CallInSickSent", ToastLevel.Success);
            Message = null;
            return true;
        }
    }
}
