/*
 * Loads the user's grades and their saved grade settings from the server, then builds four
 * read-only views of the same grades: by day, by course, by term and by grade type. Init first
 * sorts all grades newest first, and each grouping keeps that order inside its groups. Rows turns
 * each grade into a row whose three lines are the fields its group header does not already show,
 * followed by the grade's comment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;
using UMS.Common.App;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.Grades
{
    /// <summary>
    /// The student's grades from the server, grouped by day, course, term and grade type.
    /// </summary>
    public class GradesViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty rather than null so ShowView and ShowEmptyState can read Length before Init
        /// has run or when the fetch is refused.
        /// </summary>
        private Grade[] grades = new Grade[0];
        private IEnumerable<GradesDayWrapper> gradesDays;
        private IEnumerable<GradesCourseWrapper> gradesCourses;
        private IEnumerable<GradesTermsWrapper> gradesTerms;
        private IEnumerable<GradesTypeWrapper> gradesTypes;

        public GradesViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public override bool ShowView => HasInitialized && grades.Length > 0;

        public override bool ShowEmptyState => HasInitialized && grades.Length == 0;

        /// <summary>The user's saved view; null when none is saved.</summary>
        public GradeSettings GradeSettings { get; private set; }

        public IEnumerable<GradesDayWrapper> GradesDays
        {
            get => gradesDays;
            private set { gradesDays = value; OnPropertyChanged(); }
        }

        public IEnumerable<GradesCourseWrapper> GradesCourses
        {
            get => gradesCourses;
            private set { gradesCourses = value; OnPropertyChanged(); }
        }

        public IEnumerable<GradesTermsWrapper> GradesTerms
        {
            get => gradesTerms;
            private set { gradesTerms = value; OnPropertyChanged(); }
        }

        public IEnumerable<GradesTypeWrapper> GradesTypes
        {
            get => gradesTypes;
            private set { gradesTypes = value; OnPropertyChanged(); }
        }

        protected override async Task Init()
        {
            if (!ReadyToRunWebservice()) return;
            var response = await WebService.GetGrades();
            if (!LoadFirstStage(response.StatusCode)) return;
            // A missing model counts as no grades. If the grades request was refused, Init has
            // already returned above, so grades stays empty and the four grouped lists stay null.
            grades = response.GetModel<Grade[]>() ?? new Grade[0];
            var settings = await WebService.GetGradeSettings();
            // A refused settings request does not stop the grouping; GradeSettings is simply null.
            GradeSettings = LoadFirstStage(settings.StatusCode) ? settings.GetModel<GradeSettings>() : null;

            // Newest first within every group.
            var sorted = grades.OrderByDescending(g => g.DueDate).ToArray();
            // GroupBy keeps groups in the order their first element appears, so the days come out
            // newest day first without another sort.
            GradesDays = sorted.GroupBy(g => g.DueDate.Date)
                .Select(d => new GradesDayWrapper(d.Key.GetUmsDateString(), Rows(d, g => g.Course, g => g.GradeType, g => g.Term))).ToArray();
            // Courses and grade types are re-sorted by key, while terms keep first-appearance
            // order, so the term holding the newest grade is listed first.
            GradesCourses = sorted.GroupBy(g => g.Course).OrderBy(c => c.Key)
                .Select(c => new GradesCourseWrapper(c.Key, Rows(c, g => g.GradeType, g => g.Term, Date))).ToArray();
            GradesTerms = sorted.GroupBy(g => g.Term)
                .Select(t => new GradesTermsWrapper(t.Key, Rows(t, g => g.Course, g => g.GradeType, Date))).ToArray();
            GradesTypes = sorted.GroupBy(g => g.GradeType).OrderBy(t => t.Key)
                .Select(t => new GradesTypeWrapper(t.Key, Rows(t, g => g.Course, g => g.Term, Date))).ToArray();
        }

        private static string Date(Grade grade) => grade.DueDate.GetUmsShortDateString();

        /// <summary>Rows with three chosen lines and the comment as the fourth.</summary>
        private static IList<GradeWrapper> Rows(IEnumerable<Grade> group, System.Func<Grade, string> one, System.Func<Grade, string> two, System.Func<Grade, string> three) =>
            group.Select(g => new GradeWrapper(g, one(g), two(g), three(g), g.Comment)).ToList();
    }
}
