// Stands in for the school server's login and app settings: password check, token, settings per user, device logins.
// Licences are never granted: this stand-in plays the licence source and refuses, so Licenses is always empty.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UMS.Data.Models.App;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        private const int AppTokenDays = 90;

        [JsonProperty] public AppSettings AppSettings = new AppSettings();

        public Reply GetLogin(string username, string password, string deviceName)
        {
            var user = FindUser(username);
            if (user == null || user.Password != password) return Reply.Fail(UMSExceptionCode.InvalidCredentials);
            if (user.MustChangePassword) return Reply.Fail(UMSExceptionCode.PasswordChangeRequired);

            user.AppTokens.RemoveAll(t => t.DeviceName == deviceName);
            user.AppTokens.Add(new AppTokenItem { DeviceName = deviceName, ExpirationDate = DateTime.Now.AddDays(AppTokenDays) });
            return Reply.Ok(new AppLoginItem { Token = IssueToken(user), AppSettings = SettingsFor(user) });
        }

        public Reply GetAppSettings(User user) => Reply.Ok(SettingsFor(user));

        public Reply GetAppTokens(User user) => Reply.Ok(user.AppTokens);

        private AppSettings SettingsFor(User user)
        {
            var settings = JObject.FromObject(AppSettings).ToObject<AppSettings>();
            settings.UserVariables = user.UserVariables;
            settings.Licenses = new List<int>();
            return settings;
        }
    }
}
