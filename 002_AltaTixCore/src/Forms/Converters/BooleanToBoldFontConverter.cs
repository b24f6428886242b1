/*
 * Maps true to bold, and anything else, including null or non-bool values, to normal font
 * attributes.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    public class BooleanToBoldFontConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b ? FontAttributes.Bold : FontAttributes.None;
    }
}
