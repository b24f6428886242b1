/*
 * Shows one course grade card per entry in the bound view model's course list. When the binding
 * context changes, it listens for changes to that list and renders at once if the list is already
 * set; each refresh clears the old cards and adds new ones.
 */
using System.Linq;
using AltaTix.Core.Forms.Pages.Grades.Cards;
using AltaTix.Core.Helpers;
using AltaTix.Core.ViewModels.Grades;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Grades
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GradesCoursePage
    {
        public GradesCoursePage()
        {
            InitializeComponent();
        }

        public GradesViewModel ViewModel => BindingContext as GradesViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var viewModel = ViewModel;
            if (viewModel != null)
                MvvmHelper.Listen(viewModel, nameof(viewModel.GradesCourses), RefreshGrades);

            if (ViewModel?.GradesCourses != null)
            {
                RefreshGrades();
            }
        }

        private void RefreshGrades()
        {
            // ToArray copies the matches first, so removing cards does not change the collection
            // being enumerated; other children of the stack stay.
            foreach(var item in StackCoursePageGrades.Children.OfType<GradesCourseItemView>().ToArray())
            {
                StackCoursePageGrades.Children.Remove(item);
            }

            if (!ViewModel.GradesCourses.Any())
                return;


            foreach (var el in ViewModel.GradesCourses)
            {
                // Each card's bindings resolve against its own course entry.
                var item = new GradesCourseItemView { BindingContext = el };
                StackCoursePageGrades.Children.Add(item);
            }
        }
    }
}
