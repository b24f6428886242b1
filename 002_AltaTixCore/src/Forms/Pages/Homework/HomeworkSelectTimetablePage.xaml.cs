/*
 * Lets the user pick a timetable entry in a calendar, then replaces itself on the navigation stack
 * with an update page initialised with that entry.
 */
using System;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Homework;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Homework
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkSelectTimetablePage : BaseContentPage
    {
        private readonly IResolver resolver;

        public HomeworkSelectTimetablePage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
            // The view model comes from the same resolver kept for creating the next page, so
            // ViewModel is null only if the resolver returns another type.
            BindingContext = resolver.Get<HomeworkSelectTimetableViewModel>();
        }

        public HomeworkSelectTimetableViewModel ViewModel => BindingContext as HomeworkSelectTimetableViewModel;

        private async void CalendarView_OnItemSelected(object sender, IBaseTimetable e)
        {
            // The selected item must implement IHomeworkTimetable, or this cast throws
            // InvalidCastException.
            var timetable = (IHomeworkTimetable) e;
            var page = resolver.Get<HomeworkUpdatePage>();
            // The timetable is handed over before the push, so the update page already has its
            // data when it appears.
            page.ViewModel.Init(timetable);
            await Navigation.PushAsync(page);
            // Removing this page after the push means going back from the update page skips the
            // selection step.
            Navigation.RemovePage(this);
        }
    }
}
