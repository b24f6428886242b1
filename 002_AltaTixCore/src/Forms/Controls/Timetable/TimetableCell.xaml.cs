/*
 * Code-behind for a list cell that loads its compiled XAML layout and, on iOS, re-applies the tint
 * of three images whenever the bound item changes.
 */
using AltaTix.Core.Models.Timetable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Controls.Timetable
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimetableCell : ViewCell
	{
		public TimetableCell()
		{
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Force recalculation on iOS so that the images don't stay stuck
			if (Device.RuntimePlatform == Device.iOS)
			{
				// Assigning Transparent before restoring the saved color means each image gets a
				// changed value rather than one matching its current tint.
				var currentTintColor = ImgBook.TintColor;
				ImgBook.TintColor = Color.Transparent;
				ImgBook.TintColor = currentTintColor;

				currentTintColor = ImgVerified.TintColor;
				ImgVerified.TintColor = Color.Transparent;
				ImgVerified.TintColor = currentTintColor;

				currentTintColor = ImgAbsent.TintColor;
				ImgAbsent.TintColor = Color.Transparent;
				ImgAbsent.TintColor = currentTintColor;
			}
		}
	}
}
