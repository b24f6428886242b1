/*
 * Loads the user's profile, edit settings and picture from the web service in Init, and exposes
 * them as display strings and show/hide flags for the page's cards. Init stores all three
 * responses and then raises one change for every property at once. That single notification is
 * what refreshes the derived getters, since they read MyUserInfoItem, MyUserInfoSettings,
 * PictureBytes or UserCourses and raise no changes of their own. Until Init succeeds, the text
 * properties are null and every card flag and the edit button are false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.UserInfo
{
    /// <summary>
    /// The user's own info as cards (about, phone, e-mail, other, courses) and the picture.
    /// </summary>
    public class UserInfoViewModel : BaseViewModel
    {
        public UserInfoViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public UserInfoItem MyUserInfoItem { get; private set; }

        public UserInfoSettings MyUserInfoSettings { get; private set; }

        public List<UserInfoCourseWrapper> UserCourses { get; private set; } = new List<UserInfoCourseWrapper>();

        public byte[] PictureBytes { get; private set; }

        /// <summary>
        /// PictureBytes?.Length &gt; 0 is false for a null array as well as an empty one, because a
        /// lifted comparison with null yields false.
        /// </summary>
        public bool HasPicture => PictureBytes?.Length > 0;

        public bool ShowSelectPhotoPlaceholder => MyUserInfoItem != null && !HasPicture;

        public string FullName => MyUserInfoItem?.FullName;

        /// <summary>
        /// Joins the address and a trimmed "postal city" part with ", " and skips blank parts. For
        /// example, "Street 1", "1234", "Town" gives "Street 1, 1234 Town". An empty postal code
        /// leaves " Town", which is trimmed to "Town".
        /// </summary>
        public string WholeAddress => MyUserInfoItem == null ? null : string.Join(", ",
            new[] { MyUserInfoItem.Address, $"{MyUserInfoItem.PostalCode} {MyUserInfoItem.City}".Trim() }.Where(s => !string.IsNullOrWhiteSpace(s)));

        public string PhoneNumber => MyUserInfoItem?.PhoneNumber;

        public string MobilePhone => MyUserInfoItem?.MobilePhone;

        public string PrivateMobilePhone => MyUserInfoItem?.PrivateMobilePhone;

        public string WorkMobilePhone => MyUserInfoItem?.WorkMobilePhone;

        public string WorkPhoneNumber => MyUserInfoItem?.WorkPhoneNumber;

        public string PrivateMail => MyUserInfoItem?.PrivateMail;

        public string WorkMail => MyUserInfoItem?.WorkMail;

        /// <summary>
        /// Shows the translated word for Yes or No rather than the raw flag.
        /// </summary>
        public string ReceiveSms => MyUserInfoItem == null ? null : Translate(MyUserInfoItem.ReceiveSms ? "Yes" : "No");

        public string PicturePrivacy => MyUserInfoItem == null ? null : new PicturePrivacySetting(MyUserInfoItem.PicturePrivacy, TextSource).TranslatedPicturePrivacy;

        /// <summary>
        /// Work numbers count only for employees: a non-employee with a stored work number neither
        /// sees it nor gets the phone card because of it.
        /// </summary>
        public bool ShowWorkMobilePhone => AuthService.IsEmployee && !string.IsNullOrEmpty(WorkMobilePhone);

        public bool ShowWorkPhoneNumber => AuthService.IsEmployee && !string.IsNullOrEmpty(WorkPhoneNumber);

        public bool ShowAboutCard => AnyText(FullName, WholeAddress);

        public bool ShowPhoneCard => AnyText(PhoneNumber, MobilePhone, PrivateMobilePhone) || ShowWorkMobilePhone || ShowWorkPhoneNumber;

        public bool ShowEmailCard => AnyText(PrivateMail, WorkMail);

        public bool ShowOtherCard => MyUserInfoItem != null;

        public bool ShowCoursesCard => UserCourses.Count > 0;

        /// <summary>
        /// True when the school lets the user change anything.
        /// </summary>
        public bool ShowEditButton
        {
            get
            {
                var s = MyUserInfoSettings;
                // The two work-phone edit rights count only for employees, matching when those
                // numbers are shown. With no settings loaded, the button stays hidden.
                return s != null && (s.SelfieEnabled || s.PhoneNumberAllowEdit || s.PrivateMobilePhoneAllowEdit || s.PrivateMailAllowEdit ||
                                     s.WorkMailAllowEdit || s.PicturePrivacySettingAllowEdit || s.NeverReceiveSmsAllowEdit ||
                                     (AuthService.IsEmployee && (s.WorkMobilePhoneAllowEdit || s.WorkPhoneAllowEdit)));
            }
        }

        protected override async Task Init()
        {
            // The three requests run one after another, each awaited before the next starts, and
            // all finish before any status is checked.
            var info = await WebService.GetUserInfo();
            var settings = await WebService.GetUserInfoSettings();
            var picture = await WebService.GetUserPicture();
            // FirstOrDefault stops at the first response, in the order info, settings, picture,
            // for which LoadFirstStage returns false, so LoadFirstStage is not called for the
            // responses after it.
            var failed = new[] { info, settings, picture }.FirstOrDefault(r => !LoadFirstStage(r.StatusCode));
            if (failed != null)
            {
                // The failing status, formatted with "G", becomes the dialog text, and nothing is
                // stored, so the page keeps its empty state.
                await ShowDialogBox(new TranslationString(failed.StatusCode.ToString("G"), true), "Error", "Ok");
                return;
            }

            MyUserInfoItem = info.GetModel<UserInfoItem>();
            MyUserInfoSettings = settings.GetModel<UserInfoSettings>();
            PictureBytes = picture.GetModel<byte[]>();
            // A user with no Courses list gets an empty list, so ShowCoursesCard is simply false.
            UserCourses = (MyUserInfoItem.Courses ?? new List<UserInfoCourse>()).Select(c => new UserInfoCourseWrapper(c)).ToList();
            // An empty property name tells bindings that every property changed, which refreshes
            // all the derived getters at once.
            OnPropertyChanged(string.Empty);
        }

        private static bool AnyText(params string[] texts) => texts.Any(t => !string.IsNullOrEmpty(t));
    }
}
