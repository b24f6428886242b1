/*
 * Android renderer for every Forms Switch that draws the track gray and tints the thumb by state:
 * ColorPrimary when on, ColorSecondary when off. Changes can come from the native control, through
 * its CheckedChange handler, or from the Forms side, through IsToggled property changes. Both
 * paths end in CheckChanged, which reads Control.Checked and so always paints the native state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Graphics;
using AltaTix.Core.ViewModels.Base;

[assembly: ExportRenderer(typeof(Switch), typeof(AltaTix.Droid.Renderers.CustomSwitchRenderer))]

namespace AltaTix.Droid.Renderers
{
    public class CustomSwitchRenderer : Xamarin.Forms.Platform.Android.AppCompat.SwitchRenderer
    {
        public CustomSwitchRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            // The track filter and the handler are set up only for the first element, so later
            // element swaps do not add a second handler.
            if (e.OldElement == null)
            {
                Control.TrackDrawable.SetColorFilter(Android.Graphics.Color.Gray, PorterDuff.Mode.Multiply);
                CheckChanged();

                Control.CheckedChange += (s, args) =>
                {
                    ((IElementController)Element).SetValueFromRenderer(Switch.IsToggledProperty, args.IsChecked);
                    CheckChanged();
                };
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Switch.IsToggledProperty.PropertyName)
            {
                CheckChanged();
            }
        }

        /// <summary>
        /// Applies the thumb filter twice, once immediately and again after 100 ms. Because the
        /// method is async void, callers do not wait for the second application.
        /// </summary>
        private async void CheckChanged()
        {
            var thumbColor = Control.Checked ? BaseViewModel.ColorPrimary : BaseViewModel.ColorSecondary;
            Control.ThumbDrawable.SetColorFilter(thumbColor.ToAndroid(), PorterDuff.Mode.Multiply);
            await System.Threading.Tasks.Task.Delay(100);
            Control.ThumbDrawable.SetColorFilter(thumbColor.ToAndroid(), PorterDuff.Mode.Multiply);
        }
    }
}
