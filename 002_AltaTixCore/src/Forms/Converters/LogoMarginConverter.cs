using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>Menu width to the logo's margin: a sixth of the width on each side, so the logo scales with the menu.</summary>
    public class LogoMarginConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var side = value is double width && width > 0 ? width / 6 : 0;
            return new Thickness(side, 16, side, 8);
        }
    }
}
