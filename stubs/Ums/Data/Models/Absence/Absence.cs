// Stands in for the maker's UMS.Data.Models.Absence models: a student's registration in a lesson as the teacher sees
// it, a student's absence statistic for a period (totals, rows per course and per activity, the registered absences),
// and the school's call-in-sick settings.
using System;
using System.Collections.Generic;
using UMS.Data.Models.Timetable;

namespace UMS.Data.Models.Absence
{
    public class AbsenceRegistration
    {
        public int LessonId { get; set; }
        public string StudentId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>Null while the teacher has registered nothing.</summary>
        public AbsenceStatus? Status { get; set; }
        public int MinutesLate { get; set; }
        public string Note { get; set; }
        public string AbsenceReason { get; set; }
        public string Messages { get; set; }
    }

    /// <summary>Registered lessons counted by status.</summary>
    public class AbsenceCounts
    {
        public int present { get; set; }
        public int late { get; set; }
        public int legal { get; set; }
        public int illegal { get; set; }

        public void Add(AbsenceStatus status)
        {
            switch (status)
            {
                case AbsenceStatus.Present: present++; break;
                case AbsenceStatus.Late: late++; break;
                case AbsenceStatus.Legal: legal++; break;
                default: illegal++; break;
            }
        }
    }

    public class AbsenceUserStatistic : AbsenceCounts
    {
        public DateTime from { get; set; }
        public DateTime to { get; set; }
        public List<AbsenceCourseStatistic> courses { get; set; } = new List<AbsenceCourseStatistic>();
        public List<AbsenceActivityStatistic> activities { get; set; } = new List<AbsenceActivityStatistic>();
        /// <summary>The lessons with a late, legal or illegal registration, newest first.</summary>
        public List<TimetableItem> absences { get; set; } = new List<TimetableItem>();
    }

    public class AbsenceCourseStatistic : AbsenceCounts
    {
        public string course { get; set; }
        public string courseLevel { get; set; }
        public string courseDescription { get; set; }
    }

    public class AbsenceActivityStatistic : AbsenceCounts
    {
        public string activity { get; set; }
        public string name { get; set; }
    }

    public class CallInSickSettings
    {
        /// <summary>The time of day from which, and until which, a student may call in sick.</summary>
        public TimeSpan From { get; set; }
        public TimeSpan To { get; set; }
        public string Rules { get; set; }
        /// <summary>The report can go to the school's absence registration, and to Elevplan.</summary>
        public bool School { get; set; }
        public bool Elevplan { get; set; }
    }
}
