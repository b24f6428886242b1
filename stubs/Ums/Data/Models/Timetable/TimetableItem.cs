// Stands in for the maker's UMS.Data.Models.Timetable models: one lesson as the signed-in user sees it, and the
// attendance statuses a student can have for it.
using System;

namespace UMS.Data.Models.Timetable
{
    public enum AbsenceStatus
    {
        Present,
        Late,
        Legal,
        Illegal
    }

    public class TimetableItem
    {
        public int Id { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public string ClassName { get; set; }
        public string Location { get; set; }
        public string HtmlBody { get; set; }
        public string Homework { get; set; }
        /// <summary>The teacher has registered the lesson's attendance.</summary>
        public bool Verified { get; set; }
        /// <summary>The user's attendance; null when none is registered (or the user is not a student).</summary>
        public AbsenceStatus? AbsenceStatus { get; set; }
        public string AbsenceReason { get; set; }
        /// <summary>The user may give a reason for this absence.</summary>
        public bool CanEditAbsence { get; set; }
    }
}
