/*
 * One-way Xamarin.Forms binding converter that hands an IBaseTimetable item to
 * DateTimeHelper.GetStartEndTime for display.
 */
using System;
using System.Globalization;
using AltaTix.Core.Helpers;
using AltaTix.Core.Models.Timetable;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Controls.Timetable
{
    public class BaseTimetableToStartEndTimeConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not an IBaseTimetable, null included, converts to null instead of
            // throwing.
            return value is IBaseTimetable item ? DateTimeHelper.GetStartEndTime(item) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back is unsupported, so bindings using this converter must not push values
            // back to the source.
            throw new InvalidOperationException();
        }

        #endregion
    }
}
