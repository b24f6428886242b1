// Stands in for Xamarin.Forms.Platform.Android's platform services: Device.PlatformServices (RuntimePlatform "Android",
// the main loop, timers, named sizes, URIs, hashes, streams, a storage folder, measuring), Device.Info (the phone's
// screen), the system styles provider and the animation ticker.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.Headless
{
    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !MainLoop.Current.IsLoopThread;
        /// <summary>
        /// Always Light here, while Xamarin.Forms on Android reads the night mode from the device's
        /// configuration and can report Dark.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Current.Post(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.Current.StartTimer(interval, callback);
        public Ticker CreateTicker() => new LoopTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>The person's browser, mail or phone app would open the URI; the host reads it.</summary>
        public void OpenUriAction(Uri uri)
        {
            lock (HeadlessPlatform.OpenedUris) HeadlessPlatform.OpenedUris.Add(uri);
        }

        public void QuitApplication() => AndroidSystem.CurrentActivity?.Finish();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Android's text sizes in sp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return targetElementType == typeof(Button) ? 14 : 15;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here, while the Android platform looks up its named
        /// platform colors and returns the device's color for them.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();

        /// <summary>A rough measure: text wraps at the width at 0.55 em per character; other views are 40 x 40.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var type = view.GetType();
            if (type.GetProperty("Text")?.PropertyType != typeof(string)) return new SizeRequest(new Size(40, 40));
            var text = (string)type.GetProperty("Text").GetValue(view) ?? (view as Entry)?.Placeholder ?? "";
            var em = type.GetProperty("FontSize")?.GetValue(view) as double? ?? 14;
            // Android measures the native view; here size comes from text length, e.g. a Label
            // "Hello" at font size 14 is 5 × 14 × 0.55 = 38.5 wide, and with a width constraint of
            // 20 it takes Ceiling(38.5 / 20) = 2 lines, so it is 20 wide and 2 × 14 × 1.3 = 36.4
            // high.
            var width = Math.Max(1, text.Length) * em * 0.55 + (view is Button || view is Entry ? 24 : 0);
            var lines = double.IsInfinity(widthConstraint) || width <= widthConstraint ? 1 : Math.Ceiling(width / widthConstraint);
            return new SizeRequest(new Size(Math.Min(width, widthConstraint), lines * em * 1.3 + (view is Button || view is Entry ? 24 : 0)));
        }
    }

    sealed class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(AndroidSystem.WidthPixels, AndroidSystem.HeightPixels);
        public override Size ScaledScreenSize => HeadlessPlatform.ScreenSize;
        public override double ScalingFactor => AndroidSystem.Density;
    }

    /// <summary>The device styles (Device.Styles keys) apps use through DynamicResource.</summary>
    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary
        {
            { Device.Styles.TitleStyleKey, TextStyle(24) },
            { Device.Styles.SubtitleStyleKey, TextStyle(16) },
            { Device.Styles.BodyStyleKey, TextStyle(16) },
            { Device.Styles.CaptionStyleKey, TextStyle(12) },
            { Device.Styles.ListItemTextStyleKey, TextStyle(16) },
            { Device.Styles.ListItemDetailTextStyleKey, TextStyle(14) },
        };

        static Style TextStyle(double size) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
    }

    /// <summary>Animation frames every 16 ms on the main loop while an animation runs.</summary>
    sealed class LoopTicker : Ticker
    {
        bool running;

        public override bool SystemEnabled => HeadlessPlatform.AnimationsEnabled;

        protected override void EnableTimer()
        {
            if (running) return;
            running = true;
            MainLoop.Current.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (running) SendSignals();
                return running;
            });
        }

        protected override void DisableTimer() => running = false;
    }

    /// <summary>The app's isolated storage: a folder named after the package under the temp folder.</summary>
    sealed class FolderStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Path.GetTempPath(), "android-" + AndroidSystem.PackageName, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
