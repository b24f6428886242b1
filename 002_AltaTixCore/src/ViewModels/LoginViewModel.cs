/*
 * Backs the login page. It holds the typed username and password, reports the app version and
 * whether a custom login message exists, and turns the auth service's result code into a
 * LoginResult the page acts on. TryLogin checks the fields locally, then awaits Authenticate,
 * optionally behind a loading popup. Codes it does not map are shown in an error dialog before
 * Failed is returned.
 */
using System.Threading.Tasks;
using UMS;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.Services;
using AltaTix.Core.ViewModels.Base;
using Xamarin.Forms;

namespace AltaTix.Core.ViewModels
{
    /// <summary>
    /// The login form: signs in through the auth service and tells the page what went wrong.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// InvalidUsername and InvalidPassword come from the empty-field checks alone.
        /// InvalidCredentials, ChangePassword and Success mirror server codes, and Failed means an
        /// error dialog has already been shown.
        /// </summary>
        public enum LoginResult
        {
            Success,
            InvalidUsername,
            InvalidPassword,
            InvalidCredentials,
            ChangePassword,
            Failed
        }

        private string username;
        private string password;
        private bool hasCustomMessage;
        private string appVersion;

        public LoginViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public string Username
        {
            get => username;
            set
            {
                // Equal values are ignored, so bindings that write back the same text raise no
                // extra change events.
                if (username == value) return;
                username = value;
                OnPropertyChanged();
            }
        }

        public string Password
        {
            get => password;
            set
            {
                if (password == value) return;
                password = value;
                OnPropertyChanged();
            }
        }

        public bool HasCustomMessage
        {
            get => hasCustomMessage;
            private set
            {
                hasCustomMessage = value;
                OnPropertyChanged();
            }
        }

        public string AppVersion
        {
            get => appVersion;
            private set
            {
                appVersion = value;
                OnPropertyChanged();
            }
        }

        protected override Task Init()
        {
            // True only when the translation for that key has visible text, so a blank or
            // whitespace translation hides the message.
            HasCustomMessage = !string.IsNullOrWhiteSpace(Translate("LoginCustomMessage"));
            // Shown as the version followed by the build in parentheses.
            AppVersion = $"{DeviceInfo.AppVersion} ({DeviceInfo.BuildVersion})";
            return Task.CompletedTask;
        }

        /// <summary>
        /// Empty fields are refused before the server is asked. On success the auth service swaps
        /// the app's page; with <paramref name="silent"/> no loading popup is shown meanwhile.
        /// </summary>
        public async Task<LoginResult> TryLogin(bool silent)
        {
            if (Username.IsNullOrEmpty())
                return LoginResult.InvalidUsername;
            if (Password.IsNullOrEmpty())
                return LoginResult.InvalidPassword;

            // The authentication task is started once here and only awaited below, either directly
            // or wrapped by LongRunLoading, so silent mode changes only the popup, not the call.
            var login = AuthService.Authenticate(Username, Password, DeviceInfo.DeviceId, DeviceInfo.DeviceName);
            var code = await (silent ? login : TaskHelper.LongRunLoading(login, this, 300));
            switch (code)
            {
                case UMSExceptionCode.Success:
                    return LoginResult.Success;
                case UMSExceptionCode.InvalidCredentials:
                    return LoginResult.InvalidCredentials;
                case UMSExceptionCode.PasswordChangeRequired:
                    return LoginResult.ChangePassword;
                default:
                    // The code's general enum name is used as the dialog text, so any unmapped
                    // code still tells the user which case occurred.
                    await ShowDialogBox(new TranslationString(code.ToString("G"), true), "Error", "Ok");
                    return LoginResult.Failed;
            }
        }

        /// <summary>
        /// The hidden info box: app version, device id, customer id and server address.
        /// </summary>
        public Task ShowAppInfo()
        {
            // When the current application is not that app type, customer is null and prints as
            // empty in the info text.
            var customer = (Application.Current as Forms.AltaTix)?.GetCustomerId();
            var info = $"Version: {AppVersion}\nDevice: {DeviceInfo.DeviceId}\nCustomer: {customer}\nServer: {GlobalConfig.Config.Uri}";
            return ShowDialogBox(new TranslationString(info, true), "Info", "Ok");
        }

        /// <summary>
        /// Signs in with a token already issued by the server (test hook).
        /// </summary>
        public Task LoginWithToken(string token) => ((AuthService)AuthService).LoginFetchAndJump(token);
    }
}
