// Stands in for the Android system around the app: the package, screen, network, Play services, system services,
// the activity and service manager, the notification shade, logcat, toasts and Firebase's delivery of messages.
// The host reads and sets these to play the phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Headless
{
    public static class AndroidSystem
    {
        static string packageName, versionName;
        static int? versionCode;

        static Version AppVersion => (CurrentActivity?.GetType().Assembly ?? Assembly.GetEntryAssembly())?.GetName().Version ?? new Version(1, 0, 0);

        /// <summary>Defaults to the activity's assembly name and version.</summary>
        public static string PackageName
        {
            get => packageName ?? (CurrentActivity?.GetType().Assembly.GetName().Name ?? "app").ToLowerInvariant();
            set => packageName = value;
        }

        public static string VersionName { get => versionName ?? AppVersion.ToString(3); set => versionName = value; }
        public static int VersionCode { get => versionCode ?? AppVersion.Major * 10000 + AppVersion.Minor * 100 + Math.Max(0, AppVersion.Build); set => versionCode = value; }

        public static PackageManager PackageManager { get; } = new PackageManager();
        public static Resources Resources { get; } = new Resources();

        public static float Density { get; set; } = 3f;
        public static int WidthPixels { get; set; } = 1080;
        public static int HeightPixels { get; set; } = 1920;

        public static bool NetworkConnected { get; set; } = true;
        public static int PlayServicesStatus { get; set; } = Android.Gms.Common.ConnectionResult.Success;

        public static NotificationManager NotificationManager { get; } = new NotificationManager();

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>
        {
            [Context.NotificationService] = NotificationManager,
            [Context.WindowService] = new Android.Views.WindowManager(),
            [Context.ConnectivityService] = new Android.Net.ConnectivityManager(),
        };

        /// <summary>Lines written to the log, as "D/tag: message".</summary>
        public static List<string> Logcat { get; } = new List<string>();

        /// <summary>Texts of Android.Widget.Toast shown.</summary>
        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>Services started and still running.</summary>
        public static List<Android.App.Service> RunningServices { get; } = new List<Android.App.Service>();

        public static Activity CurrentActivity { get; internal set; }

        public static Java.Lang.Object GetSystemService(string name) => services.TryGetValue(name, out var s) ? s : null;

        internal static int Log(char level, string tag, string message)
        {
            lock (Logcat) Logcat.Add(level + "/" + tag + ": " + message);
            return 0;
        }

        /// <summary>A running activity of the class with SingleTop or ClearTop gets the intent; otherwise a new one is launched.</summary>
        public static void StartActivity(Intent intent)
        {
            var running = CurrentActivity;
            if (running != null && !running.IsFinishing && running.GetType() == intent.ComponentType &&
                (intent.Flags & (ActivityFlags.SingleTop | ActivityFlags.ClearTop)) != 0)
            {
                running.PerformNewIntent(intent);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            activity.Launch();
        }

        public static void StartService(Intent intent) => Running(intent.ComponentType);

        /// <summary>The person taps a posted notification: its content intent is sent, and it is removed if auto-cancel.</summary>
        public static void TapNotification(int id)
        {
            var n = NotificationManager.GetActiveNotifications().First(s => s.Id == id).Notification;
            if (n.AutoCancel) NotificationManager.Cancel(id);
            MainLoop.Current.Invoke(() => n.ContentIntent?.Send());
        }

        /// <summary>Firebase delivers a data message to the app's service that filters "com.google.firebase.MESSAGING_EVENT".</summary>
        public static void DeliverPush(IDictionary<string, string> data)
        {
            var service = (Firebase.Messaging.FirebaseMessagingService)Running(ServiceFor("com.google.firebase.MESSAGING_EVENT"));
            MainLoop.Current.Invoke(() => service.OnMessageReceived(new Firebase.Messaging.RemoteMessage(data)));
        }

        /// <summary>Calls the method exported under name ([Export]) on the target, as a UI test's invoke does.</summary>
        public static object InvokeExport(object target, string name, params object[] args)
        {
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == name)
                ?? throw new MissingMethodException(target.GetType().Name, name);
            return MainLoop.Current.Invoke(() => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
        }

        static Type ServiceFor(string action) => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "Android")).SelectMany(a => a.GetExportedTypes())
            .First(t => typeof(Android.App.Service).IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action)));

        static Android.App.Service Running(Type type)
        {
            lock (RunningServices)
            {
                var service = RunningServices.Find(s => s.GetType() == type);
                if (service == null) RunningServices.Add(service = (Android.App.Service)Activator.CreateInstance(type));
                return service;
            }
        }
    }
}
