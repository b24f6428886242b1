/*
 * Checks the three password fields on the device, then sends the change for the auth service's
 * user name, with the loading popup appearing only if the call runs past 300 ms. The server's
 * status code picks the dialog the user sees.
 */
using System.Threading.Tasks;
using UMS;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.ChangePassword
{
    /// <summary>
    /// Changes the password of <see cref="IAuthService.Username"/>: the signed-in user, or the user
    /// whose login the server refused until the password is changed.
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel
    {
        public ChangePasswordViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public string RepeatPassword { get; set; }

        /// <summary>
        /// True when the server changed the password; the fields are then cleared. Every refusal is
        /// shown in a dialog.
        /// </summary>
        public async Task<bool> ChangePassword()
        {
            // Only the old and new passwords are checked for emptiness; an empty repeat is caught
            // by the mismatch test below, since "abc" != null.
            if (string.IsNullOrEmpty(OldPassword) || string.IsNullOrEmpty(NewPassword))
                return await Refuse("PasswordMissing");
            if (NewPassword != RepeatPassword)
                return await Refuse("PasswordsDoNotMatch");

            var response = await ShowLoadingFor(() => WebService.ChangePassword(AuthService.Username, OldPassword, NewPassword), 300);
            switch (response.StatusCode)
            {
                case UMSExceptionCode.Success:
                    // These are plain auto-properties that raise no change events, so clearing
                    // them needs the OnPropertyChanged(string.Empty) that follows, which tells the
                    // page every property may have changed.
                    OldPassword = NewPassword = RepeatPassword = null;
                    OnPropertyChanged(string.Empty);
                    await ShowDialogBox("PasswordChanged", "Success", "Ok");
                    return true;
                case UMSExceptionCode.InvalidCredentials:
                    return await Refuse("CurrentPasswordWrong");
                case UMSExceptionCode.InvalidRequest:
                    return await Refuse("NewPasswordInvalid");
                default:
                    // Other codes are shown by their enum name, marked raw so the translator does
                    // not treat the name as a text key.
                    await ShowDialogBox(new TranslationString(response.StatusCode.ToString("G"), true), "Error", "Ok");
                    return false;
            }
        }

        /// <summary>
        /// Always returns false, so a caller can return its result directly.
        /// </summary>
        private async Task<bool> Refuse(string key)
        {
            await ShowDialogBox(key, "Error", "Ok");
            return false;
        }
    }
}
