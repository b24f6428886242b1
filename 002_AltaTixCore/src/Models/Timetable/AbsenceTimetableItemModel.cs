/*
 * Wraps one server TimetableItem for binding, passing its fields straight through and writing
 * homework and absence-reason edits back into that same item. Each setter raises change notices
 * for the properties derived from it, so the icons, HTML body and flags update together. The
 * absence colour and label come from one status lookup that needs both a status and the school's
 * AbsenceSettings; without either, the colour is transparent and the label null.
 */
using System;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels;
using UMS.Data.Models.Timetable;
using Xamarin.Forms;

namespace AltaTix.Core.Models.Timetable
{
    /// <summary>
    /// One lesson of the server as every timetable, homework and absence page shows it.
    /// </summary>
    public class AbsenceTimetableItemModel : ViewModel, IAbsenceTimetable
    {
        /// <summary>
        /// The same instance that GetTimetableItem returns, so whoever holds it sees the edits made
        /// through the setters.
        /// </summary>
        private readonly TimetableItem item;
        private readonly IAuthService auth;
        /// <summary>
        /// Starts true, so the status dot shows until the editor switches it off.
        /// </summary>
        private bool showAbsenceIcon = true;

        public AbsenceTimetableItemModel(TimetableItem item, AbsenceSettings settings, IAuthService auth)
        {
            this.item = item;
            this.auth = auth;
            AbsenceSettings = settings;
        }

        public int Id => item.Id;

        public DateTime StartTime => item.StartTime;

        public DateTime EndTime => item.EndTime;

        public string Subject => item.Subject;

        public string ClassName => item.ClassName;

        public string Location => item.Location;

        public bool Verified => item.Verified;

        public AbsenceSettings AbsenceSettings { get; }

        public string Homework
        {
            get => item.Homework;
            set
            {
                item.Homework = value;
                OnPropertyChanged();
                // ShowHomeworkIcon and HtmlBody both read Homework, so bindings to them must be
                // told it changed.
                OnPropertyChanged(nameof(ShowHomeworkIcon));
                OnPropertyChanged(nameof(HtmlBody));
            }
        }

        public bool ShowHomeworkIcon => !string.IsNullOrEmpty(Homework);

        /// <summary>The lesson's text, then its homework under a rule.</summary>
        public string HtmlBody => ShowHomeworkIcon ? item.HtmlBody + "<hr/>" + Homework : item.HtmlBody;

        public string AbsenceReason
        {
            get => item.AbsenceReason;
            set
            {
                item.AbsenceReason = value;
                OnPropertyChanged();
                // HasAbsenceReason depends on the reason, so it is refreshed with it.
                OnPropertyChanged(nameof(HasAbsenceReason));
            }
        }

        public bool HasAbsenceReason => !string.IsNullOrEmpty(AbsenceReason);

        /// <summary>The status dot; the absence-reason editor turns it off.</summary>
        public bool ShowAbsenceIcon
        {
            get => showAbsenceIcon;
            set
            {
                showAbsenceIcon = value;
                OnPropertyChanged();
                // ShowAbsenceStatus includes this flag, so it is re-announced too.
                OnPropertyChanged(nameof(ShowAbsenceStatus));
            }
        }

        /// <summary>
        /// A lesson with no registered status, or with settings not yet given, shows no status even
        /// when the icon is on.
        /// </summary>
        public bool ShowAbsenceStatus => ShowAbsenceIcon && item.AbsenceStatus != null && AbsenceSettings != null;

        /// <summary>Late, legal or illegal absence (not present, not unregistered).</summary>
        public bool IsAbsent => item.AbsenceStatus != null && item.AbsenceStatus != AbsenceStatus.Present;

        /// <summary>
        /// A null colour from the lookup gives Transparent instead of passing null to FromHex; e.g.
        /// a Late lesson shows the school's AbsenceColorLate.
        /// </summary>
        public Color AbsenceColor => Status().color is string hex ? Color.FromHex(hex) : Color.Transparent;

        public string AbsenceLabel => Status().label;

        /// <summary>
        /// Editing needs a student user and the server's permission; a null auth gives false
        /// because null == true is false.
        /// </summary>
        public bool CanEditAbsence => auth?.IsStudent == true && item.CanEditAbsence;

        public TimetableItem GetTimetableItem() => item;

        private (string color, string label) Status()
        {
            var s = AbsenceSettings;
            // Switching on null when settings are missing sends every case to default, so s is
            // never dereferenced while null; an unregistered lesson (null status) also falls to
            // default.
            switch (s == null ? null : item.AbsenceStatus)
            {
                case AbsenceStatus.Present: return (s.AbsenceColorPresent, s.PresentLabel);
                case AbsenceStatus.Late: return (s.AbsenceColorLate, s.LateLabel);
                case AbsenceStatus.Legal: return (s.AbsenceColorLegal, s.LegalLabel);
                case AbsenceStatus.Illegal: return (s.AbsenceColorIllegal, s.IllegalLabel);
                default: return (null, null);
            }
        }
    }
}
