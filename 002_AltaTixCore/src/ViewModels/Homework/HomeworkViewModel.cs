/*
 * Lists the lessons flagged to show a homework icon, fetched through the web service, and offers
 * homework creation only to employees. PositionToScrollTo picks the first listed lesson dated
 * today or later, so the list can open there.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Base;
using AltaTix.Core.ViewModels.Timetable;
using UMS.Data.Api.Interfaces;

namespace AltaTix.Core.ViewModels.Homework
{
    /// <summary>
    /// The lessons that have homework; employees may add homework to a lesson.
    /// </summary>
    public class HomeworkViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as an empty array, and Init only replaces it with a non-null array, so the Length
        /// reads in ShowView and ShowEmptyState never see null.
        /// </summary>
        private IHomeworkTimetable[] timetableItems = new IHomeworkTimetable[0];

        public HomeworkViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public override bool ShowView => HasInitialized && TimetableItems.Length > 0;

        public override bool ShowEmptyState => HasInitialized && TimetableItems.Length == 0;

        public IHomeworkTimetable[] TimetableItems
        {
            get => timetableItems;
            private set
            {
                timetableItems = value;
                OnPropertyChanged();
            }
        }

        public bool CanCreateHomework => AuthService.IsEmployee;

        /// <summary>The first lesson from today on; -1 when there is none.</summary>
        public int PositionToScrollTo => Array.FindIndex(TimetableItems, t => t.StartTime.Date >= Time.Now.Date);

        protected override async Task Init()
        {
            if (!ReadyToRunWebservice()) return;
            var lessons = await WebService.GetLessons(AuthService);
            // A null answer leaves the current list in place. The filter keeps only lessons with
            // ShowHomeworkIcon set, typed as the interface array the view binds to.
            if (lessons != null) TimetableItems = lessons.Where(l => l.ShowHomeworkIcon).ToArray<IHomeworkTimetable>();
        }
    }
}
