/*
 * Backs a calendar page. Init fetches the user's lessons into TimetableItemsWrap, then sets
 * SelectedDate, which filters those lessons down to one day in SelectedItems. The base Initialize
 * raises ShowView and ShowEmptyState after Init, and both depend on HasInitialized and on whether
 * any lesson was loaded.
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

namespace AltaTix.Core.ViewModels.General
{
    /// <summary>
    /// Loads the user's lessons for the calendar control and lists the lessons of the selected day.
    /// </summary>
    public abstract class TimetableSelectViewModel : BaseViewModel, ITimetableSelectViewModel
    {
        private DateTime? selectedDate;
        /// <summary>
        /// Both arrays start empty, so Length and Where work before anything has loaded.
        /// </summary>
        private IBaseTimetable[] selectedItems = new IBaseTimetable[0];
        private IBaseTimetable[] timetableItemsWrap = new IBaseTimetable[0];

        protected TimetableSelectViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        /// <summary>
        /// Before initialization neither flag is true; after it, exactly one is, depending on
        /// whether lessons exist.
        /// </summary>
        public override bool ShowView => HasInitialized && TimetableItemsWrap.Length > 0;

        public override bool ShowEmptyState => HasInitialized && TimetableItemsWrap.Length == 0;

        /// <summary>Every set lists that day's lessons again.</summary>
        public DateTime? SelectedDate
        {
            get => selectedDate;
            set
            {
                selectedDate = value;
                OnPropertyChanged();
                // Only calendar dates are compared, so a lesson at 23:30 belongs to its own day
                // alone. A null date matches no lesson and leaves the list empty.
                SelectedItems = TimetableItemsWrap.Where(i => i.StartTime.Date == value?.Date).ToArray();
            }
        }

        public IBaseTimetable[] SelectedItems
        {
            get => selectedItems;
            private set
            {
                selectedItems = value;
                OnPropertyChanged();
            }
        }

        public IBaseTimetable[] TimetableItemsWrap
        {
            get => timetableItemsWrap;
            private set
            {
                timetableItemsWrap = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Loads the lessons and selects today unless a day is selected already.</summary>
        protected override async Task Init()
        {
            if (!ReadyToRunWebservice()) return;
            var lessons = await WebService.GetLessons(AuthService);
            // A null result keeps the earlier lessons and selection.
            if (lessons == null) return;
            TimetableItemsWrap = lessons;
            // Runs after the new lessons are stored, so setting the same date again still filters
            // against the fresh list; a date the user picked earlier is kept.
            SelectedDate = SelectedDate ?? Time.Now.Date;
        }
    }
}
