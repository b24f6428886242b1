/*
 * Shows a student's absence figures as up to four coloured status items in a two-by-two grid plus
 * a square pie chart sized from the page. Property-change subscriptions on the bound view model
 * rebuild the grid when settings or statistics change and resize the chart when its data points
 * change. Subscriptions are dropped whenever the page disappears or its binding context changes,
 * and are made again, followed by a full refresh, when a view model is present.
 */
namespace AltaTix.Core.Forms.Pages.MyAbsence
{
    using System;
    using global::AltaTix.Core;
    using global::AltaTix.Core.ViewModels.AbsenceStudent;
    using global::AltaTix.Core.Forms.Pages.AbsenceStatistic;
    using global::AltaTix.Core.Helpers;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAbsenceGraphsPage : ContentPage
    {
        /// <summary>
        /// Subscription handles from MvvmHelper.Listen; each is replaced by SetupEvents and
        /// disposed by DisposeEvents.
        /// </summary>
        private IDisposable listenAbsenceSettings;
        private IDisposable listenAbsenceStatistic;
        private IDisposable listenPieChart;

        public MyAbsenceGraphsPage()
        {
            InitializeComponent();
            // Chart size depends on page size, so every layout size change recomputes it.
            SizeChanged += (s, e) => RefreshPieChart();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Listeners are released when the page leaves and set up again when it returns.
            DisposeEvents();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel == null)
            {
                return;
            }

            // What changed while the page was away is shown, and later changes refresh it again.
            DisposeEvents();
            SetupEvents();

            RefreshGrid();
            RefreshPieChart();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Disposing before the null check stops listeners on the previous view model from
            // refreshing this page once the context has moved on.
            DisposeEvents();

            if (ViewModel == null)
            {
                return;
            }

            SetupEvents();

            RefreshGrid();
            RefreshPieChart();
        }

        private void DisposeEvents()
        {
            listenAbsenceSettings?.Dispose();
            listenAbsenceStatistic?.Dispose();
            listenPieChart?.Dispose();
        }

        private void SetupEvents()
        {
            // Settings and statistics changes both rebuild the whole grid; pie chart data changes
            // only resize the chart.
            listenAbsenceSettings = MvvmHelper.Listen(ViewModel, nameof(ViewModel.AbsenceSettings), RefreshGrid);
            listenAbsenceStatistic = MvvmHelper.Listen(ViewModel, nameof(ViewModel.AbsenceStatistic), RefreshGrid);
            listenPieChart = MvvmHelper.Listen(ViewModel, nameof(ViewModel.PieChartDataPoints), RefreshPieChart);
        }

        private void RefreshPieChart()
        {
            if (ViewModel?.PieChartDataPoints == null)
            {
                return;
            }

            // Half of the larger page dimension gives a square chart; a 400 by 800 page yields 400
            // by 400.
            var targetSize = Math.Max(Width / 2, Height / 2);
            AbsencePieChart.WidthRequest = targetSize;
            AbsencePieChart.HeightRequest = targetSize;
        }

        private void RefreshGrid()
        {
            // Clearing first stops a repeated refresh from stacking duplicates, and leaves the
            // grid empty if settings or statistics are missing.
            GridStatisticsOverview.Children.Clear();

            // Counts only the items actually added, so hidden statuses leave no gaps: with Late
            // hidden, Legal takes index 1, the top-right cell.
            var index = 0;

            var settings = ViewModel?.AbsenceSettings;
            if (settings == null) return;

            if (ViewModel.AbsenceStatistic == null) return;

            AddStatusItem(index, Color.FromHex(settings.AbsenceColorPresent), ViewModel.GetPresentPercentage(), settings.PresentLabel);
            index++;

            if (settings.AbsenceShowLate)
            {
                AddStatusItem(index, Color.FromHex(settings.AbsenceColorLate), ViewModel.GetLatePercentage(), settings.LateLabel);
                index++;
            }

            if (settings.AbsenceShowLegal)
            {
                AddStatusItem(index, Color.FromHex(settings.AbsenceColorLegal), ViewModel.GetLegalPercentage(), settings.LegalLabel);
                index++;
            }

            if (settings.AbsenceShowIllegal)
            {
                AddStatusItem(index, Color.FromHex(settings.AbsenceColorIllegal), ViewModel.GetIllegalPercentage(), settings.IllegalLabel);
            }
        }

        /// <summary>
        /// Null when the binding context is not an AbsenceUserStatisticViewModel, which every
        /// caller checks before refreshing.
        /// </summary>
        public AbsenceUserStatisticViewModel ViewModel => (BindingContext as AbsenceUserStatisticViewModel);

        /// <summary>
        /// Maps index 0 to 3 onto cells top-left, top-right, bottom-left, bottom-right; even
        /// indexes fall in column 0 and use the left-hand variant, odd ones the right-hand variant.
        /// </summary>
        private void AddStatusItem(int index, Color color, string text, string title)
        {
            var row = 0;
            var column = 0;
            switch (index)
            {
                case 1:
                    column = 1;
                    break;
                case 2:
                    row = 1;
                    break;
                case 3:
                    column = 1;
                    row = 1;
                    break;
            }

            View view;
            if (index % 2 == 0)
            {
                view = new AbsenceStatusItemLeft
                {
                    Text = text,
                    CircleColor = color,
                    Title = title
                };
            }
            else
            {
                view = new AbsenceStatusItemRight
                {
                    Text = text,
                    CircleColor = color,
                    Title = title
                };
            }

            view.Margin = new Thickness(0, 4);

            // This Grid overload takes the column before the row.
            GridStatisticsOverview.Children.Add(view, column, row);
        }
    }
}
