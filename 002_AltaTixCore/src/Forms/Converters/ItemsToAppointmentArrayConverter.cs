/*
 * Null or non-enumerable values give null instead of an array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AltaTix.Core.Models.Timetable;
using Telerik.XamarinForms.Input;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>Lessons to calendar appointments (start, end and subject).</summary>
    public class ItemsToAppointmentArrayConverter : BaseConverter
    {
        /// <summary>
        /// Items that are not IHomeworkTimetable still become appointments, but with a null Title.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            (value as IEnumerable<IBaseTimetable>)?.Select(i => new Appointment
            {
                StartDate = i.StartTime,
                EndDate = i.EndTime,
                Title = (i as IHomeworkTimetable)?.Subject
            }).ToArray<IAppointment>();
    }
}
