// Stands in for the maker's UMS.Data.Models.Timetable.AbsenceSettings: the school's absence colours (hex), labels and
// flags, and the reasons a student may pick.
using System.Collections.Generic;

namespace UMS.Data.Models.Timetable
{
    public class AbsenceSettings
    {
        public string AbsenceColorPresent { get; set; }
        public string AbsenceColorLate { get; set; }
        public string AbsenceColorLegal { get; set; }
        public string AbsenceColorIllegal { get; set; }
        public string PresentLabel { get; set; }
        public string LateLabel { get; set; }
        public string LegalLabel { get; set; }
        public string IllegalLabel { get; set; }
        public bool AbsenceShowLate { get; set; }
        public bool AbsenceShowLegal { get; set; }
        public bool AbsenceShowIllegal { get; set; }
        public bool ShowCourse { get; set; }
        public bool ShowActivity { get; set; }
        public List<string> AbsenceReasons { get; set; } = new List<string>();
    }
}
