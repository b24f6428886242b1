// Stands in for Xamarin.Forms.Platform.Android's entry points: Forms.Init, ExportRenderer/ExportCell, FormsAppCompatActivity
// (LoadApplication; its start sends Application.SendStart), ColorExtensions.ToAndroid and ElementChangedEventArgs.
// The platform work behind them is Android.Headless.HeadlessPlatform.
using System;
using Android.Content;
using Android.Headless;
using Android.OS;
using Android.Support.V7.App;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle) => HeadlessPlatform.Init(activity);
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Application application;
        bool started;

        /// <summary>
        /// This stub only stores these layout ids, whereas the real activity inflates them as its
        /// tab layout and toolbar.
        /// </summary>
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Application.ClearCurrent();
        }

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            HeadlessPlatform.Application = application;
        }

        /// <summary>The first start after create starts the Forms app.</summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (started || application == null) return;
            started = true;
            application.SendStart();
        }

        public override void OnBackPressed()
        {
            if (!HeadlessPlatform.SendBackButtonPressed()) base.OnBackPressed();
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => AColor.Argb(Byte(self.A), Byte(self.R), Byte(self.G), Byte(self.B));

        static int Byte(double component) => (int)Math.Round(Math.Max(0, Math.Min(1, component)) * 255);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }
}
