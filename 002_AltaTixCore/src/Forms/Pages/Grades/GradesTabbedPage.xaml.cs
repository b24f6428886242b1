/*
 * Hosts the grades tabs over one GradesViewModel taken from the resolver. On appearing it marks
 * the view model focused, awaits its initialization and then selects the tab matching the saved
 * GradesViewType. On disappearing it marks it unfocused, and each tab switch is logged as an
 * analytics event.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.ViewModels.Grades;
using UMS.Common.App;
using AltaTix.Core.Interfaces;

namespace AltaTix.Core.Forms.Pages.Grades
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GradesTabbedPage : TabbedPage
	{
		public GradesTabbedPage(IResolver resolver)
		{
			InitializeComponent();

			BindingContext = resolver.Get<GradesViewModel>();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			ViewModel.Focused();
			await ViewModel.Initialize();

			// Without settings the current tab is left unchanged.
			if (ViewModel.GradeSettings == null) return;

			// Assumes Children are ordered Recent, Courses, Terms, Types; any other enum value
			// leaves the tab unchanged.
			switch (ViewModel.GradeSettings.GradesViewType)
			{
				case GradesViewType.Recent:
					CurrentPage = Children[0];
					break;
				case GradesViewType.Courses:
					CurrentPage = Children[1];
					break;
				case GradesViewType.Terms:
					CurrentPage = Children[2];
					break;
				case GradesViewType.Types:
					CurrentPage = Children[3];
					break;
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			ViewModel.Unfocused();
		}

		protected override void OnCurrentPageChanged()
		{
			base.OnCurrentPageChanged();
			// Logs the selected child's type name, or "N/A" when no page is selected.
			AltaTix.LogAnalytic(
				"Grades Changed page",
				new Dictionary<string, string> { { "Selected page", CurrentPage?.GetType().Name ?? "N/A" } });
		}

		public GradesViewModel ViewModel => BindingContext as GradesViewModel;
	}
}
