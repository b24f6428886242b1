using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>A background colour to the text colour that reads on it: black on bright colours, white on dark ones.</summary>
    public class ContrastColorConverter : BaseConverter
    {
        /// <summary>Perceived brightness (ITU-R BT.601 weights) above one half.</summary>
        public static bool IsBrightColor(Color color) => color.R * 0.299 + color.G * 0.587 + color.B * 0.114 > 0.5;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Color color && !IsBrightColor(color) ? Color.White : Color.Black;

        // Bound TwoWay in CardHeader's style: a colour is left as it is.
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
