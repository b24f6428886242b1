// Stands in for Android.Content (Context, Intent), Android.Content.PM (package info, activity enums, Permission),
// Android.Content.Res (Resources, ColorStateList) and Android.OS (Bundle, Build): what the phone reports, from Android.Headless.AndroidSystem.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Headless;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string WindowService = "window";
        public const string ConnectivityService = "connectivity";

        public virtual Context ApplicationContext => Android.App.Application.Context ?? this;
        public virtual string PackageName => AndroidSystem.PackageName;
        public virtual PackageManager PackageManager => AndroidSystem.PackageManager;
        public virtual Resources Resources => AndroidSystem.Resources;

        public virtual Java.Lang.Object GetSystemService(string name) => AndroidSystem.GetSystemService(name);

        public virtual void StartService(Intent service) => AndroidSystem.StartService(service);
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        SingleTop = 0x20000000,
    }

    public class Intent : Java.Lang.Object
    {
        Bundle extras;

        /// <summary>
        /// Only the target class is kept and the context is ignored in this stub. An Android intent
        /// also records the context's package in its component name.
        /// </summary>
        public Intent(Context packageContext, Type type) => ComponentType = type;

        /// <summary>The activity or service class the intent names.</summary>
        public Type ComponentType { get; }
        public ActivityFlags Flags { get; private set; }

        /// <summary>A copy of the extras, or null when there are none (as on Android).</summary>
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public Intent PutExtra(string name, string value)
        {
            (extras ?? (extras = new Bundle())).PutString(name, value);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>Only this app's own package is installed here.</summary>
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AndroidSystem.PackageName) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = AndroidSystem.VersionName, VersionCode = AndroidSystem.VersionCode };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public Android.Graphics.Color DefaultColor { get; private set; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList { DefaultColor = color };

        public override string ToString() => DefaultColor.ToString();
    }

    public class Resources : Java.Lang.Object
    {
        /// <summary>Drawable resources by id, as encoded image bytes (PNG, JPEG, ...).</summary>
        public IDictionary<int, byte[]> Drawables { get; } = new Dictionary<int, byte[]>();

        internal byte[] GetDrawableBytes(int id) =>
            Drawables.TryGetValue(id, out var bytes) ? bytes : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values;

        public Bundle() => values = new Dictionary<string, object>();
        public Bundle(Bundle b) => values = new Dictionary<string, object>(b.values);

        public ICollection<string> KeySet() => values.Keys.ToList();
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
        public void PutString(string key, string value) => values[key] = value;
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        O = 26,
        P = 28,
        Q = 29,
    }

    /// <summary>The phone's identity; the host may change it before the app reads it.</summary>
    public static class Build
    {
        public static string Serial { get; set; } = "unknown";
        public static string Manufacturer { get; set; } = "Generic";
        public static string Model { get; set; } = "Headless Phone";

        public static class VERSION
        {
            /// <summary>
            /// This stub reports P unless the host sets it; on Android the value is read-only and
            /// gives the device's own API level.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }
}
