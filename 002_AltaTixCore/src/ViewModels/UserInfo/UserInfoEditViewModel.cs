/*
 * Copies a user info item and the school's settings into editable properties, and fetches the
 * user's picture. The user can then remove the picture or pick a picture privacy, after which the
 * values are validated and saved. Init must run first: until then original and settings are empty
 * defaults, so every AllowEdit flag reads from a blank settings object. ChangesMade compares the
 * current values with the copy kept in original. Saving sends the user info first and removes the
 * picture only if that call succeeded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.UserInfo
{
    /// <summary>
    /// Edits the fields of the user's info that the school allows, checks them with
    /// <see cref="UserInfoItemValidator"/> and saves them.
    /// </summary>
    public class UserInfoEditViewModel : BaseViewModel
    {
        /// <summary>
        /// The item as loaded; it is not edited, so ChangesMade can compare against it.
        /// </summary>
        private UserInfoItem original = new UserInfoItem();
        private UserInfoSettings settings = new UserInfoSettings();
        /// <summary>
        /// Set when the user removes the picture; the removal is sent to the server only on save.
        /// </summary>
        private bool pictureRemoved;

        public UserInfoEditViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public byte[] PictureBytes { get; private set; }

        public bool SelfieEnabled => settings.SelfieEnabled;

        public string PhoneNumber { get; set; }

        public string PrivateMobilePhone { get; set; }

        public string WorkMobilePhone { get; set; }

        public string WorkPhoneNumber { get; set; }

        public string PrivateMail { get; set; }

        public string WorkMail { get; set; }

        public bool ReceiveSms { get; set; }

        public PicturePrivacySetting SelectedPrivacySetting { get; private set; }

        public bool PhoneNumberAllowEdit => settings.PhoneNumberAllowEdit;

        public bool PrivateMobilePhoneAllowEdit => settings.PrivateMobilePhoneAllowEdit;

        /// <summary>
        /// The work phone fields need both the school setting and an employee login. For other
        /// users they are not editable even when the school allows them.
        /// </summary>
        public bool WorkMobilePhoneAllowEdit => settings.WorkMobilePhoneAllowEdit && AuthService.IsEmployee;

        public bool WorkPhoneAllowEdit => settings.WorkPhoneAllowEdit && AuthService.IsEmployee;

        public bool PrivateMailAllowEdit => settings.PrivateMailAllowEdit;

        public bool WorkMailAllowEdit => settings.WorkMailAllowEdit;

        public bool PicturePrivacySettingAllowEdit => settings.PicturePrivacySettingAllowEdit;

        public bool NeverReceiveSmsAllowEdit => settings.NeverReceiveSmsAllowEdit;

        /// <summary>
        /// The phone section shows when at least one of its four fields is editable.
        /// </summary>
        public bool ShowPhoneSection => PhoneNumberAllowEdit || PrivateMobilePhoneAllowEdit || WorkMobilePhoneAllowEdit || WorkPhoneAllowEdit;

        public bool ShowMailSection => PrivateMailAllowEdit || WorkMailAllowEdit;

        /// <summary>
        /// Strings compare with null and empty treated as equal, so leaving an empty field empty is
        /// not a change.
        /// </summary>
        public bool ChangesMade =>
            pictureRemoved || ReceiveSms != original.ReceiveSms || SelectedPrivacySetting?.Value != original.PicturePrivacy ||
            !Same(PhoneNumber, original.PhoneNumber) || !Same(PrivateMobilePhone, original.PrivateMobilePhone) ||
            !Same(WorkMobilePhone, original.WorkMobilePhone) || !Same(WorkPhoneNumber, original.WorkPhoneNumber) ||
            !Same(PrivateMail, original.PrivateMail) || !Same(WorkMail, original.WorkMail);

        /// <summary>
        /// Starts editing <paramref name="item"/> under the school's <paramref name="userInfoSettings"/>.
        /// </summary>
        public async Task Init(UserInfoItem item, UserInfoSettings userInfoSettings)
        {
            // A null item or null settings give empty defaults, so the page opens blank instead of
            // failing.
            original = item ?? new UserInfoItem();
            settings = userInfoSettings ?? new UserInfoSettings();
            PhoneNumber = original.PhoneNumber;
            PrivateMobilePhone = original.PrivateMobilePhone;
            WorkMobilePhone = original.WorkMobilePhone;
            WorkPhoneNumber = original.WorkPhoneNumber;
            PrivateMail = original.PrivateMail;
            WorkMail = original.WorkMail;
            ReceiveSms = original.ReceiveSms;
            SelectedPrivacySetting = new PicturePrivacySetting(original.PicturePrivacy, TextSource);
            // Reset so that a second Init does not carry over a removal from an earlier edit.
            pictureRemoved = false;

            var picture = await WebService.GetUserPicture();
            // A failed fetch leaves no picture, which also makes EditProfilePicture return without
            // offering deletion.
            PictureBytes = LoadFirstStage(picture.StatusCode) ? picture.GetModel<byte[]>() : null;
            HasInitialized = true;
            // An empty property name asks the bindings to refresh every property at once, since
            // the assignments above raise nothing.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Offers to remove the current picture; the removal is saved with the rest.
        /// </summary>
        public async Task EditProfilePicture()
        {
            var delete = Translate("DeletePicture");
            // Returns when there is no picture (null or zero bytes), or when the user picks
            // anything other than the delete text, cancel included.
            if (!(PictureBytes?.Length > 0) || await ShowActionSheet(Translate("ChangePictureTitle"), Translate("Cancel"), delete) != delete)
                return;

            PictureBytes = null;
            pictureRemoved = true;
            OnPropertyChanged(nameof(PictureBytes));
        }

        public async Task ChangePicturePrivacy()
        {
            var options = Enum.GetValues(typeof(PicturePrivacy)).Cast<PicturePrivacy>().Select(p => new PicturePrivacySetting(p, TextSource)).ToList();
            var choice = await ShowActionSheet(Translate("ShowPictureHeader"), Translate("Cancel"), options.Select(o => o.TranslatedPicturePrivacy).ToArray());
            // The choice is matched back by its translated text. Cancelling or dismissing finds no
            // option and keeps the current setting; if two values translate alike, the first one
            // wins.
            var chosen = options.FirstOrDefault(o => o.TranslatedPicturePrivacy == choice);
            if (chosen == null)
                return;

            SelectedPrivacySetting = chosen;
            OnPropertyChanged(nameof(SelectedPrivacySetting));
        }

        /// <summary>
        /// Validates and saves; a failed check or call is shown, and false keeps the page open.
        /// </summary>
        public async Task<bool> SaveUserInfo()
        {
            // Only the first validation error is shown.
            var validation = new UserInfoItemValidator(settings, AuthService).Validate(this);
            if (!validation.IsValid)
            {
                await ShowDialogBox(validation.Errors[0].ErrorMessage, "Error", "Ok");
                return false;
            }

            // The server keeps only the fields the school lets this user edit.
            var item = new UserInfoItem
            {
                PhoneNumber = PhoneNumber,
                PrivateMobilePhone = PrivateMobilePhone,
                WorkMobilePhone = WorkMobilePhone,
                WorkPhoneNumber = WorkPhoneNumber,
                PrivateMail = PrivateMail,
                WorkMail = WorkMail,
                ReceiveSms = ReceiveSms,
                PicturePrivacy = SelectedPrivacySetting?.Value ?? original.PicturePrivacy
            };
            var response = await ShowLoadingFor(async () =>
            {
                var saved = await WebService.SaveUserInfo(item);
                // The picture is removed by saving null, and only after the info has saved. If the
                // picture call fails, its status is the one reported, while the saved info stays
                // saved.
                return pictureRemoved && saved.StatusCode.IsSuccessful() ? await WebService.SaveUserPicture(null) : saved;
            }, 300);

            if (!LoadFirstStage(response.StatusCode))
            {
                await ShowDialogBox(new TranslationString(response.StatusCode.ToString("G"), true), "Error", "Ok");
                return false;
            }

            return true;
        }

        private static bool Same(string a, string b) => (a ?? string.Empty) == (b ?? string.Empty);
    }
}
