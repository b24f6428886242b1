using System;
using System.Globalization;
using AltaTix.Core.Helpers;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>A date to its long date and time text in the app's language (the date alone at midnight).</summary>
    public class DateTimeToUmsDateTimeConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is DateTime date ? date.GetUmsDateTimeString() : null;
    }
}
