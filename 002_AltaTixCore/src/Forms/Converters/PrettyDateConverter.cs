using System;
using System.Globalization;
using AltaTix.Core.Helpers;
using AltaTix.Core.Services;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>
    /// A date (DateTime or date text) to friendly text: "Today 14:05", "Yesterday 09:30",
    /// otherwise the long date and time. Text that is no date is shown as it is.
    /// </summary>
    public class PrettyDateConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value is DateTime d)
                date = d;
            else if (!(value is string text && DateTime.TryParse(text, culture, DateTimeStyles.None, out date)))
                return value;

            var days = (Time.Now.Date - date.Date).Days;
            if (days != 0 && days != 1)
                return date.GetUmsDateTimeString();

            var day = Translator.Instance.GetText(days == 0 ? "Today" : "Yesterday");
            return date.TimeOfDay == TimeSpan.Zero ? day : $"{day} {date:HH:mm}";
        }
    }
}
