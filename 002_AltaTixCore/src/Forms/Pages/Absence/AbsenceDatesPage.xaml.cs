/*
 * Binds the page to a resolved AbsenceDatesViewModel. When a lesson is picked on the calendar, it
 * resolves an AbsenceRegistrationPage, gives it that lesson and pushes it.
 */
using System;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Absence;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Absence
{
    /// <summary>
    /// The teacher's absence registration: a calendar of the teacher's lessons; a lesson opens its students.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsenceDatesPage : BaseContentPage
    {
        private readonly IResolver resolver;

        public AbsenceDatesPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
            BindingContext = resolver.Get<AbsenceDatesViewModel>();
        }

        private async void CalendarView_OnItemSelected(object sender, IBaseTimetable item)
        {
            var page = resolver.Get<AbsenceRegistrationPage>();
            // The cast requires every selectable calendar item to be an IHomeworkTimetable. Lesson
            // is set before the push so that the page's OnAppearing initialisation already has it.
            page.ViewModel.Lesson = (IHomeworkTimetable)item;
            await Navigation.PushAsync(page);
        }
    }
}
