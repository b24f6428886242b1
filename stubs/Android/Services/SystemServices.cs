// Stands in for Android's system services and small utilities: ConnectivityManager, the window manager and display
// metrics, Log, Toast, Play services' GoogleApiAvailability and Firebase messaging / instance-id services.
// Their state lives in Android.Headless.AndroidSystem, where the host plays the phone.
using System.Collections.Generic;
using Android.Content;
using Android.Headless;
using Android.Runtime;

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>Null when the phone has no network.</summary>
        public NetworkInfo ActiveNetworkInfo => AndroidSystem.NetworkConnected ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnectedOrConnecting => true;
    }
}

namespace Android.Views
{
    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            outMetrics.Density = AndroidSystem.Density;
            outMetrics.WidthPixels = AndroidSystem.WidthPixels;
            outMetrics.HeightPixels = AndroidSystem.HeightPixels;
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) => AndroidSystem.Log('D', tag, msg);
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
    }

    public class Toast : Java.Lang.Object
    {
        Toast(string text) => Text = text;

        public string Text { get; }

        /// <summary>
        /// Context and duration are ignored, and Show only queues the text for the host, while
        /// Android puts the toast on screen for the chosen length.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            lock (AndroidSystem.Toasts) AndroidSystem.Toasts.Add(Text);
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
        public const int ServiceInvalid = 9;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        static readonly Dictionary<int, string> errors = new Dictionary<int, string>
        {
            [ConnectionResult.Success] = "SUCCESS",
            [ConnectionResult.ServiceMissing] = "SERVICE_MISSING",
            [ConnectionResult.ServiceVersionUpdateRequired] = "SERVICE_VERSION_UPDATE_REQUIRED",
            [ConnectionResult.ServiceDisabled] = "SERVICE_DISABLED",
            [ConnectionResult.ServiceInvalid] = "SERVICE_INVALID",
        };

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// Returns whatever status the host has set, while the real call checks the Play services
        /// installed on the device.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => AndroidSystem.PlayServicesStatus;

        /// <summary>Missing, outdated or disabled services can be fixed by the user.</summary>
        public bool IsUserResolvableError(int errorCode) => errorCode >= 1 && errorCode <= 3 || errorCode == ConnectionResult.ServiceInvalid;

        public string GetErrorString(int errorCode) => errors.TryGetValue(errorCode, out var s) ? s : "UNKNOWN_ERROR_CODE(" + errorCode + ")";
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data) => Data = data;
        public IDictionary<string, string> Data { get; }
    }

    /// <summary>Receives messages for the app; AndroidSystem.DeliverPush starts the app's subclass as Firebase would.</summary>
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>Null: Firebase issues no token on this phone.</summary>
        public string Token { get; }
    }

    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh() { }
    }
}
