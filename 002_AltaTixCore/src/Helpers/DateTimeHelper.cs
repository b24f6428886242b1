/*
 * Extension methods that turn DateTime values and timetable items into display strings. Most use
 * the Translator language. The long-form formatters try culture patterns first and build a fixed
 * string by hand if formatting throws FormatException.
 */
using System;
using System.Globalization;
using AltaTix.Core.Models;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.Services;
using Xamarin.Forms;

namespace AltaTix.Core.Helpers
{
    /// <summary>
    /// This class contains helpers methods for DateTime
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Zero-padded day/month/year hour:minute layout that ignores language, e.g. 5 March 2024
        /// 09:07 gives "05/03/2024 09:07".
        /// </summary>
        public static string ToUmsString(this DateTime dt) => string.Format("{0:D2}/{1:D2}/{2:D4} {3:D2}:{4:D2}", dt.Day, dt.Month, dt.Year, dt.Hour, dt.Minute);
        /// <summary>
        /// No provider is passed, so the month name follows the current thread culture, not the
        /// Translator language. The day is not padded.
        /// </summary>
        public static string GetUmsShortDateString(this DateTime date) => string.Format("{0} {1:MMM} {2:yyyy}", date.Day, date, date);

        public static string GetUmsDateString(this DateTime date)
        {
            try
            {
                return date.ToString("D", Translator.Instance.Language)?.FirstCharToUpper();
            }
            catch (FormatException)
            {
                var dayOfWeek = DateTimeFormatInfo.GetInstance(Translator.Instance.Language).GetDayName(date.DayOfWeek);
                return $"{dayOfWeek.FirstCharToUpper()} d. {date.Day} {date:MMM} {date:yyyy}";
            }
        }

        public static string GetUmsDateTimeString(this DateTime date)
        {
            try
            {
                // Exactly midnight is treated as a date with no time, so the result has no
                // "00:00".
                if (date.TimeOfDay == TimeSpan.Zero)
                {
                    return date.ToString("D", Translator.Instance.Language)?.FirstCharToUpper();
                }

                // "f" is the long date followed by the short time.
                return date.ToString("f", Translator.Instance.Language)?.FirstCharToUpper();
            }
            catch (FormatException)
            {
                var dayOfWeek = DateTimeFormatInfo.GetInstance(Translator.Instance.Language).GetDayName(date.DayOfWeek);
                return $"{dayOfWeek.FirstCharToUpper()} d. {date.Day} {date:MMM} {date:yyyy} {date:HH}:{date:mm}";
            }
        }

        /// <summary>
        /// Uses 24-hour times, e.g. "08:30 - 10:00".
        /// </summary>
        public static string GetStartEndTime(this IBaseTimetable item) =>
            $"{item.StartTime:HH:mm} - {item.EndTime:HH:mm}";
    }
}
