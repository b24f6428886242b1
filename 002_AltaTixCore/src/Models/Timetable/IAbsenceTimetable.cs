using UMS.Data.Models.Timetable;

namespace AltaTix.Core.Models.Timetable
{
    public interface IAbsenceTimetable : IHomeworkTimetable
    {
        bool CanEditAbsence { get; }

        /// <summary>Set after the server has saved a reason.</summary>
        string AbsenceReason { get; set; }

        AbsenceSettings AbsenceSettings { get; }

        TimetableItem GetTimetableItem();
    }
}
