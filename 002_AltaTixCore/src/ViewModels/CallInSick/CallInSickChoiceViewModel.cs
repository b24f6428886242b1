using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Resources;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Interfaces;

namespace AltaTix.Core.ViewModels.CallInSick
{
    /// <summary>
    /// Call in sick today, or look back at earlier absence (My absence).
    /// </summary>
    public class CallInSickChoiceViewModel : BaseViewModel
    {
        public CallInSickChoiceViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        /// <summary>"Earlier" opens My absence, so it is offered only with My absence's licence.</summary>
        public bool ShowPastView => AuthService.HasLicense(License.Absence);

        /// <summary>Reasons can be given there only with the app-absence licence.</summary>
        public string EarlierDescription =>
            Translate(AuthService.HasLicense(License.AppAbsence) ? "EarlierDescriptionReason" : "EarlierDescription");
    }
}
