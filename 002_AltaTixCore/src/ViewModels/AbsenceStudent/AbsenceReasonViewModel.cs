/*
 * Init must run before anything else: it fills the ready-made reasons and builds the lesson list,
 * and until then Lessons is empty, so CanSave is false and SaveReason does nothing. Each lesson
 * wrapper holds this view model and raises its CanSave change when its selection flips. SaveReason
 * sends the trimmed text with the chosen lessons' ids, copies the text into those lessons only
 * after the server accepts it, and then awaits the completion callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Timetable;

namespace AltaTix.Core.ViewModels.AbsenceStudent
{
    /// <summary>
    /// A student gives one reason to an absence and, if chosen, to other absences of the same day.
    /// </summary>
    public class AbsenceReasonViewModel : BaseViewModel
    {
        private string reason;
        private Func<Task> onDone;

        public AbsenceReasonViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        /// <summary>The lesson opened first (selected), then the day's other absences that take a reason.</summary>
        public AbsenceReasonLesson[] Lessons { get; private set; } = new AbsenceReasonLesson[0];

        /// <summary>The school's ready-made reasons.</summary>
        public List<string> Reasons { get; private set; } = new List<string>();

        public string Reason
        {
            get => reason;
            set
            {
                reason = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanSave));
            }
        }

        /// <summary>Picking a ready-made reason puts it in the text.</summary>
        public string SelectedReason
        {
            // List.Contains compares strings exactly, so typed text that differs from a ready-made
            // reason in case or spacing gives null here.
            get => Reasons.Contains(Reason) ? Reason : null;
            set
            {
                // A null pick is ignored, so clearing the picker does not wipe text the user
                // typed.
                if (value != null) Reason = value;
            }
        }

        /// <summary>
        /// Example: a Reason of "  " gives false whatever is selected, as does any text with every
        /// lesson unchecked.
        /// </summary>
        public bool CanSave => !string.IsNullOrWhiteSpace(Reason) && Lessons.Any(l => l.IsSelected);

        public void Init(IAbsenceTimetable selected, IAbsenceTimetable[] sameDay, AbsenceSettings settings, Func<Task> onDone)
        {
            this.onDone = onDone;
            Reasons = settings?.AbsenceReasons ?? new List<string>();
            // The selected lesson is always included, even if it does not allow editing; the Id
            // check keeps it from appearing twice when sameDay contains it. Example: selected Id 7
            // and sameDay Ids 7, 8 (editable) and 9 (not editable) give Lessons 7 (selected) and
            // 8. The == compares references.
            Lessons = new[] { selected }.Concat(sameDay.Where(l => l.CanEditAbsence && l.Id != selected.Id))
                .Select(l => new AbsenceReasonLesson(l, l == selected, this)).ToArray();
            OnPropertyChanged(nameof(Reasons));
            OnPropertyChanged(nameof(Lessons));
            // Set after Lessons, so the CanSave change it raises is worked out from the new list;
            // the Reason setter does not raise SelectedReason, hence the separate call.
            Reason = selected.AbsenceReason;
            OnPropertyChanged(nameof(SelectedReason));
        }

        /// <summary>Saves the reason for the chosen lessons; true when the server took it.</summary>
        public async Task<bool> SaveReason()
        {
            if (!CanSave) return false;
            // Example: " Sick " is sent and stored as "Sick".
            var text = Reason.Trim();
            var chosen = Lessons.Where(l => l.IsSelected).Select(l => l.Lesson).ToArray();
            var response = await ShowLoadingFor(() => WebService.SaveAbsenceReason(chosen.Select(l => l.Id).ToArray(), text), 300);
            if (!response.StatusCode.IsSuccessful())
            {
                ShowToast("Error", ToastLevel.Error);
                return false;
            }

            // The lessons change only after a successful response, so a failed save leaves their
            // old reasons.
            foreach (var lesson in chosen) lesson.AbsenceReason = text;
            if (onDone != null) await onDone();
            return true;
        }
    }

    /// <summary>A lesson in the absence-reason editor and whether the reason is given to it.</summary>
    public class AbsenceReasonLesson : ViewModel
    {
        private readonly AbsenceReasonViewModel owner;
        private bool isSelected;

        public AbsenceReasonLesson(IAbsenceTimetable lesson, bool isSelected, AbsenceReasonViewModel owner)
        {
            Lesson = lesson;
            this.isSelected = isSelected;
            this.owner = owner;
        }

        public IAbsenceTimetable Lesson { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                OnPropertyChanged();
                // CanSave depends on which lessons are selected, so the owner's binding must hear
                // of each change.
                owner.OnPropertyChanged(nameof(AbsenceReasonViewModel.CanSave));
            }
        }
    }
}
