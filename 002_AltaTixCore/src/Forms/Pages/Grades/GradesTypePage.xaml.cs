/*
 * Shows one GradesTypeItemView card per entry in the bound view model's GradesTypes. A binding
 * context change passes RefreshGrades to Listen for GradesTypes, then rebuilds once if the list is
 * already set. Each rebuild swaps only the card views and leaves any other children of the stack
 * in place.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.Forms.Extensions;
using AltaTix.Core.Helpers;
using AltaTix.Core.ViewModels.Grades;
using AltaTix.Core.Forms.Pages.Grades.Cards;
using AltaTix.Core.Forms.Controls;

namespace AltaTix.Core.Forms.Pages.Grades
{
    public partial class GradesTypePage : ContentPage
    {
        public GradesTypePage()
        {
            InitializeComponent();
        }

        public GradesViewModel ViewModel => BindingContext as GradesViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var vm = ViewModel;
            if (vm != null)
            {
                vm.Listen(nameof(vm.GradesTypes), RefreshGrades);
            }

            // Initial build runs only when the list exists, because RefreshGrades reads
            // GradesTypes without a null check.
            if (ViewModel?.GradesTypes != null)
            {
                RefreshGrades();
            }
        }

        private void RefreshGrades()
        {
            // ToArray takes a snapshot so removing cards does not change the collection being
            // enumerated.
            foreach (var item in this.StackTypesPageGrades.Children.OfType<GradesTypeItemView>().ToArray())
            {
                this.StackTypesPageGrades.Children.Remove(item);
            }

            // An empty list leaves the stack without any cards.
            if (!ViewModel.GradesTypes.Any()) return;

            foreach(var grades in ViewModel.GradesTypes)
            {
                var view = new GradesTypeItemView
                {
                    BindingContext = grades
                };
                this.StackTypesPageGrades.Children.Add(view);
            }
        }
    }
}
