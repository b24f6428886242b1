/*
 * Sets the Telerik RadCalendar's Android control to the app's current language. The locale is
 * built from the translator's two-letter ISO language code.
 */
using Android.Widget;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.InputRenderer;
using Telerik.XamarinForms.InputRenderer.Android;
using AltaTix.Core.Services;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(RadCalendar), typeof(AltaTix.Droid.Renderers.LocaleCalendarRenderer))]

namespace AltaTix.Droid.Renderers
{
    public class LocaleCalendarRenderer : CalendarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<RadCalendar> e)
        {
            base.OnElementChanged(e);

            try
            {
                var locale = new Java.Util.Locale(Translator.Instance.Language.TwoLetterISOLanguageName);
                // Setting the locale is skipped when the control already uses an equal locale.
                if(Control.Locale?.Equals(locale) == true)
                {
                    return;
                }
                Control.Locale = locale;
            }
            catch
            {

            }
        }
    }
}
