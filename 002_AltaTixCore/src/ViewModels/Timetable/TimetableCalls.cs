using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models.Timetable;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Timetable;

namespace AltaTix.Core.ViewModels.Timetable
{
    /// <summary>
    /// The lesson and absence-settings reads that the timetable, homework and absence pages share.
    /// </summary>
    public static class TimetableCalls
    {
        /// <summary>The school's absence settings, or null when the server does not give them.</summary>
        public static async Task<AbsenceSettings> LoadAbsenceSettings(this IWebService webService)
        {
            var response = await webService.GetAbsenceSettings();
            return response.StatusCode.IsSuccessful() ? response.GetModel<AbsenceSettings>() : null;
        }

        /// <summary>
        /// The user's lessons from <paramref name="daysBack"/> days before today to <paramref name="daysAhead"/> days
        /// after it, in time order; null when the server does not answer.
        /// </summary>
        public static async Task<AbsenceTimetableItemModel[]> GetLessons(this IWebService webService, IAuthService auth, int daysBack = 14, int daysAhead = 42)
        {
            var today = Time.Now.Date;
            var response = await webService.GetTimetable(today.AddDays(-daysBack), today.AddDays(daysAhead + 1));
            if (!response.StatusCode.IsSuccessful()) return null;
            var settings = await webService.LoadAbsenceSettings();
            return (response.GetModel<TimetableItem[]>() ?? new TimetableItem[0])
                .Select(i => new AbsenceTimetableItemModel(i, settings, auth)).ToArray();
        }
    }
}
