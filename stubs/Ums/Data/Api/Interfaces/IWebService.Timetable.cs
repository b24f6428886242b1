// Stands in for the maker's timetable, homework and absence-reason calls of UMS.Data.Api.Interfaces.IWebService.
using System;
using System.Threading.Tasks;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetTimetable(DateTime from, DateTime to);
        Task<UmsRawResponse> UpdateHomework(int lessonId, string homework);
        Task<UmsRawResponse> GetAbsenceSettings();
        Task<UmsRawResponse> SaveAbsenceReason(int[] lessonIds, string reason);
    }
}
