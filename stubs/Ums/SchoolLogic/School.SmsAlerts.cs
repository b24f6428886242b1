// Stands in for the school server's SMS alerts: templates per location, sending, and the alerts still active.
// A user reaches the locations listed in their SmsAlertLocations (Value = location id).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UMS.Data.Models.Sms.Alert;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public SmsAlertSettings SmsAlertSettings = new SmsAlertSettings { SmsAlertTemplateItems = new List<SmsAlertTemplateItem>() };
        [JsonProperty] public double SmsAlertActiveHours = 2;
        [JsonProperty] public List<SentSmsAlert> SmsAlerts = new List<SentSmsAlert>();

        public Reply GetActiveAlerts(User user) => Reply.Ok(SmsAlerts
            .Where(a => a.ActiveUntil > DateTime.Now && AlertLocations(user).Contains(a.LocationSettingsId))
            .OrderByDescending(a => a.WhenSubmitted).ToArray());

        public Reply GetSmsAlertSettings(User user) => Reply.Ok(new SmsAlertSettings
        {
            AllowCustomTextInSmsAlert = SmsAlertSettings.AllowCustomTextInSmsAlert,
            SmsAlertTemplateItems = SmsAlertSettings.SmsAlertTemplateItems.Where(t => AlertLocations(user).Contains(t.LocationSettingsId)).ToList()
        });

        public Reply SendSmsAlert(User user, SmsAlertTemplateItem item)
        {
            if (string.IsNullOrWhiteSpace(item?.TemplateText)) return Reply.Fail(UMSExceptionCode.InvalidRequest);
            if (!user.IsEmployee || !AlertLocations(user).Contains(item.LocationSettingsId)) return Reply.Fail(UMSExceptionCode.Forbidden);
            var template = SmsAlertSettings.SmsAlertTemplateItems.FirstOrDefault(t => t.SmsTemplateId == item.SmsTemplateId && t.LocationSettingsId == item.LocationSettingsId);
            if (!SmsAlertSettings.AllowCustomTextInSmsAlert && template?.TemplateText != item.TemplateText) return Reply.Fail(UMSExceptionCode.Forbidden);

            var alert = new SentSmsAlert
            {
                WhenSubmitted = DateTime.Now,
                ActiveUntil = DateTime.Now.AddHours(SmsAlertActiveHours),
                SendFromUsername = user.Name,
                Message = item.TemplateText,
                LocationSettingsId = item.LocationSettingsId
            };
            SmsAlerts.Add(alert);
            return Reply.Ok(alert);
        }

        private static IEnumerable<int> AlertLocations(User user) =>
            user.UserVariables.SmsAlertLocations.Select(l => int.TryParse(l.Value, out var id) ? id : -1);
    }

    public class SentSmsAlert : SmsAlertLogItem
    {
        public int LocationSettingsId { get; set; }
        public DateTime ActiveUntil { get; set; }
    }
}
