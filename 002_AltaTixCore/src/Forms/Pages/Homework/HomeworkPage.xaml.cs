/*
 * Shows a Xamarin.Forms page listing homework timetable items from a view model resolved through
 * IResolver. The constructor binds the view model and keeps the add-homework toolbar button in
 * step with CanCreateHomework. Each time the page appears, it shows loading, initializes the view
 * model, waits, scrolls to the view model's PositionToScrollTo, then hides loading. Tapping an
 * item opens a details page for it, and the add button opens a timetable selection page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AltaTix.Core.Forms.Extensions;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Homework;

namespace AltaTix.Core.Forms.Pages.Homework
{
    public partial class HomeworkPage : BaseContentPage
    {
        /// <summary>
        /// Kept so that item taps and button clicks can resolve fresh pages.
        /// </summary>
        private readonly IResolver resolver;
        public HomeworkPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();

            BindingContext = resolver.Get<HomeworkViewModel>();
            // Subscribing before the first RefreshButton call means later changes to
            // CanCreateHomework also add or remove the button.
            ViewModel.Listen(nameof(ViewModel.CanCreateHomework), RefreshButton);
            RefreshButton();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.ShowLoading();
            await ViewModel.Initialize();

            await System.Threading.Tasks.Task.Delay(500);
            var index = ViewModel.PositionToScrollTo;
            // The scroll happens only when the index lies inside TimetableItems; with 5 items, an
            // index of -1 or 5 skips it, and loading still hides.
            if (ViewModel.TimetableItems.Length > index && index >= 0)
            {
                await System.Threading.Tasks.Task.Delay(500);
                var item = ViewModel.TimetableItems[index];
                LstHomework.ScrollTo(item, Xamarin.Forms.ScrollToPosition.Start, false);
            }
            ViewModel.HideLoading();
        }

        public HomeworkViewModel ViewModel => BindingContext as HomeworkViewModel;
        private void RefreshButton()
        {
            if (ViewModel.CanCreateHomework)
            {
                // The Contains checks stop the button from being added twice or removed when it is
                // absent.
                if (!ToolbarItems.Contains(BtnAddHomework))
                {
                    ToolbarItems.Add(BtnAddHomework);
                }
            }
            else
            {
                if (ToolbarItems.Contains(BtnAddHomework))
                {
                    ToolbarItems.Remove(BtnAddHomework);
                }
            }
        }

        private void LstHomework_OnItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Tapped items that are not IHomeworkTimetable are ignored.
            if (!(e.Item is IHomeworkTimetable timetable))
            {
                return;
            }

            LstHomework.SelectedItem = null;
            AltaTix.LogAnalytic("Homework viewing details", new Dictionary<string, string>());
            var detailPage = resolver.Get<HomeworkDetailsPage>();
            // Init runs before the push, so the details page opens already holding the tapped
            // timetable.
            detailPage.ViewModel.Init(timetable);
            Navigation.PushAsync(detailPage);
        }

        private async void BtnAddHomework_OnClicked(object sender, EventArgs e)
        {
            // This guard repeats the visibility rule, so a click does nothing when creation is not
            // allowed.
            if (!ViewModel.CanCreateHomework)
            {
                return;
            }

            AltaTix.LogAnalytic("Homework AddHomeworkButton clicked", new Dictionary<string, string>());
            var selectTimetablePage = resolver.Get<HomeworkSelectTimetablePage>();
            await Navigation.PushAsync(selectTimetablePage);

        }
    }
}
