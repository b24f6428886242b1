/*
 * Shows the current user's absence data as tabs. Each time the page appears it sets a translated
 * title, awaits the view model's initialization, and then either replaces the main page with an
 * empty-state page when there are no absence settings, or adds graph and occurrence tabs plus
 * optional course and activity tabs. Switching tabs updates the title and logs an analytics event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AltaTix.Core.Forms.Controls;
using AltaTix.Core.Forms.Pages.Main;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.AbsenceStudent;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.MyAbsence
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAbsenceTabbedPage
        : TabbedPage
    {
        /// <summary>
        /// Kept so that tab pages can be resolved later, in OnAppearing.
        /// </summary>
        private readonly IResolver resolver;

        public MyAbsenceTabbedPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
            // ViewModel reads this back with a cast, so it returns null if BindingContext is later
            // set to another type.
            BindingContext = resolver.Get<AbsenceUserStatisticViewModel>();
        }

        public AbsenceUserStatisticViewModel ViewModel { get => BindingContext as AbsenceUserStatisticViewModel; }

        /// <summary>
        /// Runs on every appearance, so each tab is added only after a check that one of its type
        /// is not already present.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            Title = ViewModel.Translate("AbsenceUserStatisticViewModelTitle");
            await ViewModel.Initialize();
            if (ViewModel.AbsenceSettings == null)
            {
                // The cast throws if the application's main page is not a MainPage.
                var mainPage = (MainPage)Application.Current.MainPage;
                var grid = new Grid();
                grid.Children.Add(new EmptyView { Message = ViewModel.EmptyStateTextSource });

                var page = new ContentPage { Content = grid };
                page.Title = Title;
                mainPage.SetPage(page);
                return;
            }

            if (Children.All(x => !(x is MyAbsenceGraphsPage)))
            {
                Children.Add(resolver.Get<MyAbsenceGraphsPage>());
            }

            if (Children.All(x => !(x is MyAbsenceOccurrencesPage)))
            {
                Children.Add(resolver.Get<MyAbsenceOccurrencesPage>());
            }

            // The course and activity tabs are only ever added, so turning a setting off later
            // does not remove a tab.
            if (ViewModel.AbsenceSettings.ShowCourse)
            {
                if (!Children.Any(x => x is MyAbsenceCoursesPage))
                {
                    Children.Add(resolver.Get<MyAbsenceCoursesPage>());
                }
            }

            if (ViewModel.AbsenceSettings.ShowActivity)
            {
                if (!Children.Any(x => x is MyAbsenceActivitiesPage))
                {
                    Children.Add(resolver.Get<MyAbsenceActivitiesPage>());
                }
            }
            // Takes the selected tab's title, or an empty string when no tab is selected.
            Title = CurrentPage?.Title ?? String.Empty;
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            // Unlike OnAppearing, this does not check CurrentPage for null.
            Title = CurrentPage.Title;
            AltaTix.LogAnalytic("MyAbsence Page changed", new Dictionary<string, string>
            {
                { "Current page", CurrentPage.GetType().Name }
            });
        }
    }
}
