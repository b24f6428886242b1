/*
 * Builds a vertical stack of grade rows for a bound GradesTypeWrapper, sorted before display, with
 * a separator line between rows. Rebinding moves the PropertyChanged handler from the previous
 * wrapper to the new one and rebuilds the stack. Only a change to Grades triggers another rebuild.
 */
using System.ComponentModel;
using System.Linq;
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.ViewModels.Grades;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.Grades.Cards
{
    public partial class GradesTypeItemView
    {
        /// <summary>
        /// Needed to unsubscribe from the old wrapper, since BindingContext already refers to the
        /// new one when OnBindingContextChanged fires.
        /// </summary>
        private object oldContext;

        public GradesTypeItemView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            if (oldContext is GradesTypeWrapper oldModel)
                oldModel.PropertyChanged -= ViewModelOnPropertyChanged;

            base.OnBindingContextChanged();

            RefreshGrades();

            if (ViewModel is GradesTypeWrapper newModel)
                newModel.PropertyChanged += ViewModelOnPropertyChanged;

            oldContext = BindingContext;
        }

        public GradesTypeWrapper ViewModel => BindingContext as GradesTypeWrapper;

        private void ViewModelOnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(GradesTypeWrapper.Grades))
                return;
            RefreshGrades();
        }

        private void RefreshGrades()
        {
            // Removing the old rows first makes each refresh a full replacement; with no
            // GradesTypeWrapper bound, the stack ends up empty.
            StackTypeGrades.Children.Clear();

            if (ViewModel == null)
                return;

            // Rows are ordered by ColumnOne, ties by ColumnTwo, then by the grade's DueDate. The
            // sorted result is copied into an array so the loop can index it and check whether a
            // row is the last one.
            var items = ViewModel.Grades.OrderBy(w => w.ColumnOne).ThenBy(w => w.ColumnTwo)
                .ThenBy(w => w.Grade.DueDate).ToArray();
            for (var i = 0; i < items.Length; i++)
            {
                var item = items[i];
                var itemView = new GradesItemView
                {
                    BindingContext = item
                };

                StackTypeGrades.Children.Add(itemView);

                // No separator follows the final row: four grades give seven children.
                if (i >= items.Length - 1)
                    continue;

                StackTypeGrades.Children.Add(new SeparatorView
                {
                    LeftSpacing = 10, RightSpacing = 10
                });
            }
        }
    }
}
