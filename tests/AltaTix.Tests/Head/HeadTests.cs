/*
 * Checks output on the Android side of the headless platform: the colours the renderer gives the
 * login entry, and a toast raised from a view model.
 */
using System.Linq;
using Android.Headless;
using AltaTix.Core.ViewModels;
using AltaTix.Core.ViewModels.Base;
using Plugin.Toasts;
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

            // The screen line shows the username entry with its placeholder and hint colour.
            Assert.Contains("#LoginTxtUsername  (Username) hint=#B2000000", phone.Screen());
            var native = (Android.Widget.EditText) HeadlessPlatform.GetNativeView(phone.Find("LoginTxtUsername"));
            // The native EditText is tinted with the secondary colour while its own background
            // colour has alpha 0, so only the tint shows.
            Assert.Equal(BaseViewModel.ColorSecondary.ToAndroid(), native.BackgroundTintList.DefaultColor);
            Assert.Equal(0, ((Android.Graphics.Drawables.ColorDrawable) native.Background).Color.A);
        }

        [Fact]
        public void AToastFromAViewModelShowsItsLevelAndText()
        {
            TestApp.Start();
            var count = ToastNotificator.Shown.Count;

            // ShowToast turns the warning level into a Warning toast titled "Warning" and appends
            // "..." to the text, as the checks below show.
            MainLoop.Current.Invoke(() => TestApp.Resolve<LoginViewModel>().ShowToast("Loading", ToastLevel.Warning));

            var toast = ToastNotificator.Shown.Skip(count).Single();
            Assert.Equal(ToastNotificationType.Warning, toast.Type);
            Assert.Equal("Warning", toast.Title);
            Assert.Equal("Loading...", toast.Description);
        }
    }
}
