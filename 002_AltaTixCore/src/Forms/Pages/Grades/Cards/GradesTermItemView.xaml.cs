/*
 * Builds a vertical stack of grade rows for a bound GradesTermsWrapper, with a separator line
 * between rows. Rebinding detaches the PropertyChanged handler from the previous wrapper, rebuilds
 * the stack and attaches the handler to the new wrapper. From then on, only a GradesForTerm change
 * triggers another rebuild.
 */
using System.ComponentModel;
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.ViewModels.Grades;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.Grades.Cards
{
    public partial class GradesTermItemView
    {
        /// <summary>
        /// Holds the previous context, because BindingContext has already changed by the time
        /// OnBindingContextChanged runs and the old wrapper's handler must still be removed.
        /// </summary>
        private object oldContext;

        public GradesTermItemView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            if (oldContext is GradesTermsWrapper oldModel)
                oldModel.PropertyChanged -= ViewModelOnPropertyChanged;

            base.OnBindingContextChanged();

            // The rebuild runs after base.OnBindingContextChanged, so ViewModel reads the new
            // context, and before subscribing, so it runs once per rebind.
            RefreshGrades();

            if (ViewModel is GradesTermsWrapper newModel)
                newModel.PropertyChanged += ViewModelOnPropertyChanged;

            oldContext = BindingContext;
        }

        public GradesTermsWrapper ViewModel => BindingContext as GradesTermsWrapper;

        private void ViewModelOnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(GradesTermsWrapper.GradesForTerm))
                return;
            RefreshGrades();
        }

        private void RefreshGrades()
        {
            // Every refresh starts from an empty stack; if the context is not a
            // GradesTermsWrapper, nothing is added.
            StackTermGrades.Children.Clear();

            if (ViewModel == null)
                return;

            var items = ViewModel.GradesForTerm;
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var itemView = new GradesItemView
                {
                    BindingContext = item
                };

                StackTermGrades.Children.Add(itemView);

                // The last row gets no separator after it, so an empty list adds nothing and two
                // grades give three children.
                if (i >= items.Count - 1)
                    continue;

                StackTermGrades.Children.Add(new SeparatorView
                {
                    LeftSpacing = 10, RightSpacing = 10
                });
            }
        }
    }
}
