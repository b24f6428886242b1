using System;
using System.Globalization;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>True when the value is a string with text.</summary>
    public class StringToVisibleConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !string.IsNullOrEmpty(value as string);
    }
}
