// Stands in for the school server's absence registration and statistic. A teacher registers each student of a
// lesson's class (status in the timetable's attendance, or none; minutes late and a note beside it) and sees the student's
// reason, messages and picture; a student reads their statistic for the school's period: totals, rows per course
// (class and subject) and per activity (seeded groups of lessons), and their registered absences.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UMS.Data.Models.Absence;
using UMS.Data.Models.Timetable;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public Dictionary<string, StudentProfile> StudentProfiles = new Dictionary<string, StudentProfile>();
        [JsonProperty] public Dictionary<string, List<AbsenceDetail>> AbsenceDetails = new Dictionary<string, List<AbsenceDetail>>();
        [JsonProperty] public List<AbsenceActivity> AbsenceActivities = new List<AbsenceActivity>();
        [JsonProperty] public int AbsenceStatisticDays = 90;

        public Reply GetAbsenceRegistrations(User user, int lessonId)
        {
            var lesson = TeacherLesson(user, lessonId);
            return lesson == null ? Reply.Fail(UMSExceptionCode.Forbidden) : Reply.Ok(StudentsOf(lesson).Select(s => RegistrationFor(lesson, s)).ToArray());
        }

        public Reply SaveAbsenceRegistration(User user, int lessonId, string studentId, AbsenceStatus? status, int minutesLate, string note)
        {
            var lesson = TeacherLesson(user, lessonId);
            if (lesson == null) return Reply.Fail(UMSExceptionCode.Forbidden);
            if (!StudentsOf(lesson).Contains(studentId)) return Reply.Fail(UMSExceptionCode.NotFound);
            if (status == AbsenceStatus.Late && minutesLate <= 0) return Reply.Fail(UMSExceptionCode.InvalidRequest);

            if (status == null) Of(Attendance, studentId).RemoveAll(r => r.Lesson == lessonId);
            else RecordOf(studentId, lessonId, true).Status = status.Value;
            var detail = DetailOf(studentId, lessonId, true);
            detail.MinutesLate = status == AbsenceStatus.Late ? minutesLate : 0;
            detail.Note = note?.Trim() ?? "";
            lesson.Verified = true;
            return Reply.Ok(RegistrationFor(lesson, studentId));
        }

        /// <summary>A student's picture (PNG bytes, or none) for a teacher of one of the student's lessons.</summary>
        public Reply GetStudentPicture(User user, string studentId) =>
            user.IsEmployee && LessonsOf(user).Any(l => StudentsOf(l).Contains(studentId))
                ? Reply.Ok(StudentProfiles.TryGetValue(studentId, out var profile) ? profile.Picture : null)
                : Reply.Fail(UMSExceptionCode.Forbidden);

        /// <summary>The user's registered lessons from <see cref="AbsenceStatisticDays"/> days ago through today.</summary>
        public Reply GetAbsenceUserStatistic(User user)
        {
            var statistic = new AbsenceUserStatistic { from = DateTime.Today.AddDays(-AbsenceStatisticDays), to = DateTime.Today };
            foreach (var lesson in LessonsOf(user).Where(l => l.StartTime >= statistic.from && l.StartTime < statistic.to.AddDays(1)).OrderByDescending(l => l.StartTime))
            {
                var record = RecordOf(user.Name, lesson.Id, false);
                if (record == null) continue;
                statistic.Add(record.Status);
                AbsenceRow(statistic.courses, c => c.course == lesson.Class + " " + lesson.Subject,
                    () => new AbsenceCourseStatistic { course = lesson.Class + " " + lesson.Subject, courseLevel = lesson.Class, courseDescription = lesson.Subject }).Add(record.Status);
                foreach (var activity in AbsenceActivities.Where(a => a.Lessons.Contains(lesson.Id)))
                    AbsenceRow(statistic.activities, a => a.activity == activity.Activity, () => new AbsenceActivityStatistic { activity = activity.Activity, name = activity.Name }).Add(record.Status);
                if (IsAbsence(record)) statistic.absences.Add(ItemFor(user, lesson));
            }

            return Reply.Ok(statistic);
        }

        private Lesson TeacherLesson(User user, int lessonId) => user.IsEmployee ? LessonsOf(user).FirstOrDefault(l => l.Id == lessonId) : null;

        private IEnumerable<string> StudentsOf(Lesson lesson) => Classes[lesson.Class].Where(name => FindUser(name)?.IsEmployee != true);

        private AttendanceRecord RecordOf(string student, int lessonId, bool create)
        {
            var records = Of(Attendance, student);
            var record = records.FirstOrDefault(r => r.Lesson == lessonId);
            if (record == null && create) records.Add(record = new AttendanceRecord { Lesson = lessonId });
            return record;
        }

        private AbsenceDetail DetailOf(string student, int lessonId, bool create)
        {
            var details = Of(AbsenceDetails, student);
            var detail = details.FirstOrDefault(d => d.Lesson == lessonId);
            if (detail == null && create) details.Add(detail = new AbsenceDetail { Lesson = lessonId });
            return detail;
        }

        private AbsenceRegistration RegistrationFor(Lesson lesson, string student)
        {
            StudentProfiles.TryGetValue(student, out var profile);
            var record = RecordOf(student, lesson.Id, false);
            var detail = DetailOf(student, lesson.Id, false);
            return new AbsenceRegistration
            {
                LessonId = lesson.Id, StudentId = student, FirstName = profile?.FirstName ?? student, LastName = profile?.LastName,
                Status = record?.Status, AbsenceReason = record?.Reason, MinutesLate = detail?.MinutesLate ?? 0, Note = detail?.Note, Messages = detail?.Messages
            };
        }

        private static T AbsenceRow<T>(List<T> rows, Func<T, bool> match, Func<T> create)
        {
            var row = rows.FirstOrDefault(match);
            if (row == null) rows.Add(row = create());
            return row;
        }
    }

    public class StudentProfile
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public byte[] Picture { get; set; }
    }

    /// <summary>What a registration holds beside the status: minutes late, the teacher's note, the student's messages.</summary>
    public class AbsenceDetail
    {
        public int Lesson { get; set; }
        public int MinutesLate { get; set; }
        public string Note { get; set; }
        public string Messages { get; set; }
    }

    /// <summary>An activity (e.g. lab work) and the lessons that belong to it.</summary>
    public class AbsenceActivity
    {
        public string Activity { get; set; }
        public string Name { get; set; }
        public List<int> Lessons { get; set; } = new List<int>();
    }
}
