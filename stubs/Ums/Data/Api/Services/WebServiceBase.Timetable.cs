// Stands in for the maker's timetable, homework and absence-reason calls (sent by WebService or FakeWebService).
using System;
using System.Threading.Tasks;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> GetTimetable(DateTime from, DateTime to) => Call(nameof(GetTimetable), new { from, to });
        public Task<UmsRawResponse> UpdateHomework(int lessonId, string homework) => Call(nameof(UpdateHomework), new { lessonId, homework });
        public Task<UmsRawResponse> GetAbsenceSettings() => Call(nameof(GetAbsenceSettings));
        public Task<UmsRawResponse> SaveAbsenceReason(int[] lessonIds, string reason) => Call(nameof(SaveAbsenceReason), new { lessonIds, reason });
    }
}
