/*
 * Shows one lesson's homework, passed in through Init, with its date and times, subject and text.
 * Every shown value is read live from that lesson object, so the view model only has to raise
 * change notifications when the lesson or its text may have changed.
 */
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Interfaces;

namespace AltaTix.Core.ViewModels.Homework
{
    /// <summary>
    /// One lesson's homework in full.
    /// </summary>
    public class HomeworkItemViewModel : BaseViewModel
    {
        public HomeworkItemViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public IHomeworkTimetable SelectedTimetableItem { get; private set; }

        public string TimeAndDate => SelectedTimetableItem == null ? null
            : SelectedTimetableItem.StartTime.GetUmsDateString() + ", " + SelectedTimetableItem.GetStartEndTime();

        public string Subject => SelectedTimetableItem?.Subject;

        public string HomeworkAll => SelectedTimetableItem?.Homework;

        /// <summary>Read before Init, so it depends on the role only; the server checks the lesson.</summary>
        public bool CanChangeHomework => AuthService.IsEmployee;

        /// <summary>
        /// The display properties are computed, not stored, so each one is announced here after the
        /// lesson is swapped in.
        /// </summary>
        public void Init(IHomeworkTimetable item)
        {
            SelectedTimetableItem = item;
            OnPropertyChanged(nameof(SelectedTimetableItem));
            OnPropertyChanged(nameof(TimeAndDate));
            OnPropertyChanged(nameof(Subject));
            OnPropertyChanged(nameof(HomeworkAll));
        }

        /// <summary>Shows the homework again on return from the editor.</summary>
        public override void Focused()
        {
            base.Focused();
            // HomeworkAll reads the lesson's Homework live, so when the editor sets Homework on
            // this same lesson object, as HomeworkUpdateViewModel.UpdateHomework does, this
            // notification is what redraws it.
            OnPropertyChanged(nameof(HomeworkAll));
        }
    }
}
