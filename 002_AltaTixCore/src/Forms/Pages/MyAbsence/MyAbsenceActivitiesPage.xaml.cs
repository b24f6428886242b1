/*
 * Shows per-activity absence percentages from the bound view model as a vertical stack of cells.
 * The list is built when the page appears and rebuilt whenever Activities changes while the page
 * is visible. The change subscription is opened in OnAppearing and disposed in OnDisappearing.
 */
using System;
using System.Linq;
using AltaTix.Core.Helpers;
using AltaTix.Core.ViewModels.AbsenceStudent;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.MyAbsence
{
    
    public partial class MyAbsenceActivitiesPage : ContentPage
    {
        /// <summary>
        /// Change subscription that is live only while the page is shown.
        /// </summary>
        IDisposable listenActivity;

        public MyAbsenceActivitiesPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is null unless BindingContext is this view model type, and OnAppearing dereferences
        /// it.
        /// </summary>
        public AbsenceUserStatisticViewModel ViewModel => BindingContext as AbsenceUserStatisticViewModel;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Builds the list from current data first, since the listener reports only later
            // changes.
            ActivitiesChanged();
            listenActivity = ViewModel.Listen(nameof(ViewModel.Activities), ActivitiesChanged);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The null check covers disappearing without a prior subscription.
            listenActivity?.Dispose();
        }

        private void ActivitiesChanged()
        {
            // Clearing first makes each change a full rebuild instead of appending duplicate rows.
            StackCells.Children.Clear();

            var firstHeaderCell = new MyAbsenceTextDetailCell();
            // Bound by path, so the header follows the inherited BindingContext on its own.
            firstHeaderCell.SetBinding(MyAbsenceTextDetailCell.TitleProperty, "DaysBackDate");
            StackCells.Children.Add(firstHeaderCell);

            // With null or empty Activities, only the header is shown.
            if (ViewModel.Activities?.Any() != true)
                return;

            foreach (var item in ViewModel.Activities)
            {
                // Denominator is the total of all records, so the result is the share not present.
                // Example: present 8, legal 1, late 0, illegal 1 gives 2 / 10 * 100 = "20.00%".
                // The comma swap keeps a dot decimal in every culture; no records at all give 0.00%.
                float total = item.present + item.legal + item.late + item.illegal;
                var name = item.name;
                // When the name has no text, the activity field labels the row instead.
                if (name.IsNullOrEmpty())
                    name = item.activity;

                StackCells.Children.Add(new MyAbsenceTextDetailCell
                {
                    Title = name,
                    Detail = (total == 0 ? 0f : (item.late + item.illegal + item.legal) / total * 100f).ToString("F2").Replace(",", ".") + "%"
                });
            }
        }
    }
}
