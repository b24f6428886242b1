/*
 * Shows a Telerik calendar above a list of selected timetable items and sizes the two grid rows by
 * the calendar's view mode. When the binding context changes, it unsubscribes from the previous
 * view model and subscribes to the new one. It then applies the view mode and row sizes and starts
 * an async step that initializes the view model and re-selects its date. Row sizes are refreshed
 * when ViewMode changes and when the view model reports a SelectedItems change. Tapping a list
 * item clears the list selection and raises ItemSelected.
 */
using Telerik.XamarinForms.Input;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using AltaTix.Core.ViewModels.General;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Controls.Timetable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimetableItemSelectView
    {
        public TimetableItemSelectView()
        {
            InitializeComponent();

            //Refresh views row size on view mode changed
            PropertyChanged += (s, e) =>
            {
                // PropertyChanged fires for every property of the view, so only ViewMode changes
                // push the mode to the calendar and resize the rows.
                if (e.PropertyName == ViewModeProperty.PropertyName)
                {
                    //Force update
                    CalendarTimeTable?.TrySetViewMode(ViewMode, false);
                    RefreshRowSizes();
                }
            };

            if (Device.RuntimePlatform == Device.Android)
            {
                //Display text on the android 
                CalendarTimeTable.AppointmentsStyle.DisplayMode = AppointmentDisplayMode.Text;
            }
        }

        /// <summary>
        /// The default is Month, so rows start in the 3:2 star split.
        /// </summary>
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(nameof(ViewMode), typeof(CalendarViewMode), typeof(TimetableItemSelectView), CalendarViewMode.Month, BindingMode.OneWay);

        /// <summary>Gets the view mode of the calendar control.</summary>
        public CalendarViewMode ViewMode
        {
            get { return (CalendarViewMode)GetValue(ViewModeProperty); }
            set
            {
                // Returning early on an equal value means no change notification is raised when
                // nothing changed.
                if (ViewMode == value)
                    return;

                SetValue(ViewModeProperty, value);
                OnPropertyChanged(nameof(ViewMode));
            }
        }


        public event EventHandler<global::AltaTix.Core.Models.Timetable.IBaseTimetable> ItemSelected;


        //Bindings
        public ITimetableSelectViewModel ViewModel => BindingContext as ITimetableSelectViewModel;

        private ITimetableSelectViewModel listenedViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The view model that was replaced no longer drives this view.
            if (listenedViewModel != null)
                listenedViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            // The reference is stored even when null, so on the next context change there is
            // nothing to unsubscribe.
            listenedViewModel = ViewModel;

            if (ViewModel == null) return;

            //React to list changes
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            
            CalendarTimeTable.TrySetViewMode(ViewMode, false);

            //HACK: disable week numbers as there seems to be a bug when height changes
            CalendarTimeTable.WeekNumbersDisplayMode = Telerik.XamarinForms.Common.DisplayMode.Never;

            //Resize rows
            RefreshRowSizes();

            // This runs only after the null check above, so the async method always has a view
            // model.
            FixCalendar();
        }

        //HACK fix
        private async void FixCalendar()
        {
            // The view model it started with is kept, as the binding context may change meanwhile.
            var viewModel = ViewModel;
            // The 500 ms delay runs only after Initialize completes.
            await viewModel.Initialize();
            await Task.Delay(500);
            // A null SelectedDate falls back to today.
            var date = viewModel.SelectedDate ?? DateTime.Today;
            // Selecting the next day first means the following assignment is always a real change,
            // even when the calendar already shows that date.
            CalendarTimeTable.SelectedDate = date.AddDays(1);
            CalendarTimeTable.SelectedDate = date;
        }


        private void LstSelectedItems_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            //Deselect
            var item = e.Item as global::AltaTix.Core.Models.Timetable.IBaseTimetable;
            // Taps on items that are not IBaseTimetable are ignored and leave the selection as it
            // is.
            if (item == null) return;

            LstSelectedItems.SelectedItem = null;

            // The sender passed on is the tapped list, not this view.
            ItemSelected?.Invoke(sender, item);
        }

        
        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //On selected items change
            if (e.PropertyName != nameof(ITimetableSelectViewModel.SelectedItems)) return;

            RefreshRowSizes();
        }

        private void RefreshRowSizes()
        {
            //Invoke
            if (Device.IsInvokeRequired)
            {
                // Re-enters this method on the main thread, since row heights must be set there.
                Device.BeginInvokeOnMainThread(RefreshRowSizes);
                return;
            }

            //Force sizes
            switch (ViewMode)
            {
                case CalendarViewMode.Week:
                    // Week mode gives the calendar a fixed 130 units and leaves the rest to the
                    // list.
                    RowTop.Height = new GridLength(130);
                    RowBottom.Height = new GridLength(1, GridUnitType.Star);
                    break;

                default:
                    // Other modes split the height 3:2, so 500 units of height gives 300 to the
                    // calendar and 200 to the list.
                    RowTop.Height = new GridLength(3, GridUnitType.Star);
                    RowBottom.Height = new GridLength(2, GridUnitType.Star);
                    break;
            }
        }

    }
}
