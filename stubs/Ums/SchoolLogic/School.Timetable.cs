// Stands in for the school server's timetable: lessons per class, the members (user names) of each class, each
// student's attendance (keyed by user name), homework that the class's employees change, the absence settings, and
// the reasons students give for their absences.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UMS.Data.Models.Timetable;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public Dictionary<string, List<string>> Classes = new Dictionary<string, List<string>>();
        [JsonProperty] public List<Lesson> Lessons = new List<Lesson>();
        [JsonProperty] public Dictionary<string, List<AttendanceRecord>> Attendance = new Dictionary<string, List<AttendanceRecord>>();
        [JsonProperty] public AbsenceSettings AbsenceSettings = new AbsenceSettings();

        /// <summary>The user's lessons starting in [from, to), in time order.</summary>
        public Reply GetTimetable(User user, DateTime from, DateTime to) => Reply.Ok(LessonsOf(user)
            .Where(l => l.StartTime >= from && l.StartTime < to).OrderBy(l => l.StartTime).Select(l => ItemFor(user, l)).ToArray());

        public Reply UpdateHomework(User user, int lessonId, string homework)
        {
            var lesson = LessonsOf(user).FirstOrDefault(l => l.Id == lessonId);
            if (lesson == null) return Reply.Fail(UMSExceptionCode.NotFound);
            if (!user.IsEmployee) return Reply.Fail(UMSExceptionCode.Forbidden);
            lesson.Homework = homework ?? "";
            return Reply.Ok(ItemFor(user, lesson));
        }

        public Reply GetAbsenceSettings(User user) => Reply.Ok(AbsenceSettings);

        /// <summary>Gives one reason to the user's absences in the lessons named; all of them must be absences.</summary>
        public Reply SaveAbsenceReason(User user, int[] lessonIds, string reason)
        {
            if (string.IsNullOrWhiteSpace(reason) || lessonIds == null || lessonIds.Length == 0) return Reply.Fail(UMSExceptionCode.InvalidRequest);
            var records = lessonIds.Select(id => RecordOf(user.Name, id, false)).ToArray();
            if (records.Any(r => !IsAbsence(r))) return Reply.Fail(UMSExceptionCode.Forbidden);
            foreach (var record in records) record.Reason = reason.Trim();
            return Reply.Ok(null);
        }

        private IEnumerable<Lesson> LessonsOf(User user) =>
            Lessons.Where(l => Classes.TryGetValue(l.Class ?? "", out var members) && members.Contains(user.Name));

        private static bool IsAbsence(AttendanceRecord record) => record != null && record.Status != AbsenceStatus.Present;

        private TimetableItem ItemFor(User user, Lesson lesson)
        {
            var record = RecordOf(user.Name, lesson.Id, false);
            return new TimetableItem
            {
                Id = lesson.Id, StartTime = lesson.StartTime, EndTime = lesson.EndTime, Subject = lesson.Subject, ClassName = lesson.Class,
                Location = lesson.Location, HtmlBody = lesson.Body, Homework = lesson.Homework, Verified = lesson.Verified,
                AbsenceStatus = record?.Status, AbsenceReason = record?.Reason, CanEditAbsence = IsAbsence(record)
            };
        }
    }

    public class Lesson
    {
        public int Id { get; set; }
        public string Class { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public string Homework { get; set; }
        public bool Verified { get; set; }
    }

    public class AttendanceRecord
    {
        public int Lesson { get; set; }
        public AbsenceStatus Status { get; set; }
        public string Reason { get; set; }
    }
}
