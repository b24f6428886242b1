/*
 * Fills the page's stack with one text cell per course of the bound absence view model, showing
 * each course's share of lessons not marked present. The rows are built when the page appears,
 * then rebuilt through a subscription on Courses that is disposed when the page disappears.
 */
using System;
using System.Linq;

using AltaTix.Core.Helpers;

using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.MyAbsence
{
    public partial class MyAbsenceCoursesPage : ContentPage
    {
        #region Fields

        private IDisposable listenCourses;

        #endregion Fields

        #region Constructors

        public MyAbsenceCoursesPage()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public ViewModels.AbsenceStudent.AbsenceUserStatisticViewModel ViewModel
            => BindingContext as ViewModels.AbsenceStudent.AbsenceUserStatisticViewModel;

        #endregion Properties

        #region Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Builds rows now so current courses show before any change is reported.
            CoursesChanged();

            listenCourses = MvvmHelper.Listen(ViewModel, "Courses", CoursesChanged);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            listenCourses?.Dispose();
        }

        private void CoursesChanged()
        {
            // Clearing first makes each rebuild replace rows rather than append them.
            StackCells.Children.Clear();

            var title = new MyAbsenceTextDetailCell();
            title.SetBinding(MyAbsenceTextDetailCell.TitleProperty, nameof(ViewModel.DaysBackDate));
            StackCells.Children.Add(title);

            // With null or empty Courses, only the title row remains.
            if (ViewModel.Courses?.Any() != true)
                return;

            foreach (var item in ViewModel.Courses)
            {
                float total = item.present + item.legal + item.late + item.illegal;
                var name = item.courseDescription;
                // The name falls back from description to level to course.
                if (StringHelper.IsNullOrEmpty(name))
                    name = item.courseLevel;
                if (StringHelper.IsNullOrEmpty(name))
                    name = item.course;
                // With present 6, legal 2, late 1 and illegal 1, the cell shows 4/10*100 as
                // "40.00%". A zero total shows "0.00%", and a decimal comma becomes a dot.
                StackCells.Children.Add(new MyAbsenceTextDetailCell
                {
                    Title = name,
                    Detail = (total == 0 ? 0f : ((item.late + item.illegal + item.legal) / total) * 100f).ToString("F2").Replace(",", ".") + "%"
                });
            }
        }


        #endregion Methods
    }
}
