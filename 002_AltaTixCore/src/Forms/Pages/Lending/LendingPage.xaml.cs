/*
 * Builds the lending page from XAML, binds it to a resolver-supplied LendingViewModel, and clears
 * the list's selection after each tap so no row stays highlighted.
 */
using System.Diagnostics.CodeAnalysis;
using AltaTix.Core.Forms.Pages;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Lending;
using AltaTix.LocalizationResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Lending
{
	public partial class LendingPage : BaseContentPage
	{
		public LendingPage(IResolver resolver)
		{
			InitializeComponent();

			BindingContext = resolver.Get<LendingViewModel>();
		}

		private void LstLendings_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			// A tap with no item is ignored; otherwise the row's selection is cleared.
			if (e.Item == null)
				return;

			((ListView)sender).SelectedItem = null;
		}
	}
}
