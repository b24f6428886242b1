/*
 * Keeps a vertical stack of grade rows in step with the bound GradesCourseWrapper. When the
 * binding context changes, the view moves its PropertyChanged subscription from the previous
 * wrapper to the new one and rebuilds the rows. Later rebuilds happen only when GradesForCourse is
 * reported changed. Each rebuild clears the stack and adds one GradesItemView per grade, with
 * separators between them.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.ViewModels.Grades;

namespace AltaTix.Core.Forms.Pages.Grades.Cards
{
    public partial class GradesCourseItemView : ContentView
    {
        public GradesCourseItemView()
        {
            InitializeComponent();
        }
        #region VIEWMODEL AND LIFE CYCLE

        protected override void OnBindingContextChanged()
        {
            // BindingContext already holds the new value here, so the stored oldContext is the
            // only way to reach the previous wrapper and unsubscribe. Without this, a previous
            // wrapper's changes would keep rebuilding this view.
            if (oldContext is GradesCourseWrapper oldViewModel) oldViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            base.OnBindingContextChanged();
            RefreshGrades();
            if (ViewModel != null) ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            // Remembered so the next context change can unsubscribe from this wrapper.
            oldContext = BindingContext;
        }
        
        public GradesCourseWrapper ViewModel => BindingContext as GradesCourseWrapper;
        private object oldContext;

        private void ViewModelOnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ViewModel.GradesForCourse)) return;

            RefreshGrades();
        }
        #endregion VIEWMODEL AND LIFE CYCLE

        #region REFRESH
        private void RefreshGrades()
        {
            // Cleared before the null check, so a null or non-wrapper context leaves the stack
            // empty.
            StackCourseGrades.Children.Clear();

            if (ViewModel == null) return;

            var grades = ViewModel.GradesForCourse ;

            for (int i = 0; i < grades.Count; i++)
            {

                GradeWrapper gradesWrapper = grades[i];
                var view = new GradesItemView
                {
                    BindingContext = gradesWrapper
                };
                StackCourseGrades.Children.Add(view);

                // Separators go only between rows: 3 grades give 3 item views and 2 separators, 5
                // children in all.
                if (i < grades.Count - 1)
                {
                    StackCourseGrades.Children.Add(new SeparatorView
                    {
                        LeftSpacing = 10,
                        RightSpacing = 10,
                    });
                }
            }
        }
        #endregion REFRESH
    }
}
