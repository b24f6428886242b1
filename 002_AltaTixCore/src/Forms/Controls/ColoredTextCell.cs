// A TextCell with a background colour; the Android head's renderer paints it and picks a
// contrasting text colour.
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Controls
{
    public class ColoredTextCell : TextCell
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ColoredTextCell), Color.Default);

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }
    }
}
