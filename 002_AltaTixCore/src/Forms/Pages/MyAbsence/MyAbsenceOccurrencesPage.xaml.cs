/*
 * Lists a user's absence occurrences and, on a tap, opens an absence reason editor for the tapped
 * entry. The handler clears the selection and logs whether editing is allowed. Only when the entry
 * is editable and the AppAbsence license is held does it build a reason view model from that entry
 * and the same day's registered absences, then push the edit page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AltaTix.Core.ViewModels.AbsenceStudent;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Forms.Pages.AbsenceStatistic;
using AltaTix.Core.Models.Timetable;
using System.Linq;
using System;
using AltaTix.Core.Interfaces.Services;
using System.Collections.Generic;
using AltaTix.Core.Resources;

namespace AltaTix.Core.Forms.Pages.MyAbsence
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAbsenceOccurrencesPage : ContentPage
    {
        private readonly IResolver resolver;

        public MyAbsenceOccurrencesPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
        }

        public AbsenceUserStatisticViewModel ViewModel => BindingContext as AbsenceUserStatisticViewModel;

        private async void LstContent_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Reads SelectedItem rather than e.Item, and ignores a tap on anything that is not an
            // IAbsenceTimetable.
            var wrap = LstContent.SelectedItem as IAbsenceTimetable;
            if (wrap == null) return;

            // Clearing the selection lets the same row be tapped again and fire this handler once
            // more.
            LstContent.SelectedItem = null;


            var authService = resolver.Get<IAuthService>();
            var isPermission = authService.HasLicense(License.AppAbsence);
            AltaTix.LogAnalytic("MyAbsenceOccurrences Tapping item", new Dictionary<string, string>()
            {
                { "CanEditAbsence", wrap.CanEditAbsence.ToString() },
                { "Has AppAbsence license", isPermission.ToString() }
            });
            if (wrap.CanEditAbsence && isPermission)
            {
                var page = resolver.Get<AbsenceReasonEditPage>();
                var reasonModel = resolver.Get<AbsenceReasonViewModel>();

                // Compares only the date part, so absences at 08:00 and 14:00 on the same day both
                // reach the editor; each is rewrapped with its absence icon hidden.
                var sameDayAbsences = ViewModel.RegisteredAbsences
                                                     .Where(w => w.StartTime.Date == wrap.StartTime.Date).ToArray()
                                                     .Select(w => new AbsenceTimetableItemModel(w.GetTimetableItem(), w.AbsenceSettings, authService) { ShowAbsenceIcon = false }).ToArray();

                // The callback gives the editor a way to reload this page's absence statistics.
                reasonModel.Init(new AbsenceTimetableItemModel(wrap.GetTimetableItem(), wrap.AbsenceSettings, authService) { ShowAbsenceIcon = false }, sameDayAbsences, ViewModel.AbsenceSettings,
                                      () => ViewModel.LoadAbsenceUserStatistic());

                page.ViewModel = reasonModel;
                await Navigation.PushAsync(page);
            }
        }
    }
}
