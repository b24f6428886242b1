using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>Italic while nothing is chosen (null), normal otherwise.</summary>
    public class NullToItalicConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value == null ? FontAttributes.Italic : FontAttributes.None;
    }
}
