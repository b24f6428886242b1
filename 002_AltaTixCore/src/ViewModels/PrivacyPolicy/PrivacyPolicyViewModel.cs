using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.PrivacyPolicy
{
    /// <summary>
    /// The privacy policy page reads the address from the signed-in user's app settings.
    /// </summary>
    public class PrivacyPolicyViewModel : BaseViewModel
    {
        public PrivacyPolicyViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }
    }
}
