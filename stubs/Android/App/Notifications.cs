// Stands in for Android's notifications: NotificationManager (keeps channels and posted notifications), NotificationChannel,
// Notification, PendingIntent (keeps its Intent; Send delivers it), Android.Support.V4.App.NotificationCompat.Builder,
// Android.Service.Notification.StatusBarNotification, Android.Media.RingtoneManager and Android.Net.Uri.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Headless;
using Android.OS;
using Android.Service.Notification;

namespace Android.App
{
    public enum NotificationImportance
    {
        Default = 3,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The importance argument is dropped in this stub, unlike Android, where the channel keeps
        /// it and reports it through its Importance property.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int LightColor { get; set; }

        /// <summary>
        /// Light and vibration choices are discarded in this stub, while Android records them on
        /// the channel.
        /// </summary>
        public void EnableLights(bool lights) { }
        public void EnableVibration(bool vibration) { }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string ContentTitle { get; internal set; }
        public string ContentText { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }

        internal Notification Copy() => (Notification)MemberwiseClone();
    }

    public class NotificationManager : Java.Lang.Object
    {
        readonly List<NotificationChannel> channels = new List<NotificationChannel>();
        readonly List<StatusBarNotification> active = new List<StatusBarNotification>();

        public IList<NotificationChannel> NotificationChannels
        {
            get { lock (active) return channels.ToList(); }
        }

        /// <summary>Creating a channel that exists only renames it and changes its description.</summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (active)
            {
                var old = channels.Find(c => c.Id == channel.Id);
                if (old == null) channels.Add(channel);
                else { old.Name = channel.Name; old.Description = channel.Description; }
            }
        }

        public void DeleteNotificationChannel(string channelId)
        {
            lock (active) channels.RemoveAll(c => c.Id == channelId);
        }

        /// <summary>Posts or replaces notification id; from Android O one without an existing channel is dropped.</summary>
        public void Notify(int id, Notification notification)
        {
            lock (active)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O && !channels.Exists(c => c.Id == notification.ChannelId))
                {
                    AndroidSystem.Log('E', "NotificationService", "No Channel found for pkg=" + AndroidSystem.PackageName + ", channelId=" + notification.ChannelId + ", id=" + id);
                    return;
                }
                active.RemoveAll(n => n.Id == id);
                active.Add(new StatusBarNotification(id, notification));
            }
        }

        public void Cancel(int id)
        {
            lock (active) active.RemoveAll(n => n.Id == id);
        }

        public StatusBarNotification[] GetActiveNotifications()
        {
            lock (active) return active.ToArray();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
    }

    /// <summary>A token for an Intent: one per request code and target class, as Android matches them.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        static readonly List<PendingIntent> tokens = new List<PendingIntent>();

        PendingIntent(int requestCode, Intent intent)
        {
            RequestCode = requestCode;
            Intent = intent;
        }

        public int RequestCode { get; }
        public Intent Intent { get; private set; }

        /// <summary>UpdateCurrent gives the existing token the new extras.</summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (tokens)
            {
                var token = tokens.Find(p => p.RequestCode == requestCode && p.Intent.ComponentType == intent.ComponentType);
                if (token == null) tokens.Add(token = new PendingIntent(requestCode, intent));
                else if ((flags & PendingIntentFlags.UpdateCurrent) != 0) token.Intent = intent;
                return token;
            }
        }

        public void Send() => AndroidSystem.StartActivity(Intent);
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object
    {
        public StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }
        public Android.App.Notification Notification { get; }
    }
}

namespace Android.Support.V4.App
{
    using Android.App;

    public class NotificationCompat
    {
        public const int BadgeIconSmall = 1;

        public class Builder : Java.Lang.Object
        {
            readonly Notification n;

            public Builder(Context context, string channelId) => n = new Notification { ChannelId = channelId };

            /// <summary>
            /// The icon, badge icon type and sound are discarded in this stub, whereas Android's
            /// builder sets them on the built notification.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetBadgeIconType(int icon) => this;
            public Builder SetContentTitle(string title) { n.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { n.ContentText = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }

            public Notification Build() => n.Copy();
        }
    }
}

namespace Android.Media
{
    [Flags]
    public enum RingtoneType
    {
        Notification = 2,
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) => this.text = text;

        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}
