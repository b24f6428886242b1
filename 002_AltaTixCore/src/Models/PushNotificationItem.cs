/*
 * A pending notification that carries a push notification from the server.
 */
using UMS.Data.Models.App.Notifications;

namespace AltaTix.Core.Models
{
    public class PushNotificationItem : BaseNotificationItem
    {
        public BasePushNotificationItem PushNotification { get; set; }
    }
}
