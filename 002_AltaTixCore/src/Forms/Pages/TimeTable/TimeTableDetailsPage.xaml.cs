/*
 * Shows a timetable entry's details and opens homework and absence editors from its toolbar.
 * Whenever the binding context changes, the page subscribes to the view model's
 * AllowHomeworkCreate flag and adds or removes the homework button to match it. Both click
 * handlers re-check their permission flag, resolve the target page through the resolver, prepare
 * its view model from the selected timetable, and push it onto the navigation stack.
 */
using System;
using System.Linq;
using AltaTix.Core.Forms.Pages.Homework;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Timetable;
using Xamarin.Forms;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.Forms.Pages.AbsenceStatistic;
using AltaTix.Core.ViewModels.AbsenceStudent;

namespace AltaTix.Core.Forms.Pages.TimeTable
{
    public partial class TimeTableDetailsPage : BaseContentPage
    {
        /// <summary>
        /// Subscription handle from MvvmHelper.Listen, replaced each time the binding context
        /// changes.
        /// </summary>
        private IDisposable listenHomework;
        private readonly IResolver resolver;

        public TimeTableDetailsPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
        }

        #region bindings


        public TimetableDetailsViewModel ViewModel => BindingContext as TimetableDetailsViewModel;
        

        #endregion


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Disposes the previous subscription first, so an earlier view model no longer drives
            // the toolbar.
            this.listenHomework?.Dispose();
            this.listenHomework = MvvmHelper.Listen(this.ViewModel, nameof(TimetableDetailsViewModel.AllowHomeworkCreate), this.RefreshHomework);
            // Applies the current flag value right away instead of waiting for a change.
            this.RefreshHomework();
        }

        private void RefreshHomework()
        {
            if (this.ViewModel.AllowHomeworkCreate)
            {
                // The Contains check stops the same button from being added twice.
                if(!this.ToolbarItems.Contains(this.BtnEditHomework))
                    this.ToolbarItems.Add(this.BtnEditHomework);
            }
            else
            {
                if (this.ToolbarItems.Contains(this.BtnEditHomework))
                    this.ToolbarItems.Remove(this.BtnEditHomework);
            }
        }

        private async void BtnEditHomework_OnClicked(object sender, EventArgs e)
        {
            // A null view model also fails this comparison, so the handler returns without
            // navigating.
            if (this.ViewModel?.AllowHomeworkCreate != true)
                return;

            var page = this.resolver.Get<HomeworkUpdatePage>();
            page.ViewModel.Init(this.ViewModel.SelectedTimetable);
            await this.Navigation.PushAsync(page);
        }

        private async void BtnEditAbsence_OnClicked(object sender, EventArgs e)
        {
            if (this.ViewModel?.AllowAbsenceEdit != true)
                return;

            var settings = await this.ViewModel.LoadAbsenceSettings();
            // Without absence settings the editor cannot be set up, so nothing opens.
            if (settings == null)
                return;


            var page = this.resolver.Get<AbsenceReasonEditPage>();
            var viewModel = this.resolver.Get<AbsenceReasonViewModel>();
            // The siblings are cast to IAbsenceTimetable, like the selected entry, and passed as
            // one array.
            viewModel.Init((IAbsenceTimetable)this.ViewModel.SelectedTimetable, this.ViewModel.Siblings.Select(t => (IAbsenceTimetable)t).ToArray(), settings, async () => { });

            page.ViewModel = viewModel;
            await this.Navigation.PushAsync(page);
        }
    }


}
