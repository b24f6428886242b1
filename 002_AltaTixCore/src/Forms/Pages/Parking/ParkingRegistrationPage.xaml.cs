/*
 * Code-behind for a parking registrations page. It keeps an add toolbar button in step with the
 * view model's CanAdd flag and refreshes the registrations list when its collection changes.
 * Tapping a list row opens an edit-or-delete action sheet. The binding context must be a
 * BaseParkingViewModel; otherwise the button is removed and no handlers are attached.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Parking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Parking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkingRegistrationPage : BaseContentPage
    {
        public ParkingRegistrationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The toolbar item is held in the page resources rather than in ToolbarItems, so it can be
        /// added and removed repeatedly without being lost.
        /// </summary>
        private ToolbarItem BtnAddParking => (ToolbarItem)Resources[nameof(BtnAddParking)];

        public BaseParkingViewModel ViewModel => BindingContext as BaseParkingViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (ViewModel == null)
            {
                if (ToolbarItems.Contains(BtnAddParking))
                    ToolbarItems.Remove(BtnAddParking);
                return;
            }

            // Unsubscribing first keeps the handler from being attached twice when the same view
            // model is bound again.
            ViewModel.Registrations.CollectionChanged -= RegistrationsOnCollectionChanged;
            ViewModel.Registrations.CollectionChanged += RegistrationsOnCollectionChanged;
            MvvmHelper.Listen(ViewModel, nameof(ViewModel.CanAdd), UpdateAddButton);
            UpdateAddButton();
        }

        private void UpdateAddButton()
        {
            // Checking membership first means the item is never added twice or removed when it is
            // absent.
            var contains = ToolbarItems.Contains(BtnAddParking);
            if (ViewModel.CanAdd)
            {
                if (!contains)
                    ToolbarItems.Add(BtnAddParking);
            }
            else if (contains)
                ToolbarItems.Remove(BtnAddParking);
        }

        private void RegistrationsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            //Hack
            var itemsSource = LstRegistrationParkings.ItemsSource;
            // Setting ItemsSource to null and back makes the list rebuild its rows from the same
            // collection.
            LstRegistrationParkings.ItemsSource = null;
            LstRegistrationParkings.ItemsSource = itemsSource;
        }

        private async void BtnAdd_OnClicked(object sender, EventArgs e)
        {
            // Repeats the CanAdd check so a click is ignored if adding is no longer allowed.
            if (!ViewModel.CanAdd)
                return;

            AltaTix.LogAnalytic("ParkingRegistration AddButton clicked", new Dictionary<string, string>());
            await ViewModel.AddAction();
        }

        private async void LstParkings_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!(e.Item is BaseRegistrationWrapper wrapper))
                return;

            // Clearing the selection lets the same row be tapped again.
            LstRegistrationParkings.SelectedItem = null;

            var translator = ViewModel.TextSource;
            var editOrDeleteTxt = translator.GetText("EditOrDelete");
            var cancelTxt = translator.GetText("Cancel");
            var deleteTxt = translator.GetText("Delete");
            var editTxt = translator.GetText("Edit");
            var result = await DisplayActionSheet(editOrDeleteTxt, cancelTxt, deleteTxt, editTxt);

            // Any result other than the edit or delete text also falls through and does nothing.
            if (result == cancelTxt)
                return;

            await Task.Delay(500);

            if (result == editTxt)
                await wrapper.EditParking();
            else if (result == deleteTxt)
                await wrapper.DeleteParking();
        }
    }
}
