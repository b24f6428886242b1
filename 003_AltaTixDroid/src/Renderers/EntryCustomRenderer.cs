/*
 * Android renderer for every Forms Entry that styles the native EditText each time the element
 * changes. It derives a faded hint color from the text color and tints the underline with
 * ColorSecondary. It also removes the custom cursor drawable and, for NoFrameEntry, clears the
 * background. Each step branches on the Android version, because the needed API exists only on
 * newer releases.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using AltaTix.Core.ViewModels.Base;
using System.Runtime.CompilerServices;
using AltaTix.Core.Forms.Controls;

[assembly: ExportRenderer(typeof(Entry), typeof(AltaTix.Droid.Renderers.EntryCustomRenderer))]

namespace AltaTix.Droid.Renderers
{
    public class EntryCustomRenderer : Xamarin.Forms.Platform.Android.EntryRenderer
    {
        public EntryCustomRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Without a native control none of the styling below can be applied.
            if (Control == null)
            {
                return;
            }
            // A default text colour keeps the platform's own hint colour, which already fades it.
            if (Element != null && !Element.TextColor.IsDefault)
            {
                var c = Element.TextColor;
                // Forms color channels run from 0 to 1 and are scaled to bytes. For example, an
                // opaque text color with A = 1 gives alpha 255.
                var alpha = (byte)(c.A * 255);
                var red = (byte)(c.R * 255);
                var green = (byte)(c.G * 255);
                var blue = (byte)(c.B * 255);

                // The hint keeps the text's RGB at 70% of its alpha. For example, alpha 255
                // becomes (byte)178.5, which is 178.
                Control.SetHintTextColor(Android.Graphics.Color.Argb((byte)(alpha * 0.7f), red, green, blue));
            }
            // Lollipop and later take a background tint list. Older versions tint the existing
            // background drawable with a SrcAtop filter instead.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Control.BackgroundTintList = Android.Content.Res.ColorStateList
                    .ValueOf(BaseViewModel.ColorSecondary.ToAndroid());
            }
            else
            {
                this.Control.Background.SetColorFilter(BaseViewModel.ColorSecondary.ToAndroid(), PorterDuff.Mode.SrcAtop);
            }

            // No cursor drawable draws the cursor in the text colour. From Android 10 this is public
            // API; before it, the private TextView field mCursorDrawableRes is set to 0 through JNI.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                Control.SetTextCursorDrawable(0);
            }
            else
            {
                var cursorHandle = Android.Runtime.JNIEnv.GetFieldID(Android.Runtime.JNIEnv.
                    FindClass(typeof(TextView)), "mCursorDrawableRes", "I");
                Android.Runtime.JNIEnv.SetField(Control.Handle, cursorHandle, 0);
            }

            // This runs after the tinting, so a NoFrameEntry's background ends up fully
            // transparent and no tinted underline is shown.
            if (Element is NoFrameEntry)
            {
                Control.SetBackgroundColor(Android.Graphics.Color.Argb(0, 0, 0, 0)); 
            }
        }
    }
}
