/*
 * Holds one day's lessons as a list for a grouped view. It carries a full date header from
 * GetUmsDateString and a short header that is just the day of the month, for example 7.
 */
using System;
using System.Collections.Generic;
using AltaTix.Core.Helpers;
using AltaTix.Core.Models.Timetable;

namespace AltaTix.Core.ViewModels.Timetable
{
    /// <summary>The lessons of one day in the days list.</summary>
    public class TimetableGroup : List<IBaseTimetable>
    {
        public TimetableGroup(DateTime date, IEnumerable<IBaseTimetable> lessons) : base(lessons)
        {
            Header = date.GetUmsDateString();
            ShortHeader = date.Day.ToString();
        }

        public string Header { get; }

        public string ShortHeader { get; }
    }
}
