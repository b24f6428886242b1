// Stands in for the maker's push notification models (UMS.Data.Models.App.Notifications). "Type" is the discriminator,
// written as the member name.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace UMS.Data.Models.App.Notifications
{
    public enum NotificationType
    {
        PUSH_INTROM,
        PUSH_NEWS,
        PUSH_TIME_TABLE_CHANGED,
        PUSH_GRADES,
        PUSH_ALERT
    }

    public class BasePushNotificationItem
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public NotificationType Type { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }

    public class NewsPushNotification : BasePushNotificationItem
    {
        public NewsPushNotification() { Type = NotificationType.PUSH_NEWS; }
        public int NewsId { get; set; }
    }

    public class TimetableChangedPushNotification : BasePushNotificationItem
    {
        public TimetableChangedPushNotification() { Type = NotificationType.PUSH_TIME_TABLE_CHANGED; }
    }

    public class GradesPushNotification : BasePushNotificationItem
    {
        public GradesPushNotification() { Type = NotificationType.PUSH_GRADES; }
    }

    public class AlertPushNotification : BasePushNotificationItem
    {
        public AlertPushNotification() { Type = NotificationType.PUSH_ALERT; }
    }
}
