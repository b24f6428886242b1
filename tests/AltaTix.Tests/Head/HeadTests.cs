using System;
using System.Linq;
using Android.Graphics;
using Android.Headless;
using Android.OS;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.ViewModels;
using AltaTix.Core.ViewModels.Base;
using Plugin.Toasts;
using UMS.Data.Models.App.Notifications;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace AltaTix.Tests.Head
{
    public class HeadTests
    {
        [Fact]
        public void LoginEntriesShowTheirRenderersColours()
        {
            var phone = TestApp.Start();

            Assert.Contains("#LoginTxtUsername  (Username) hint=#B2000000", phone.Screen());
            var native = (Android.Widget.EditText) HeadlessPlatform.GetNativeView(phone.Find("LoginTxtUsername"));
            Assert.Equal(BaseViewModel.ColorSecondary.ToAndroid(), native.BackgroundTintList.DefaultColor);
            Assert.Equal(0, ((Android.Graphics.Drawables.ColorDrawable) native.Background).Color.A);
        }

        [Fact]
        public void ATappedNewsPushReachesTheNotificationService()
        {
            var phone = TestApp.Start();

            phone.Run("push {\"Type\":\"PUSH_NEWS\",\"Title\":\"New article\",\"Message\":\"Read it\",\"NewsId\":\"1\"}");
            var posted = AndroidSystem.NotificationManager.GetActiveNotifications().Last().Notification;
            Assert.Equal("New article", posted.ContentTitle);
            phone.Run("tapnotification");

            var item = (PushNotificationItem) TestApp.Resolve<INotificationService>().GetNotification();
            Assert.Equal(1, ((NewsPushNotification) item.PushNotification).NewsId);
        }

        [Fact]
        public void DeviceInfoReportsTheStandInDevice()
        {
            TestApp.Start();
            var info = TestApp.Resolve<IDeviceInfoService>();

            Assert.Equal(AndroidSystem.VersionName, info.AppVersion);
            Assert.Equal(Build.Manufacturer + " " + Build.Model, info.DeviceName);
            AndroidSystem.NetworkConnected = false;
            try { Assert.False(info.IsNetworkAvailable); }
            finally { AndroidSystem.NetworkConnected = true; }
        }

        [Fact]
        public void ABarcodeIsAPngOfTheAskedSize()
        {
            TestApp.Start();

            var png = MainLoop.Current.Run(() => TestApp.Resolve<IBarcodeGenerator>().CreateBarcode("20231234", ZXing.BarcodeFormat.CODE_128, 300, 120));

            Assert.Equal(new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' }, png.Take(4));
            Assert.Equal(300, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
            Assert.Equal(120, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
        }

        [Fact]
        public void AToastFromAViewModelShowsItsLevelAndText()
        {
            TestApp.Start();
            var count = ToastNotificator.Shown.Count;

            MainLoop.Current.Invoke(() => TestApp.Resolve<LoginViewModel>().ShowToast("Loading", ToastLevel.Warning));

            var toast = ToastNotificator.Shown.Skip(count).Single();
            Assert.Equal(ToastNotificationType.Warning, toast.Type);
            Assert.Equal("Warning", toast.Title);
            Assert.Equal("Loading...", toast.Description);
        }
    }
}
