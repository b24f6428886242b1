namespace AltaTix.Core.Forms.Pages.Grades.Cards
{
	using AltaTix.Core.Forms.Converters;
	using AltaTix.Core.ViewModels.Grades;
	using Xamarin.Forms;

	/// <summary>Defines the <see cref="GradesItemView" />.</summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GradesItemView : ContentView
	{
		public GradesItemView()
		{
			// Builds the compiled XAML layout; its bindings read from this view's BindingContext.
			this.InitializeComponent();
		}
	}
}
