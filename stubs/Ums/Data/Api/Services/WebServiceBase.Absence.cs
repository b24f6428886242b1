// Stands in for the maker's absence calls (sent by WebService or FakeWebService).
using System.Threading.Tasks;
using UMS.Data.Models.Timetable;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> GetAbsenceRegistrations(int lessonId) => Call(nameof(GetAbsenceRegistrations), new { lessonId });
        public Task<UmsRawResponse> SaveAbsenceRegistration(int lessonId, string studentId, AbsenceStatus? status, int minutesLate, string note) =>
            Call(nameof(SaveAbsenceRegistration), new { lessonId, studentId, status, minutesLate, note });
        public Task<UmsRawResponse> GetStudentPicture(string studentId) => Call(nameof(GetStudentPicture), new { studentId });
        public Task<UmsRawResponse> GetAbsenceUserStatistic() => Call(nameof(GetAbsenceUserStatistic));
        public Task<UmsRawResponse> GetCallInSickSettings() => Call(nameof(GetCallInSickSettings));
        public Task<UmsRawResponse> CallInSick(string message, bool school, bool elevplan) => Call(nameof(CallInSick), new { message, school, elevplan });
    }
}
