using System;
using System.Globalization;
using AltaTix.Core.Helpers;
using AltaTix.Core.Services;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>A date and time as "Today 09:00", "Yesterday 14:30" or, further back, the full date and time.</summary>
    public class PrettyDateConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime date))
                return value;

            switch ((Time.Now.Date - date.Date).Days)
            {
                case 0: return $"{Translator.Instance.GetText("Today")} {date:HH:mm}";
                case 1: return $"{Translator.Instance.GetText("Yesterday")} {date:HH:mm}";
                default: return date.GetUmsDateTimeString();
            }
        }
    }
}
