/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled ahead of time rather
 * than parsed at runtime.
 */
namespace AltaTix.Core.Forms.Pages.Grades.Cards
{
	using global::AltaTix.Core.Forms.Converters;
	using global::AltaTix.Core.ViewModels.Grades;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>Defines the <see cref="GradesItemView" />.</summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GradesItemView : ContentView
	{
		public GradesItemView()
		{
			// Builds the controls declared in the paired XAML; without this call the view shows no
			// content.
			this.InitializeComponent();
		}
	}
}
