/*
 * Loads and shows the signed-in student's absence. Init checks for a token and network, fetches
 * the school's absence settings, and asks for the statistic only when settings came back.
 * LoadAbsenceUserStatistic turns one server response into the registered-absence list and the
 * chart slices, then stores the statistic itself. Every text, percentage and list here is then
 * read from that statistic. The statistic loader reads colours and flags from AbsenceSettings, so
 * it must run after the settings have loaded.
 */
using System.Collections.Generic;
using System.Globalization;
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
using Xamarin.Forms;

namespace AltaTix.Core.ViewModels.AbsenceStudent
{
    /// <summary>
    /// My absence: the student's statistic for the school's period as a chart, the registered absences, and the
    /// absence per course and per activity.
    /// </summary>
    public class AbsenceUserStatisticViewModel : BaseViewModel
    {
        public AbsenceUserStatisticViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        /// <summary>Null while the school has not set absence up.</summary>
        public AbsenceSettings AbsenceSettings { get; private set; }

        public AbsenceUserStatistic AbsenceStatistic { get; private set; }

        /// <summary>
        /// Whole days between from and to, put into the translated template; for example, from the
        /// 1st to the 31st of a month gives 30.
        /// </summary>
        public string DaysBackText => AbsenceStatistic == null ? null
            : string.Format(Translate("AbsenceDaysBack"), (AbsenceStatistic.to - AbsenceStatistic.from).Days);

        public string DaysBackDate => AbsenceStatistic == null ? null
            : AbsenceStatistic.from.GetUmsShortDateString() + " - " + AbsenceStatistic.to.GetUmsShortDateString();

        /// <summary>
        /// False with no statistic or with all four counts at zero, so no empty chart is drawn.
        /// </summary>
        public bool HasGraphInfo => Total > 0;

        /// <summary>
        /// Late, legal and illegal together; with present 90, late 5, legal 3 and illegal 2 this
        /// gives 10 of 100, shown as "10.00%".
        /// </summary>
        public string AbsencePercentage => Percentage(AbsenceStatistic?.late + AbsenceStatistic?.legal + AbsenceStatistic?.illegal);

        /// <summary>Present, then each status the school shows, in the school's colours.</summary>
        public AbsencePieChartDataPoint[] PieChartDataPoints { get; private set; }

        /// <summary>
        /// Starts empty so HasRegisteredAbsences can read Length before the first load.
        /// </summary>
        public IAbsenceTimetable[] RegisteredAbsences { get; private set; } = new IAbsenceTimetable[0];

        public bool HasRegisteredAbsences => RegisteredAbsences.Length > 0;

        public List<AbsenceCourseStatistic> Courses => AbsenceStatistic?.courses;

        public bool HasCourses => Courses?.Count > 0;

        public List<AbsenceActivityStatistic> Activities => AbsenceStatistic?.activities;

        public bool HasActivities => Activities?.Count > 0;

        /// <summary>
        /// Counts all four statuses even when the school hides some, so hidden statuses still weigh
        /// in every percentage.
        /// </summary>
        private int Total => AbsenceStatistic == null ? 0
            : AbsenceStatistic.present + AbsenceStatistic.late + AbsenceStatistic.legal + AbsenceStatistic.illegal;

        public string GetPresentPercentage() => Percentage(AbsenceStatistic?.present);

        public string GetLatePercentage() => Percentage(AbsenceStatistic?.late);

        public string GetLegalPercentage() => Percentage(AbsenceStatistic?.legal);

        public string GetIllegalPercentage() => Percentage(AbsenceStatistic?.illegal);

        protected override async Task Init()
        {
            if (!ReadyToRunWebservice()) return;
            AbsenceSettings = await WebService.LoadAbsenceSettings();
            OnPropertyChanged(nameof(AbsenceSettings));
            // Settings the server answered with null are stored and announced, and no statistic is
            // requested.
            if (AbsenceSettings != null) await LoadAbsenceUserStatistic();
        }

        /// <summary>Loads the statistic again (also after a reason has been given).</summary>
        public async Task LoadAbsenceUserStatistic()
        {
            var response = await WebService.GetAbsenceUserStatistic();
            // On a failed status the previous statistic, absences and chart stay as they were.
            if (!LoadFirstStage(response.StatusCode)) return;
            var statistic = response.GetModel<AbsenceUserStatistic>();
            var s = AbsenceSettings;
            // Each absence is wrapped with the current settings and auth service.
            RegisteredAbsences = statistic.absences.Select(i => new AbsenceTimetableItemModel(i, s, AuthService)).ToArray();
            // Slices keep the order present, late, legal, illegal; present is always included, and
            // the others are dropped when the school hides them. Colours are parsed from the
            // settings' hex strings.
            PieChartDataPoints = new[]
            {
                (shown: true, count: statistic.present, color: s.AbsenceColorPresent),
                (shown: s.AbsenceShowLate, count: statistic.late, color: s.AbsenceColorLate),
                (shown: s.AbsenceShowLegal, count: statistic.legal, color: s.AbsenceColorLegal),
                (shown: s.AbsenceShowIllegal, count: statistic.illegal, color: s.AbsenceColorIllegal)
            }.Where(p => p.shown).Select(p => new AbsencePieChartDataPoint(p.count, Color.FromHex(p.color))).ToArray();
            AbsenceStatistic = statistic;
            // Every member above derives from the statistic.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// count × 100 / Total with two decimals and a dot in every culture; 1 of 3 gives "33.33%",
        /// and a zero Total gives "0.00%".
        /// </summary>
        private string Percentage(int? count) =>
            (Total == 0 ? 0f : count.GetValueOrDefault() * 100f / Total).ToString("F2", CultureInfo.InvariantCulture) + "%";
    }

    /// <summary>One slice of the absence chart.</summary>
    public class AbsencePieChartDataPoint
    {
        /// <summary>
        /// The count is kept as a double for the chart.
        /// </summary>
        public AbsencePieChartDataPoint(double value, Color color)
        {
            Value = value;
            Color = color;
        }

        public double Value { get; }

        public Color Color { get; }
    }
}
