using System;
using System.Globalization;
using AltaTix.Core.Helpers;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>A date to the app's fixed day/month/year hour:minute text.</summary>
    public class DateTimeToStringConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is DateTime date ? date.ToUmsString() : null;
    }
}
