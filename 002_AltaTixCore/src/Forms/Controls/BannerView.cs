// A ribbon across the top-left corner carrying Text. Its thickness is BannerSize and its length
// BannerWidth times FontSize; the view clips it to a clean corner.
using System;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Controls
{
    /// <summary>
    /// Every bindable property below is made by Create, so any change reruns Update, which copies
    /// all values to the ribbon and recomputes its bounds.
    /// </summary>
    public class BannerView : ContentView
    {
        public static readonly BindableProperty TextProperty = Create(nameof(Text), typeof(string), null);
        public static readonly BindableProperty TextColorProperty = Create(nameof(TextColor), typeof(Color), Color.White);
        public static readonly BindableProperty BannerColorProperty = Create(nameof(BannerColor), typeof(Color), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Create(nameof(FontSize), typeof(double), 14d);
        public static readonly BindableProperty BannerSizeProperty = Create(nameof(BannerSize), typeof(double), 1.5);
        public static readonly BindableProperty BannerWidthProperty = Create(nameof(BannerWidth), typeof(double), 6d);

        /// <summary>
        /// The rotation turns about the label's centre, which is why Update positions the ribbon by
        /// its centre; NoWrap keeps the text on one line.
        /// </summary>
        private readonly Label ribbon = new Label
        {
            Rotation = -45,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.NoWrap
        };

        public BannerView()
        {
            // Clipping cuts off the ribbon ends that overhang the corner, including the part at
            // negative x.
            IsClippedToBounds = true;
            // Touches pass through the banner to the views beneath it.
            InputTransparent = true;
            Content = new AbsoluteLayout { Children = { ribbon } };
            // Needed because propertyChanged callbacks do not fire for default values, so
            // otherwise the defaults would never reach the ribbon.
            Update();
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color BannerColor { get => (Color)GetValue(BannerColorProperty); set => SetValue(BannerColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public double BannerSize { get => (double)GetValue(BannerSizeProperty); set => SetValue(BannerSizeProperty, value); }
        public double BannerWidth { get => (double)GetValue(BannerWidthProperty); set => SetValue(BannerWidthProperty, value); }

        private static BindableProperty Create(string name, Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(BannerView), defaultValue, propertyChanged: (b, o, n) => ((BannerView)b).Update());

        private void Update()
        {
            ribbon.Text = Text;
            ribbon.TextColor = TextColor;
            ribbon.BackgroundColor = BannerColor;
            ribbon.FontSize = FontSize;

            // The ribbon's centre line runs from (0, 2c) to (2c, 0), so its ends meet the edges.
            var length = FontSize * BannerWidth;
            var thickness = FontSize * BannerSize;
            // With the defaults, length is 14 × 6 = 84, thickness is 14 × 1.5 = 21, and c is 84 /
            // 2.83 ≈ 29.7. The box is then (−12.3, 19.2, 84, 21), centred at (29.7, 29.7), and
            // half the length, 42, rotated by 45° spans 29.7 on each axis.
            var c = length / (2 * Math.Sqrt(2));
            AbsoluteLayout.SetLayoutBounds(ribbon, new Rectangle(c - length / 2, c - thickness / 2, length, thickness));
        }
    }
}
