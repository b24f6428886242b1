// Stands in for the Xamarin.Forms.Platform.Android renderer bases the head derives from (ViewRenderer, EntryRenderer,
// LabelRenderer, WebViewRenderer, AppCompat.SwitchRenderer, FastRenderers.FrameRenderer, CellRenderer, TextCellRenderer,
// SwitchCellRenderer with the cell views) and Telerik's Android CalendarRenderer. Each base makes a stand-in native view
// and copies the element's values onto it, as the real ones do; HeadlessPlatform creates and calls them.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Webkit;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using AApplication = Android.App.Application;
using ASwitch = Android.Widget.Switch;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    static class Renderer
    {
        /// <summary>Moves the property-changed subscription from the old element to the new one.</summary>
        internal static T Swap<T>(T old, VisualElement element, PropertyChangedEventHandler changed) where T : VisualElement
        {
            if (old != null) old.PropertyChanged -= changed;
            var now = (T)element;
            if (now != null) now.PropertyChanged += changed;
            return now;
        }

        /// <summary>Whether a change of property name (null: all) concerns property.</summary>
        internal static bool Is(string name, BindableProperty property) => name == null || name == property.PropertyName;
    }

    public abstract class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public virtual AView View => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = Renderer.Swap(old, element, OnElementPropertyChanged);
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }
        public override AView View => (AView)Control ?? this;

        protected virtual TNativeView CreateNativeControl() => (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);

        protected void SetNativeControl(TNativeView control) => Control = control;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (Control == null && e.NewElement != null) SetNativeControl(CreateNativeControl());
            if (e.NewElement != null) UpdateNative(null);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) => UpdateNative(e.PropertyName);

        /// <summary>Copies the element's value(s) for a changed property (null: all) onto Control.</summary>
        private protected virtual void UpdateNative(string property) { }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }

        /// <summary>
        /// This stub copies only the text, the placeholder and their colours, and typing in the
        /// native field is not written back to Entry.Text. The real renderer also applies font,
        /// keyboard and alignment, and updates Entry.Text as the user types.
        /// </summary>
        private protected override void UpdateNative(string p)
        {
            if (Renderer.Is(p, Entry.TextProperty)) Control.Text = Element.Text;
            if (Renderer.Is(p, Entry.PlaceholderProperty)) Control.Hint = Element.Placeholder;
            if (Renderer.Is(p, Entry.TextColorProperty) && Element.TextColor != Color.Default) Control.SetTextColor(Element.TextColor.ToAndroid());
            if (Renderer.Is(p, Entry.PlaceholderColorProperty) && Element.PlaceholderColor != Color.Default) Control.SetHintTextColor(Element.PlaceholderColor.ToAndroid());
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context) { }

        private protected override void UpdateNative(string p)
        {
            // Formatted text becomes one plain string here, and only text and text colour are
            // copied. The real renderer draws the spans with their own styles and also applies
            // font and alignment.
            if (Renderer.Is(p, Label.TextProperty) || Renderer.Is(p, Label.FormattedTextProperty)) Control.Text = Element.FormattedText?.ToString() ?? Element.Text;
            if (Renderer.Is(p, Label.TextColorProperty) && Element.TextColor != Color.Default) Control.SetTextColor(Element.TextColor.ToAndroid());
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, AWebView>, IWebViewDelegate
    {
        public WebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            var first = Control == null;
            base.OnElementChanged(e);
            // A plain WebViewClient is attached, so nothing in this stub raises the element's
            // Navigating and Navigated events, which the real renderer raises through its own
            // client.
            if (first && Control != null) Control.SetWebViewClient(new WebViewClient());
        }

        private protected override void UpdateNative(string p)
        {
            if (Renderer.Is(p, WebView.SourceProperty)) Element.Source?.Load(this);
        }

        public void LoadHtml(string html, string baseUrl) => Control.LoadDataWithBaseURL(baseUrl ?? "file:///android_asset/", html, "text/html", "UTF-8", null);

        public void LoadUrl(string url) => Control.LoadUrl(url);
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class SwitchRenderer : ViewRenderer<Switch, SwitchCompat>
    {
        public SwitchRenderer(Context context) : base(context) { }

        /// <summary>A toggle of the native switch sets the element's IsToggled.</summary>
        protected override SwitchCompat CreateNativeControl()
        {
            var control = new SwitchCompat(Context);
            control.CheckedChange += (s, e) => ((IElementController)Element)?.SetValueFromRenderer(Switch.IsToggledProperty, e.IsChecked);
            return control;
        }

        private protected override void UpdateNative(string p)
        {
            if (Renderer.Is(p, Switch.IsToggledProperty)) Control.Checked = Element.IsToggled;
        }
    }
}

namespace Xamarin.Forms.Platform.Android.FastRenderers
{
    public class FrameRenderer : CardView, IVisualElementRenderer
    {
        readonly float defaultElevation;

        public FrameRenderer() : this(AApplication.Context) { }

        public FrameRenderer(Context context) : base(context) => defaultElevation = CardElevation;

        public Frame Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = Renderer.Swap(old, element, OnElementPropertyChanged);
            OnElementChanged(new ElementChangedEventArgs<Frame>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            if (e.NewElement != null) Update(null);
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) => Update(e.PropertyName);

        /// <summary>
        /// Only shadow, corner radius and background are copied in this stub; the real renderer
        /// also draws the frame's BorderColor.
        /// </summary>
        void Update(string p)
        {
            if (Renderer.Is(p, Frame.HasShadowProperty)) CardElevation = Element.HasShadow ? defaultElevation : 0;
            if (Renderer.Is(p, Frame.CornerRadiusProperty)) Radius = Element.CornerRadius;
            if (Renderer.Is(p, VisualElement.BackgroundColorProperty))
                SetCardBackgroundColor(Element.BackgroundColor == Color.Default ? global::Android.Graphics.Color.White : Element.BackgroundColor.ToAndroid());
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The row view: an icon, then a vertical layout of main and detail text, then an optional accessory.</summary>
    public class BaseCellView : LinearLayout
    {
        public BaseCellView(Context context, Cell cell) : base(context)
        {
            AddView(Image = new ImageView(context));
            var texts = new LinearLayout(context) { Orientation = global::Android.Widget.Orientation.Vertical };
            texts.AddView(MainText = new TextView(context));
            texts.AddView(DetailText = new TextView(context));
            AddView(texts);
        }

        public ImageView Image { get; }
        public TextView MainText { get; }
        public TextView DetailText { get; }
        public AView AccessoryView { get; private set; }

        protected void SetAccessoryView(AView view)
        {
            AccessoryView = view;
            AddView(view);
        }
    }

    public class SwitchCellView : BaseCellView
    {
        public SwitchCellView(Context context, Cell cell) : base(context, cell)
        {
            var toggle = new ASwitch(context);
            toggle.CheckedChange += (s, e) => { if (Cell != null) Cell.On = e.IsChecked; };
            SetAccessoryView(toggle);
        }

        public SwitchCell Cell { get; set; }
    }

    public class CellRenderer : IRegisterable
    {
        /// <summary>Called for each row shown; the renderer follows the cell's property changes from then on.</summary>
        public AView GetCell(Cell item, AView convertView, AViewGroup parent, Context context)
        {
            item.PropertyChanged -= OnCellPropertyChanged;
            item.PropertyChanged += OnCellPropertyChanged;
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, Context context) => convertView ?? new BaseCellView(context, item);

        protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public class TextCellRenderer : CellRenderer
    {
        BaseCellView view;

        protected override AView GetCellCore(Cell item, AView convertView, AViewGroup parent, Context context)
        {
            view = convertView as BaseCellView ?? new BaseCellView(context, item);
            Update((TextCell)item, null);
            return view;
        }

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);
            if (view != null) Update((TextCell)sender, e.PropertyName);
        }

        void Update(TextCell cell, string p)
        {
            if (Renderer.Is(p, TextCell.TextProperty)) view.MainText.Text = cell.Text;
            if (Renderer.Is(p, TextCell.DetailProperty)) view.DetailText.Text = cell.Detail;
            if (Renderer.Is(p, TextCell.TextColorProperty) && cell.TextColor != Color.Default) view.MainText.SetTextColor(cell.TextColor.ToAndroid());
            if (Renderer.Is(p, TextCell.DetailColorProperty) && cell.DetailColor != Color.Default) view.DetailText.SetTextColor(cell.DetailColor.ToAndroid());
        }
    }

    public class SwitchCellRenderer : CellRenderer
    {
        SwitchCellView view;

        protected override AView GetCellCore(Cell item, AView convertView, AViewGroup parent, Context context)
        {
            view = convertView as SwitchCellView ?? new SwitchCellView(context, item);
            view.Cell = (SwitchCell)item;
            Update(null);
            return view;
        }

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);
            if (view != null) Update(e.PropertyName);
        }

        void Update(string p)
        {
            if (Renderer.Is(p, SwitchCell.TextProperty)) view.MainText.Text = view.Cell.Text;
            if (Renderer.Is(p, SwitchCell.OnProperty)) ((ASwitch)view.AccessoryView).Checked = view.Cell.On;
        }
    }
}

namespace Telerik.XamarinForms.InputRenderer.Android
{
    using Com.Telerik.Widget.Calendar;
    using Telerik.XamarinForms.Input;

    public class CalendarRenderer : ViewRenderer<RadCalendar, RadCalendarView>
    {
        /// <summary>
        /// This stub copies none of the RadCalendar's properties onto the native calendar view,
        /// unlike Telerik's renderer.
        /// </summary>
        public CalendarRenderer() : base(AApplication.Context) { }
    }
}
