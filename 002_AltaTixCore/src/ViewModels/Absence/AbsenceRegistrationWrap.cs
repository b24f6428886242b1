/*
 * Binds one student's registration to a card and turns taps into server saves through the owning
 * view model. A tap builds an action sheet from the school's status labels plus a note entry; Late
 * first asks for the minutes, a note keeps the current status, and each path ends in the owner's
 * Save. After a save the owner assigns the returned registration, and one empty-name change notice
 * refreshes every derived member. The student's picture is fetched separately and at most once per
 * card after it succeeds.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Helpers;
using UMS.Data.Models.Absence;
using UMS.Data.Models.Timetable;
using Xamarin.Forms;

namespace AltaTix.Core.ViewModels.Absence
{
    /// <summary>
    /// A student's card in the teacher's registration: a tap chooses the status (late asks the minutes) or the note.
    /// </summary>
    public class AbsenceRegistrationWrap : ViewModel
    {
        /// <summary>
        /// Provides the absence settings, lesson, translations, web service, dialogs and Save that
        /// this card relies on.
        /// </summary>
        private readonly AbsenceRegistrationViewModel owner;
        private AbsenceRegistration registration;
        private ImageSource pictureSource;

        public AbsenceRegistrationWrap(AbsenceRegistrationViewModel owner, AbsenceRegistration registration)
        {
            this.owner = owner;
            this.registration = registration;
        }

        public AbsenceRegistration Registration
        {
            get => registration;
            set
            {
                registration = value;
                // Every member below but the picture derives from the registration.
                OnPropertyChanged(string.Empty);
            }
        }

        public string FirstName => registration.FirstName;

        public string LastName => registration.LastName;

        public AbsenceStatus? Status => registration.Status;

        /// <summary>
        /// No entry matches a null status, and the list is empty without settings, so
        /// FirstOrDefault yields a default tuple whose null colour gives Transparent.
        /// </summary>
        public Color AbsenceColorCode => Statuses().FirstOrDefault(c => c.status == Status).color is string hex ? Color.FromHex(hex) : Color.Transparent;

        public ImageSource PictureSource
        {
            get => pictureSource;
            private set
            {
                pictureSource = value;
                OnPropertyChanged();
            }
        }

        public string AbsenceReason => registration.AbsenceReason;

        public string AbsenceMessages => registration.Messages;

        public string AbsenceNotes => registration.Note;

        public bool IsTooLateStatus => Status == AbsenceStatus.Late;

        /// <summary>
        /// The translated pattern receives the registration's minutes late as its first argument.
        /// </summary>
        public string TooLateText => string.Format(owner.Translate("AbsenceMinutesLate"), registration.MinutesLate);

        private string FullName => FirstName + " " + LastName;

        public async Task FetchPicture()
        {
            // A picture already loaded is not fetched again; after a failed or empty response it
            // stays null, so a later call tries again.
            if (PictureSource != null) return;
            var response = await owner.WebService.GetStudentPicture(registration.StudentId);
            var bytes = response.StatusCode.IsSuccessful() ? response.GetModel<byte[]>() : null;
            // The lambda opens a new stream over the same bytes each time the image source reads
            // it.
            if (bytes?.Length > 0) PictureSource = ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public async Task ItemTapped()
        {
            // Late and Legal are left out when the school hides them; without settings there are
            // no choices and the tap does nothing.
            var choices = Statuses().Where(c => c.shown).ToArray();
            if (choices.Length == 0) return;
            var note = owner.Translate("AbsenceNote");
            // The note entry is added after the status labels, and the answer is matched back by
            // its label text.
            var choice = await owner.ShowActionSheet(FullName, owner.Translate("Cancel"), choices.Select(c => c.label).Concat(new[] { note }).ToArray());
            // The note is checked first, so a status label equal to the note text would open the
            // note; Cancel or any unmatched text gives a null status and nothing is saved.
            if (choice == note)
                await ShowNote();
            else if (choices.FirstOrDefault(c => c.label == choice).status is AbsenceStatus status)
            {
                // Late needs minutes from the time dialog; the other statuses are saved with 0
                // minutes and the current note kept.
                if (status == AbsenceStatus.Late)
                    await TooLateTapped();
                else
                    await owner.Save(this, status, 0, AbsenceNotes);
            }
        }

        public async Task ShowNote()
        {
            var text = await owner.DialogManager.ShowInputDialog(owner.Translate("AbsenceNote"), FullName, owner.Translate("Save"),
                owner.Translate("Cancel"), owner.Translate("AbsenceNotePlaceholder"), AbsenceNotes);
            // A null answer means cancelled; any other text, even empty, is saved with the current
            // status and minutes late unchanged.
            if (text != null) await owner.Save(this, Status, registration.MinutesLate, text);
        }

        public Task ShowAbsenceReason() => owner.ShowDialogBox(new TranslationString(AbsenceReason, true), new TranslationString(FullName, true), "Ok");

        public Task ShowAbsenceMessages() => owner.ShowDialogBox(new TranslationString(AbsenceMessages, true), new TranslationString(FullName, true), "Ok");

        /// <summary>Asks the minutes late, up to the lesson's length, and registers the student late.</summary>
        public async Task TooLateTapped()
        {
            var lesson = owner.Lesson;
            // The upper limit is the lesson's length in whole minutes, at least 1: a 08:00–08:45
            // lesson allows 1 to 45, and a zero-length lesson allows only 1.
            var minutes = await owner.DialogManager.ShowTimeDialog(owner.Translate("AbsenceMinutesLateTitle"), owner.Translate("Cancel"), 1,
                Math.Max(1, (int)(lesson.EndTime - lesson.StartTime).TotalMinutes));
            // A cancelled dialog gives null and nothing is saved; otherwise the chosen minutes are
            // saved as Late with the note kept.
            if (minutes != null) await owner.Save(this, AbsenceStatus.Late, minutes.Value, AbsenceNotes);
        }

        /// <summary>The statuses with the school's labels and colours: present, absent (illegal), late, legal; the last two if shown.</summary>
        private (AbsenceStatus? status, string label, string color, bool shown)[] Statuses()
        {
            // Read on each call, so once the owner has loaded the settings every card sees them
            // without being rebuilt.
            var s = owner.AbsenceSettings;
            return s == null ? new (AbsenceStatus?, string, string, bool)[0] : new (AbsenceStatus?, string, string, bool)[]
            {
                (AbsenceStatus.Present, s.PresentLabel, s.AbsenceColorPresent, true),
                (AbsenceStatus.Illegal, s.IllegalLabel, s.AbsenceColorIllegal, true),
                (AbsenceStatus.Late, s.LateLabel, s.AbsenceColorLate, s.AbsenceShowLate),
                (AbsenceStatus.Legal, s.LegalLabel, s.AbsenceColorLegal, s.AbsenceShowLegal)
            };
        }
    }
}
