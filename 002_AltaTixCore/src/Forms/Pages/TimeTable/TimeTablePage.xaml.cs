/*
 * Shows a timetable bound to a view model taken from the injected resolver. Each appearance awaits
 * the view model's initialization, syncs the change-view toolbar button with ShowView and keeps a
 * ShowView listener until the page disappears. Opening an item pushes a details page that gets the
 * item plus every wrapped item starting on the same date. The change-view button cycles the
 * calendar mode, logs the old and new modes, and in multi-day mode scrolls the list to the view
 * model's target item.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telerik.XamarinForms.Input;
using AltaTix.Core.Forms.Controls.Timetable;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Timetable;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.TimeTable
{
    public partial class TimeTablePage : BaseContentPage
    {
        /// <summary>
        /// Kept so the details view model and page can be resolved when an item is opened.
        /// </summary>
        private readonly IResolver resolver;

        /// <summary>
        /// Handle for the ShowView listener; disposing it stops the toolbar button from being
        /// toggled.
        /// </summary>
        private IDisposable listenShowView;

        public TimeTablePage(IResolver resolver)
        {
            this.resolver = resolver;

            InitializeComponent();
            BindingContext = resolver.Get<TimetableViewModel>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await ViewModel.Initialize();

            // Syncs the button with the current ShowView value before listening for later changes.
            ToggleToolbarButton();
            // The subscription is made on every appearance and disposed in OnDisappearing; one
            // left by an earlier appearance is disposed first, so only one listener is ever alive.
            listenShowView?.Dispose();
            listenShowView = ViewModel.Listen(nameof(TimetableViewModel.ShowView), ToggleToolbarButton);

            //Make sure finished (empty views are showing), then scroll to item
            await Task.Delay(500);
            if (ViewModel.ScrollToItem != null && ViewModel.CalendarViewMode == CalendarViewMode.MultiDay)
                LstDaysView.ScrollTo(ViewModel.ScrollToItem, ScrollToPosition.Start, false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            listenShowView?.Dispose();
        }

        private void ToggleToolbarButton()
        {
            // The Contains checks keep the button from being added twice or removed when it is
            // absent.
            if (ViewModel.ShowView)
            {
                if (!ToolbarItems.Contains(BtnTimetableChangeView))
                    ToolbarItems.Add(BtnTimetableChangeView);
            }
            else
            {
                if (ToolbarItems.Contains(BtnTimetableChangeView))
                    ToolbarItems.Remove(BtnTimetableChangeView);
            }
        }

        public TimetableViewModel ViewModel => BindingContext as TimetableViewModel;

        private void LstDaysView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!(e.Item is IBaseTimetable item))
                return;

            // Clearing the selection leaves no row highlighted after the tap.
            LstDaysView.SelectedItem = null;
            CalendarView_OnItemSelected(sender, item);
        }

        private void CalendarView_OnItemSelected(object sender, IBaseTimetable e)
        {
            AltaTix.LogAnalytic("Timetable Show details", new System.Collections.Generic.Dictionary<string, string>());

            var nextVm = resolver.Get<TimetableDetailsViewModel>();
            // Passes the tapped item and only the wrapped items on its calendar date; for example,
            // an item at Monday 09:00 gets every item starting on that Monday at any time.
            nextVm.Init((IHomeworkTimetable)e, ViewModel.TimetableItemsWrap.Where(w => w.StartTime.Date == e.StartTime.Date).Select(i => (IHomeworkTimetable)i).ToArray());
            var nextView = resolver.Get<TimeTableDetailsPage>();

            nextView.BindingContext = nextVm;
            Navigation.PushAsync(nextView);
        }

        private async void BtnChangeView_OnClicked(object sender, EventArgs e)
        {
            // Read before cycling so the analytics event can report both the old mode and the new
            // one.
            var oldViewMode = ViewModel.CalendarViewMode;
            await ViewModel.CycleCalendarViewMode();

            AltaTix.LogAnalytic(
                "Timetable ChangeViewButton clicked",
                new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Old view", oldViewMode.ToString("G") },
                    { "Selected view", ViewModel.CalendarViewMode.ToString("G") },
                });

            if (ViewModel.ScrollToItem != null && ViewModel.CalendarViewMode == CalendarViewMode.MultiDay)
            {
                // Waits before scrolling, as OnAppearing does, so the list for the new mode is
                // showing first.
                await Task.Delay(500);
                LstDaysView.ScrollTo(ViewModel.ScrollToItem, ScrollToPosition.Start, false);
            }
        }
    }
}
