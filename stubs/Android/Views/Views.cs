// Stands in for Android's native views: Android.Views (View, ViewGroup), Android.Widget (LinearLayout, TextView, EditText,
// ImageView, CompoundButton, Switch), Android.Webkit (WebView, WebViewClient), Android.Text.Util.Linkify, the support
// library's CardView and SwitchCompat and Telerik's RadCalendarView. They draw nothing and keep what is set on them.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Headless;
using Android.Views;
using Android.Widget;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        public Drawable Background { get; set; } = new Drawable();
        public ColorStateList BackgroundTintList { get; set; }

        /// <summary>
        /// Always replaces the background with a new ColorDrawable, while Android recolors the
        /// background in place when it already is a ColorDrawable, so a reference kept to the old
        /// drawable sees the new color there but not here.
        /// </summary>
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        /// <summary>
        /// Android throws IllegalStateException when the child already has a parent; here nothing
        /// is checked, so one view can be added twice or to two groups.
        /// </summary>
        public void AddView(View child) => children.Add(child);
    }
}

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public string Hint { get; set; }
        public Color? TextColor { get; private set; }
        public Color? HintTextColor { get; private set; }

        /// <summary>The texts Linkify made clickable.</summary>
        public IList<string> Links { get; } = new List<string>();

        public void SetTextColor(Color color) => TextColor = color;
        public void SetHintTextColor(Color color) => HintTextColor = color;
        /// <summary>
        /// The drawable id is ignored, while Android draws the text cursor with it.
        /// </summary>
        public void SetTextCursorDrawable(int drawable) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Drawable Drawable { get; } = new Drawable();

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => Drawable.SetColorFilter(color, mode);
        public void ClearColorFilter() => Drawable.ClearColorFilter();
    }

    public class CompoundButton : TextView
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context) { }

        /// <summary>A change raises CheckedChange, as the user's tap or setChecked does on Android.</summary>
        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) => IsChecked = isChecked;
            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }

        public Drawable ThumbDrawable { get; set; } = new Drawable();
    }
}

namespace Android.Webkit
{
    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    /// <summary>Loads nothing from the network; a load finishes on the next turn of the main loop.</summary>
    public class WebView : View
    {
        public WebView(Context context) : base(context) { }

        public WebViewClient WebViewClient { get; private set; }
        public string Url { get; private set; }
        public string Data { get; private set; }

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        public void LoadUrl(string url) => Load(url, null);

        /// <summary>
        /// The mime type, encoding and history URL are ignored, while Android uses the first two to
        /// read the data and the last as the entry in the back history.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Load(baseUrl ?? "about:blank", data);

        void Load(string url, string data)
        {
            Url = url;
            Data = data;
            MainLoop.Current.Post(() => WebViewClient?.OnPageFinished(this, url));
        }
    }
}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions
    {
        WebUrls = 1,
        EmailAddresses = 2,
        PhoneNumbers = 4,
        MapAddresses = 8,
    }

    /// <summary>Finds web, e-mail and phone links; map addresses (US street addresses on Android) are not recognised.</summary>
    public static class Linkify
    {
        static readonly (MatchOptions Kind, Regex Pattern)[] patterns =
        {
            (MatchOptions.WebUrls, new Regex(@"\b(?:https?://|www\.)[^\s<>""]+", RegexOptions.IgnoreCase)),
            (MatchOptions.EmailAddresses, new Regex(@"[\w.+-]+@[\w-]+(?:\.[\w-]+)+")),
            (MatchOptions.PhoneNumbers, new Regex(@"(?<![\w@/.])\+?\d(?:[ ()-]?\d){5,14}(?![\w@/])")),
        };

        public static bool AddLinks(TextView text, MatchOptions mask)
        {
            text.Links.Clear();
            foreach (var (kind, pattern) in patterns)
                if ((mask & kind) != 0)
                    foreach (Match m in pattern.Matches(text.Text ?? ""))
                        text.Links.Add(m.Value);
            return text.Links.Count > 0;
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class CardView : ViewGroup
    {
        public CardView(Context context) : base(context) { }

        public float CardElevation { get; set; } = 2f;
        public float MaxCardElevation { get; set; } = 2f;
        public float Radius { get; set; }
        public Color CardBackgroundColor { get; private set; } = Color.White;

        public void SetCardBackgroundColor(Color color) => CardBackgroundColor = color;
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }

        public Drawable ThumbDrawable { get; set; } = new Drawable();
        public Drawable TrackDrawable { get; set; } = new Drawable();
    }
}

namespace Com.Telerik.Widget.Calendar
{
    public class RadCalendarView : View
    {
        public RadCalendarView(Context context) : base(context) { }

        public Java.Util.Locale Locale { get; set; } = new Java.Util.Locale(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
    }
}
