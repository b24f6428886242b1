/*
 * Builds a vertical stack of grade rows for a bound GradesDayWrapper, with a separator line
 * between rows. Each binding-context change moves the PropertyChanged handler from the previous
 * wrapper to the new one and rebuilds the stack. After that, only a GradesForDate change rebuilds
 * it again.
 */
using System.ComponentModel;
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.ViewModels.Grades;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.Grades.Cards
{
    public partial class GradesRecentItemView
    {
        /// <summary>
        /// When OnBindingContextChanged runs, BindingContext already holds the new value, so this
        /// field is the only way to reach the old wrapper and detach its handler.
        /// </summary>
        private object oldContext;

        public GradesRecentItemView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // Detaching before attaching to the new wrapper keeps a replaced wrapper from
            // rebuilding this view and avoids stacking duplicate handlers if the same wrapper is
            // bound again.
            if (oldContext is GradesDayWrapper oldModel)
                oldModel.PropertyChanged -= ViewModelOnPropertyChanged;

            base.OnBindingContextChanged();

            RefreshGrades();

            if (ViewModel is GradesDayWrapper newModel)
                newModel.PropertyChanged += ViewModelOnPropertyChanged;

            oldContext = BindingContext;
        }

        public GradesDayWrapper ViewModel => BindingContext as GradesDayWrapper;

        private void ViewModelOnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(GradesDayWrapper.GradesForDate))
                return;
            RefreshGrades();
        }

        private void RefreshGrades()
        {
            // Clearing first makes a rebuild replace rows instead of appending them, and it leaves
            // the stack empty when no GradesDayWrapper is bound.
            StackRecentGrades.Children.Clear();

            if (ViewModel == null)
                return;

            var items = ViewModel.GradesForDate;
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var itemView = new GradesItemView
                {
                    BindingContext = item
                };

                StackRecentGrades.Children.Add(itemView);

                // Separators go only between rows: three grades give five children (row,
                // separator, row, separator, row), and one grade gives no separator.
                if (i >= items.Count - 1)
                    continue;

                StackRecentGrades.Children.Add(new SeparatorView
                {
                    LeftSpacing = 10, RightSpacing = 10
                });
            }
        }
    }
}
