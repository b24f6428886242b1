using System;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Settings
{
    /// <summary>
    /// The menu entries with up and down buttons; every move is saved and the side menu follows.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsMenuOrderPage : BaseContentPage
    {
        public SettingsMenuOrderPage(IResolver resolver)
        {
            InitializeComponent();
            BindingContext = resolver.Get<SettingsMenuOrderViewModel>();
        }

        public SettingsMenuOrderViewModel ViewModel => BindingContext as SettingsMenuOrderViewModel;

        /// <summary>
        /// The view model's Init adds the items, so it runs once per page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!ViewModel.HasInitialized)
                await ViewModel.Initialize();
        }

        private void MoveUp_OnClicked(object sender, EventArgs e) => Move(sender, -1);

        private void MoveDown_OnClicked(object sender, EventArgs e) => Move(sender, 1);

        private void Move(object sender, int step)
        {
            var index = ViewModel.Items.IndexOf((MainMenuOrderItem)((BindableObject)sender).BindingContext);
            if (index >= 0 && index + step >= 0 && index + step < ViewModel.Items.Count)
                ViewModel.Items.Move(index, index + step);
        }
    }
}
