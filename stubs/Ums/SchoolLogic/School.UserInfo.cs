// Stands in for the school server's user info: each user's own data (per user name) and the school's rules for what
// a user may edit; saving keeps only the fields those rules let the user change (work phones only for employees).
using System.Collections.Generic;
using Newtonsoft.Json;
using UMS.Data.Models;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public Dictionary<string, UserInfoItem> UserInfos = new Dictionary<string, UserInfoItem>();
        [JsonProperty] public UserInfoSettings UserInfoSettings = new UserInfoSettings();

        public Reply GetUserInfo(User user) => Reply.Ok(InfoOf(user));

        public Reply GetUserInfoSettings(User user) => Reply.Ok(UserInfoSettings);

        public Reply SaveUserInfo(User user, UserInfoItem item)
        {
            if (item == null) return Reply.Fail(UMSExceptionCode.InvalidRequest);
            var s = UserInfoSettings;
            var info = InfoOf(user);
            if (s.PhoneNumberAllowEdit) info.PhoneNumber = item.PhoneNumber;
            if (s.PrivateMobilePhoneAllowEdit) info.PrivateMobilePhone = item.PrivateMobilePhone;
            if (s.WorkMobilePhoneAllowEdit && user.IsEmployee) info.WorkMobilePhone = item.WorkMobilePhone;
            if (s.WorkPhoneAllowEdit && user.IsEmployee) info.WorkPhoneNumber = item.WorkPhoneNumber;
            if (s.PrivateMailAllowEdit) info.PrivateMail = item.PrivateMail;
            if (s.WorkMailAllowEdit) info.WorkMail = item.WorkMail;
            if (s.PicturePrivacySettingAllowEdit) info.PicturePrivacy = item.PicturePrivacy;
            if (s.NeverReceiveSmsAllowEdit) info.ReceiveSms = item.ReceiveSms;
            return Reply.Ok(info);
        }

        private UserInfoItem InfoOf(User user)
        {
            if (!UserInfos.TryGetValue(user.Name, out var info)) UserInfos[user.Name] = info = new UserInfoItem { FullName = user.Name };
            return info;
        }
    }
}
