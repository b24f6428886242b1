using System.Threading.Tasks;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.Resources;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Timetable;

namespace AltaTix.Core.ViewModels.Timetable
{
    /// <summary>
    /// One lesson: its date, time, text and absence reason, with homework editing for employees and the
    /// absence-reason editor for students.
    /// </summary>
    public class TimetableDetailsViewModel : BaseViewModel
    {
        public TimetableDetailsViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public IHomeworkTimetable SelectedTimetable { get; private set; }

        /// <summary>The lessons of the same day, the selected one included.</summary>
        public IHomeworkTimetable[] Siblings { get; private set; } = new IHomeworkTimetable[0];

        /// <summary>The lesson is an absence or has a reason.</summary>
        public bool ShowAbsence => SelectedTimetable is AbsenceTimetableItemModel a && (a.IsAbsent || a.HasAbsenceReason);

        /// <summary>The student may give this absence a reason, and the school has the app-absence licence.</summary>
        public bool AllowAbsenceEdit =>
            (SelectedTimetable as IAbsenceTimetable)?.CanEditAbsence == true && AuthService.HasLicense(License.AppAbsence);

        public bool AllowHomeworkCreate => AuthService.IsEmployee;

        public void Init(IHomeworkTimetable selected, IHomeworkTimetable[] sameDay)
        {
            SelectedTimetable = selected;
            Siblings = sameDay;
            OnPropertyChanged(nameof(SelectedTimetable));
            OnPropertyChanged(nameof(ShowAbsence));
            OnPropertyChanged(nameof(AllowAbsenceEdit));
            OnPropertyChanged(nameof(AllowHomeworkCreate));
        }

        public Task<AbsenceSettings> LoadAbsenceSettings() => ShowLoadingFor(() => WebService.LoadAbsenceSettings(), 300);
    }
}
