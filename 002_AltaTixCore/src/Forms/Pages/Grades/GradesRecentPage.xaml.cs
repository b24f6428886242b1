/*
 * Shows recent grades by rebuilding a stack with one GradesRecentItemView per grades day, whenever
 * the bound view model raises a GradesDays change or a new binding context with loaded days
 * arrives.
 */
using System.Linq;
using AltaTix.Core.Forms.Pages.Grades.Cards;
using AltaTix.Core.ViewModels.Grades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static AltaTix.Core.Helpers.MvvmHelper;

namespace AltaTix.Core.Forms.Pages.Grades
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GradesRecentPage : ContentPage
	{
		public GradesRecentPage()
		{
			InitializeComponent();
		}

		public GradesViewModel ViewModel => BindingContext as GradesViewModel;

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (ViewModel is GradesViewModel vm)
			{
				// RefreshGrades runs again each time GradesDays changes on this view model.
				vm.Listen(nameof(GradesViewModel.GradesDays), RefreshGrades);
			}

			// Renders at once when the days were already loaded before the page was bound.
			if (ViewModel?.GradesDays != null) RefreshGrades();
		}

		private void RefreshGrades()
		{
			// Only item views are removed, so other children of the stack stay; ToArray copies
			// them first so the collection is not changed during enumeration.
			foreach (var item in StackRecentPageGrades.Children.OfType<GradesRecentItemView>().ToArray())
			{
				StackRecentPageGrades.Children.Remove(item);
			}

			// An empty list leaves the stack cleared of items.
			if (!ViewModel.GradesDays.Any()) return;

			foreach (var gradesDay in ViewModel.GradesDays)
			{
				var gradesItem = new GradesRecentItemView
				{
					BindingContext = gradesDay
				};

				StackRecentPageGrades.Children.Add(gradesItem);
			}
		}
	}
}
