/*
 * Fills a stack layout with one GradesTermItemView card per entry in the bound GradesViewModel's
 * GradesTerms, and rebuilds the cards when that property is announced.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.Helpers;
using AltaTix.Core.ViewModels.Grades;
using AltaTix.Core.Forms.Pages.Grades.Cards;

namespace AltaTix.Core.Forms.Pages.Grades
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GradesTermPage : ContentPage
    {
        public GradesTermPage()
        {
            InitializeComponent();
        }

        public GradesViewModel ViewModel => BindingContext as GradesViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Registers RefreshGrades for GradesTerms changes; skipped when the context isn't a
            // GradesViewModel.
            this.ViewModel?.Listen(nameof(ViewModel.GradesTerms), RefreshGrades);

            // Terms already present at binding time are drawn now.
            if (this.ViewModel?.GradesTerms != null)
                RefreshGrades();
        }

        private void RefreshGrades()
        {
            // ToArray snapshots the cards so removal doesn't alter the enumerated collection;
            // other children stay.
            foreach (var item in StackTermPageGrades.Children.OfType<GradesTermItemView>().ToArray())
                StackTermPageGrades.Children.Remove(item);

            if (!this.ViewModel.GradesTerms.Any())
                return;

            foreach (var gradeTerm in this.ViewModel.GradesTerms)
            {
                // Each card binds to its own term.
                var gradeCard = new GradesTermItemView
                {
                    BindingContext = gradeTerm,
                };
                StackTermPageGrades.Children.Add(gradeCard);
            }
        }
    }
}
