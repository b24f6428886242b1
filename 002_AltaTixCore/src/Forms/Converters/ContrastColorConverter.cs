using System;
using System.Globalization;
using AltaTix.Core.Helpers;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>A background colour to the text colour that reads on it: black on bright colours, white on dark ones.</summary>
    public class ContrastColorConverter : BaseConverter
    {
        public static bool IsBrightColor(Color color) => ColorHelper.IsBrightColor(color);

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Color color && !IsBrightColor(color) ? Color.White : Color.Black;

        // Bound TwoWay in CardHeader's style: a colour is left as it is.
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
