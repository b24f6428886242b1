// Stands in for the maker's absence calls of UMS.Data.Api.Interfaces.IWebService: a teacher's registration of a
// lesson's students and their pictures, a student's absence statistic, and calling in sick.
using System.Threading.Tasks;
using UMS.Data.Models.Timetable;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetAbsenceRegistrations(int lessonId);
        Task<UmsRawResponse> SaveAbsenceRegistration(int lessonId, string studentId, AbsenceStatus? status, int minutesLate, string note);
        Task<UmsRawResponse> GetStudentPicture(string studentId);
        Task<UmsRawResponse> GetAbsenceUserStatistic();
        Task<UmsRawResponse> GetCallInSickSettings();
        Task<UmsRawResponse> CallInSick(string message, bool school, bool elevplan);
    }
}
