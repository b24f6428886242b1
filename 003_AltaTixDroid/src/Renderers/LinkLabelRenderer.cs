/*
 * Renders LinkLabel as an Android label and runs Linkify over its TextView each time the element
 * changes. Web URLs, phone numbers, email addresses and map addresses in the text become tappable
 * links.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AltaTix.Core.LinkLabel), typeof(AltaTix.Droid.Renderers.LinkLabelRenderer))]

namespace AltaTix.Droid.Renderers
{
    public class LinkLabelRenderer : LabelRenderer
    {
        public LinkLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            // Linkify works on the text already in the control, so links reflect the text present
            // when the element is set.
            global::Android.Text.Util.Linkify.AddLinks(Control,
                    global::Android.Text.Util.MatchOptions.WebUrls 
                    | global::Android.Text.Util.MatchOptions.PhoneNumbers 
                    | global::Android.Text.Util.MatchOptions.EmailAddresses
                    | global::Android.Text.Util.MatchOptions.MapAddresses);
        }
    }
}
