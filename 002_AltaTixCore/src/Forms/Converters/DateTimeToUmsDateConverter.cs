using System;
using System.Globalization;
using AltaTix.Core.Helpers;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>A date to its long date text in the app's language.</summary>
    public class DateTimeToUmsDateConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is DateTime date ? date.GetUmsDateString() : null;
    }
}
