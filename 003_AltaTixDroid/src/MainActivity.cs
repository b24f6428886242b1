/*
 * Hosts the Forms app as the portrait launcher activity. OnCreate starts analytics, initialises
 * the popup, Forms, tinted-image and toast plugins, and then loads AndroidAltaTix. A push
 * notification reaches the activity as a JSON string extra, either in the launch intent or through
 * OnNewIntent. HandleNotification deserialises that string and hands it to the app's
 * INotificationService. Methods marked Export are exposed to Java under their given names, so
 * outside callers can fix the clock, change the base address, read translations or navigate the
 * menu.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Java.Interop;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.CrossPlatformTintedImage.Android;
using Plugin.Permissions;
using UMS.Common.App;
using UMS.Data.Models.App.Notifications;
using AltaTix.Core.Forms;
using AltaTix.Core.Forms.Pages.CallInSick;
using AltaTix.Core.Forms.Pages.Login;
using AltaTix.Core.Forms.Pages.Main;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.Serializers;
using AltaTix.Core.Services;
using AltaTix.Droid.PlatformSpecific.Fcm;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Time = AltaTix.Core.Helpers.Time;

namespace AltaTix.Droid
{
    [Android.App.Activity(Icon = "@mipmap/launcher", Theme = "@style/MainTheme", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate. HandleNotification falls back to Application.Current while this is
        /// still null.
        /// </summary>
        private AndroidAltaTix app;

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // The messaging service launches with ClearTop and SingleTop, so a tap while this
            // activity is on top arrives here instead of in OnCreate.
            HandleNotification(intent);
        }

        protected override void OnCreate(Bundle bundle)
        {
            AppCenter.Start("APP_CENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
            // A setting that was never chosen (null) counts as false, so analytics stays off
            // unless the user opted in.
            Analytics.SetEnabledAsync(Settings.CollectAnalytics ?? false);

            // Both layouts are assigned before base.OnCreate so the activity is built with them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            Rg.Plugins.Popup.Popup.Init(this, bundle);
            Forms.Init(this, bundle);
            TintedImageRenderer.Init();
            Plugin.Toasts.ToastNotificatorImplementation.Init(this);

            // The field is assigned inside the call, so the app is reachable as soon as it exists.
            LoadApplication(app = new AndroidAltaTix(this));

            // Posted, so it runs once the app has started and built its services: a notification
            // tapped while the app was not running reaches this app, whose menu shows it when ready.
            Device.BeginInvokeOnMainThread(() => HandleNotification(Intent));
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private void HandleNotification(Intent intent)
        {
            var extras = intent?.Extras;
            // Only the extra whose key equals NOTIFICATION is used. A null intent, missing extras
            // or no such key ends handling.
            var key = extras?.KeySet().FirstOrDefault(str => str == MyFirebaseMessagingService.NOTIFICATION);
            if (key == null)
                return;

            // If neither the field nor Application.Current is the shared app type, the
            // notification is dropped.
            if (!((app ?? Application.Current) is global::AltaTix.Core.Forms.AltaTix altaTix))
                return;

            // Deserialised with the same converter the messaging service used to build the item.
            var notification = JsonConvert.DeserializeObject<BasePushNotificationItem>(extras.GetString(key), new PushNotificationConverter());
            altaTix.Resolve<INotificationService>().SetNotification(new PushNotificationItem() {PushNotification = notification});
            
        }

        [Export("SetTime")]
        public void SetTime(string time)
        {
            // Expects "H:mm" or "HH:mm". For example, "14:30" gives 14 hours plus 30 minutes, so
            // Now becomes today at 14:30 and stays frozen there on every read.
            var timeSplit = time.Split(':');
            var hours = timeSplit[0];
            var minutes = timeSplit[1];
            var timespan = TimeSpan.FromHours(Convert.ToInt32(hours)).Add(TimeSpan.FromMinutes(Convert.ToInt32(minutes)));
            Time.NowGetter = () => DateTime.Today.Add(timespan);
            CallInSickPage.ShowKeyboard = false;
        }

        [Export("GetTranslateString")]
        public string GetTranslateString(string key)
        {
            return Translator.Instance.GetText(key);
        }

        [Export("SetUrl")]
        public void SetUrl(string url)
        {
            // Replaces the global base address. The Uri constructor throws if the string is not a
            // valid absolute URI.
            GlobalConfig.Config.Uri = new Uri(url);
        }

        [Export("OpenSidebar")]
        public void OpenSidebar()
        {
            (Application.Current.MainPage as MainPage)?.OpenMenu();
        }

        [Export("LoginJumpToMenu")]
        public async void LoginJumpToMenu(string item)
        {
            // Json.NET stores a Tuple as Item1 and Item2. Here Item1 is the login token and Item2
            // is the menu to open, where null means the settings view.
            var loginInfo = JsonConvert.DeserializeObject<Tuple<string, MenuType?>>(item);
            var page = Application.Current.MainPage;
            if (page is MainPage wrapper)
            {
                if (!loginInfo.Item2.HasValue)
                    wrapper.ShowSettingsView();
                else
                    await wrapper.ShowView(loginInfo.Item2.Value);
            }
            else if ((page as NavigationPage)?.RootPage is LoginPage login)
            {
                // Logs in with the token, then waits three seconds for the login to replace
                // MainPage. The cast on the next line expects a MainPage by then.
                await login.ViewModel.LoginWithToken(loginInfo.Item1);
                await System.Threading.Tasks.Task.Delay(3000);
                wrapper = (MainPage) Application.Current.MainPage;
                if (!loginInfo.Item2.HasValue)
                    wrapper.ShowSettingsView();
                else
                    await wrapper.ShowView(loginInfo.Item2.Value);
            }
        }
    }
}
