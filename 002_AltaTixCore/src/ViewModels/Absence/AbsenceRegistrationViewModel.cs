/*
 * Lets a teacher register each student of one lesson: the opener sets Lesson, then Init loads the
 * school's absence settings and the lesson's registrations and wraps each in a card that points
 * back here. Cards send their edits to Save, which calls the server and replaces the card's
 * registration with the one returned. ShowView and ShowEmptyState are both false until
 * initialisation is done, then one of them is true depending on whether any registrations came
 * back.
 */
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Base;
using AltaTix.Core.ViewModels.Timetable;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Absence;
using UMS.Data.Models.Timetable;

namespace AltaTix.Core.ViewModels.Absence
{
    /// <summary>
    /// One lesson's students, each with the teacher's registration; the opener sets <see cref="Lesson"/>.
    /// </summary>
    public class AbsenceRegistrationViewModel : BaseViewModel
    {
        private IHomeworkTimetable lesson;

        public AbsenceRegistrationViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public IHomeworkTimetable Lesson
        {
            get => lesson;
            set
            {
                lesson = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TitleTextSource));
            }
        }

        /// <summary>
        /// Before a lesson is set the title is the translated generic absence title; afterwards it
        /// is the subject followed by the lesson's start and end time.
        /// </summary>
        public override string TitleTextSource => Lesson == null ? Translate("AbsenceDatesViewModelTitle") : Lesson.Subject + " " + Lesson.GetStartEndTime();

        public AbsenceSettings AbsenceSettings { get; private set; }

        public AbsenceRegistrationWrap[] Registrations { get; private set; } = new AbsenceRegistrationWrap[0];

        public override bool ShowView => HasInitialized && Registrations.Length > 0;

        public override bool ShowEmptyState => HasInitialized && Registrations.Length == 0;

        /// <summary>
        /// Exposes the protected Dialogs so cards can open the input and time dialogs.
        /// </summary>
        internal IDialogManager DialogManager => Dialogs;

        protected override async Task Init()
        {
            // Without a lesson there is no Id to ask for, so nothing is loaded and Registrations
            // stays empty.
            if (Lesson == null || !ReadyToRunWebservice()) return;
            // Settings are loaded before the cards exist, because each card reads them for its
            // status choices and colour.
            AbsenceSettings = await WebService.LoadAbsenceSettings();
            var response = await WebService.GetAbsenceRegistrations(Lesson.Id);
            // When the first stage fails, Registrations keeps its empty array and the previous
            // change notice is not raised.
            if (!LoadFirstStage(response.StatusCode)) return;
            // Each card gets this view model as owner so it can reach the web service,
            // translations, dialogs and Save.
            Registrations = response.GetModel<AbsenceRegistration[]>().Select(r => new AbsenceRegistrationWrap(this, r)).ToArray();
            OnPropertyChanged(nameof(Registrations));
        }

        /// <summary>Saves a student's registration; the card shows what the server kept.</summary>
        internal async Task Save(AbsenceRegistrationWrap wrap, AbsenceStatus? status, int minutesLate, string note)
        {
            var r = wrap.Registration;
            // The server call is passed as a delegate with 300 as its delay argument.
            var response = await ShowLoadingFor(() => WebService.SaveAbsenceRegistration(r.LessonId, r.StudentId, status, minutesLate, note), 300);
            // On success the card takes the server's copy, which refreshes all its bindings; on
            // failure the card keeps its old registration and an error toast appears.
            if (response.StatusCode.IsSuccessful())
                wrap.Registration = response.GetModel<AbsenceRegistration>();
            else
                ShowToast("Error", ToastLevel.Error);
        }
    }
}
