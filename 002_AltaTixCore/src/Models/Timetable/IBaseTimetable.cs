using System;

namespace AltaTix.Core.Models.Timetable
{
    public interface IBaseTimetable
    {
        DateTime StartTime { get; }

        DateTime EndTime { get; }
    }
}
