/*
 * Reports app and device facts to shared code and obtains a Firebase push token. Package info is
 * read once in the constructor and feeds the version properties. The other properties query the
 * system on every read. FetchPushToken checks Google Play services and subscribes to
 * FirebaseRegistrationService.TokenReceived. It then finishes either through Initialize, which
 * raises the event at once when a token exists, or through the started registration service, which
 * raises it on refresh.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Android.Widget;
using Android.Net;
using System;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.Resources;
using AltaTix.Droid.PlatformSpecific.Fcm;

namespace AltaTix.Droid.PlatformSpecific
{
    public class AndroidDeviceInfo : IDeviceInfoService
    {
        private readonly Context context;
        private readonly PackageInfo packageInfo;
        
        public AndroidDeviceInfo(Context context)
        {
            this.context = context;
            // Flags of 0 request no extra package detail, since only the version name and code are
            // used.
            this.packageInfo = this.context.PackageManager.GetPackageInfo(this.context.PackageName, 0);
        }

        public string AppVersion => packageInfo.VersionName;

        /// <summary>
        /// The integer code becomes text, for example 42 becomes "42".
        /// </summary>
        public string BuildVersion => packageInfo.VersionCode.ToString();

        public string DeviceId
        {
            get
            {
                try
                {
                    return Build.Serial;
                }
                catch (Exception)
                {
                    // Returned instead of throwing when the serial cannot be read.
                    return "DEVICEID NOT FOUND";
                }
            }
        }

        public string DeviceName => Build.Manufacturer + " " + Build.Model;

        public bool IsNetworkAvailable
        {
            get
            {
                var networkInfo = ((ConnectivityManager) Application.Context.GetSystemService("connectivity"))
                    .ActiveNetworkInfo;
                // No active network gives false. A network that is still connecting already counts
                // as available.
                return networkInfo != null && networkInfo.IsConnectedOrConnecting;
            }
        }

        public string Language => CultureInfoHelper.GetCultureInfo().TwoLetterISOLanguageName;

        public int OperatingSystem => OS.Android;

        public async Task<string> FetchPushToken()
        {
            try
            {
                // A device without usable Play services yields a null token. A
                // MissingMethodException from the check is treated the same way.
                if (!IsPlayServicesAvailable())
                    return null;
            }
            catch (MissingMethodException)
            {
                return null;
            }

            TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();

            // Subscribed before Initialize, because Initialize raises the event synchronously for
            // a cached token. Subscribing later would miss that event and leave the task waiting.
            FirebaseRegistrationService.TokenReceived += OnTokenReceived;
            bool available;
            try
            {
                available = FirebaseRegistrationService.Initialize();
            }
            catch (Exception)
            {
                FirebaseRegistrationService.TokenReceived -= OnTokenReceived;
                return null;
            }

            // No token yet, so the registration service is started and the task completes when
            // OnTokenRefresh raises the event.
            if (!available)
            {
                var intent = new Intent(context, typeof(FirebaseRegistrationService));
                context.StartService(intent);
            }

            return await tcs.Task;

            // Captures tcs and unsubscribes itself, so later token refreshes no longer reach this
            // completed source.
            void OnTokenReceived(object sender, string token)
            {
                tcs.SetResult(token);
                FirebaseRegistrationService.TokenReceived -= OnTokenReceived;
            }
        }

        private bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);
            if (resultCode != ConnectionResult.Success)
            {
                // Resolvable errors show the library's own message, while others show a generic
                // one. Either way a short toast appears and the method returns false.
                string errorString = GoogleApiAvailability.Instance.IsUserResolvableError(resultCode) ?
                                     GoogleApiAvailability.Instance.GetErrorString(resultCode) :
                                     "Sorry, this device is not supported";

                Toast.MakeText(context, errorString, ToastLength.Short).Show();
                return false;
            }

            return true;
        }

        public void HockeyAppFeedback()
        {
        }

        /// <inheritdoc />
        public void ShowMenu()
        {
        }

        /// <summary>
        /// Always reports a camera.
        /// </summary>
        public bool HasCamera => true;
    }
}
