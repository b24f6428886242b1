using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.General;
using Telerik.XamarinForms.Input;
using UMS.Data.Api.Interfaces;

namespace AltaTix.Core.ViewModels.Timetable
{
    /// <summary>
    /// The timetable: the lessons in a month or week calendar, or as a list of days.
    /// </summary>
    public class TimetableViewModel : TimetableSelectViewModel
    {
        private CalendarViewMode calendarViewMode = CalendarViewMode.Month;
        private TimetableGroup[] groups = new TimetableGroup[0];

        public TimetableViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        /// <summary>Month and Week show the calendar; MultiDay shows the days list.</summary>
        public CalendarViewMode CalendarViewMode
        {
            get => calendarViewMode;
            private set
            {
                calendarViewMode = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowCalendarView));
                OnPropertyChanged(nameof(ShowDaysView));
            }
        }

        public bool ShowCalendarView => CalendarViewMode != CalendarViewMode.MultiDay;

        public bool ShowDaysView => CalendarViewMode == CalendarViewMode.MultiDay;

        public TimetableGroup[] Groups
        {
            get => groups;
            private set
            {
                groups = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The first lesson from today on (else the last one), where the days list opens.</summary>
        public object ScrollToItem { get; private set; }

        /// <summary>Month, then Week, then the days list, then Month again.</summary>
        public Task CycleCalendarViewMode()
        {
            CalendarViewMode = CalendarViewMode == CalendarViewMode.Month ? CalendarViewMode.Week
                : CalendarViewMode == CalendarViewMode.Week ? CalendarViewMode.MultiDay : CalendarViewMode.Month;
            return Task.CompletedTask;
        }

        protected override async Task Init()
        {
            await base.Init();
            Groups = TimetableItemsWrap.GroupBy(i => i.StartTime.Date).Select(g => new TimetableGroup(g.Key, g)).ToArray();
            ScrollToItem = TimetableItemsWrap.FirstOrDefault(i => i.StartTime.Date >= Time.Now.Date) ?? TimetableItemsWrap.LastOrDefault();
        }
    }
}
