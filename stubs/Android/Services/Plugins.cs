// Stands in for the Android halves of the plugins MainActivity starts: Rg.Plugins.Popup.Popup.Init (puts the popup stack
// on screen), Plugin.Toasts.ToastNotificatorImplementation, Plugin.Permissions.PermissionsImplementation (takes the
// answers Android gives) and Plugin.CrossPlatformTintedImage.Android.TintedImageRenderer (tints the native image).
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Headless;
using Android.OS;
using Android.Widget;
using Plugin.CrossPlatformTintedImage.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using APermission = Android.Content.PM.Permission;
using PorterDuff = Android.Graphics.PorterDuff;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(Context context, Bundle bundle) => HeadlessPlatform.Popups = () => PopupNavigation.Instance.PopupStack;
    }
}

namespace Plugin.Toasts
{
    public class ToastNotificatorImplementation : ToastNotificator
    {
        /// <summary>
        /// Empty here, while the real plugin keeps the activity to show its toasts from.
        /// </summary>
        public static void Init(Activity activity) { }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>
        /// The answers are dropped here, while the real plugin completes the pending permission
        /// requests with them.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, APermission[] grantResults) { }
    }
}

namespace Plugin.CrossPlatformTintedImage.Android
{
    public class TintedImageRenderer : ViewRenderer<TintedImage, ImageView>
    {
        public TintedImageRenderer(Context context) : base(context) { }

        public static void Init() => Registrar.Registered.Register(typeof(TintedImage), typeof(TintedImageRenderer));

        protected override void OnElementChanged(ElementChangedEventArgs<TintedImage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null) Tint();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == TintedImage.TintColorProperty.PropertyName) Tint();
        }

        void Tint()
        {
            var tint = Element.TintColor;
            if (tint == Xamarin.Forms.Color.Transparent || tint == Xamarin.Forms.Color.Default) Control.ClearColorFilter();
            else Control.SetColorFilter(tint.ToAndroid(), PorterDuff.Mode.SrcIn);
        }
    }
}
