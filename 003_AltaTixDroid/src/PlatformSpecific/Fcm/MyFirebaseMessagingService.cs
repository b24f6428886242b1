/*
 * Turns incoming Firebase data messages into system notifications whose tap opens MainActivity
 * with the message as JSON. OnMessageReceived copies the data map into a dictionary and serialises
 * it. It then reads it back as a BasePushNotificationItem through PushNotificationConverter, and
 * SendNotification stores it as an extra under NOTIFICATION for MainActivity.HandleNotification.
 * FirebaseRegistrationService keeps the latest token in a static field and publishes it through a
 * static event. AndroidDeviceInfo.FetchPushToken awaits that event.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Firebase.Messaging;
using Firebase.Iid;
using Newtonsoft.Json;
using System;
using System.Linq;
using UMS.Data.Models.App.Notifications;
using AltaTix.Core.Serializers;

namespace AltaTix.Droid.PlatformSpecific.Fcm
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // The extra key read back by MainActivity. Both sides must use the same value.
        public static string NOTIFICATION = "notification";
        // One shared generator for notification ids, which avoids reseeding on every message.
        static readonly Random rnd = new Random();

        public override void OnMessageReceived(RemoteMessage message)
        {
            // The flat key/value data is turned into JSON so that the converter can pick and fill
            // the notification type.
            var bodyText = JsonConvert.SerializeObject(message.Data.ToDictionary(pair => pair.Key, pair => pair.Value));
            var notification = JsonConvert.DeserializeObject<BasePushNotificationItem>(bodyText, new PushNotificationConverter());

            Log.Debug("MyGcmListenerService", "Message Received: " + notification.Message);
            SendNotification(notification);
        }

        void SendNotification(BasePushNotificationItem notification)
        {
            var notificationJson = JsonConvert.SerializeObject(notification);

            NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);

            // From Android O a channel is required; the app's own channel is reused, otherwise it
            // is created once, whatever other channels exist.
            NotificationChannel channel = Build.VERSION.SdkInt >= BuildVersionCodes.O ? notificationManager.NotificationChannels.FirstOrDefault(c => c.Id == "ADMIN_CHANNEL_ID") : null;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O && channel == null)
            {
                channel = new NotificationChannel("ADMIN_CHANNEL_ID", "Default", NotificationImportance.Default)
                {
                    Description = "Default",
                    LightColor = Color.DarkGreen
                };
                channel.EnableLights(true);
                channel.EnableVibration(true);

                notificationManager?.CreateNotificationChannel(channel);
            }

            var intent = new Intent(this.ApplicationContext, typeof(MainActivity));
            intent.PutExtra(NOTIFICATION, notificationJson);
            // With these flags, a MainActivity already on top receives OnNewIntent instead of
            // being recreated.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // A random id keeps each message as its own notification instead of replacing the
            // previous one; as the request code it gives each its own pending intent and extras.
            var id = rnd.Next(int.MaxValue);
            PendingIntent pendingIntent = PendingIntent.GetActivity(this.ApplicationContext, id, intent, PendingIntentFlags.UpdateCurrent);

            Android.Net.Uri defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

            // Uses the same channel id created above. Before Android O the compat builder ignores
            // the channel.
            var builder = new NotificationCompat.Builder(this, "ADMIN_CHANNEL_ID")
              .SetSmallIcon(Resource.Drawable.logo)
              .SetBadgeIconType(NotificationCompat.BadgeIconSmall)
              .SetContentTitle(notification.Title)
              .SetContentText(notification.Message)
              .SetAutoCancel(true)
              .SetSound(defaultSoundUri)
              .SetContentIntent(pendingIntent);

            notificationManager.Notify(id, builder.Build());
        }
    }

    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseRegistrationService : FirebaseInstanceIdService
    {
        // Static, so the last token outlives service instances and is seen by Initialize.
        static string lastToken;
        public static event EventHandler<string> TokenReceived;

        public override void OnTokenRefresh()
        {
            // Called by Firebase when the token changes. The new token is cached and announced.
            SendRegistrationToAppServer(FirebaseInstanceId.Instance.Token);
        }

        static void SendRegistrationToAppServer(string token)
        {
            lastToken = token;
            TokenReceived?.Invoke(null, token);
        }

        // Returns true and raises TokenReceived synchronously when a token is cached or can be
        // read now. If not, it returns false and raises nothing. An empty string counts as no
        // token.
        public static bool Initialize()
        {
            var noToken = string.IsNullOrEmpty(lastToken);
            if (noToken)
            {
                lastToken = FirebaseInstanceId.Instance.Token;
                noToken = string.IsNullOrEmpty(lastToken);
            }

            if (!noToken)
            {
                TokenReceived?.Invoke(null, lastToken);
                return true;
            }
            return false;
        }
    }
}
