// Stands in for the school server's call in sick: the school's rules, time window and targets, and the call itself:
// sent to the school, it registers a legal absence in each of the student's lessons today that has no
// registration yet, and puts the student's message on every lesson of the day for the teachers. The app checks the
// time window against its own clock.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UMS.Common;
using UMS.Data.Models.Absence;
using UMS.Data.Models.Timetable;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public CallInSickSettings CallInSickSettings = new CallInSickSettings();
        [JsonProperty] public string CallInSickReason;

        public Reply GetCallInSickSettings(User user) => Reply.Ok(CallInSickSettings);

        public Reply CallInSick(User user, string message, bool school, bool elevplan)
        {
            if (!user.Roles.Contains(UserTypes.Student)) return Reply.Fail(UMSExceptionCode.Forbidden);
            school &= CallInSickSettings.School;
            elevplan &= CallInSickSettings.Elevplan;
            if (!school && !elevplan) return Reply.Fail(UMSExceptionCode.InvalidRequest);

            message = message?.Trim();
            if (school)
                foreach (var lesson in LessonsOf(user).Where(l => l.StartTime.Date == DateTime.Today))
                {
                    if (RecordOf(user.Name, lesson.Id, false) == null)
                    {
                        var record = RecordOf(user.Name, lesson.Id, true);
                        record.Status = AbsenceStatus.Legal;
                        record.Reason = CallInSickReason;
                    }

                    if (string.IsNullOrEmpty(message)) continue;
                    var detail = DetailOf(user.Name, lesson.Id, true);
                    detail.Messages = string.IsNullOrEmpty(detail.Messages) ? message : detail.Messages + "\n" + message;
                }

            return Reply.Ok(null);
        }
    }
}
