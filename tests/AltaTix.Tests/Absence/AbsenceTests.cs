/*
 * Drives the absence screens through a headless phone, as a teacher and as a student, and checks
 * registration colours and notes, the sick-call time window and what is or is not sent. Each test
 * starts its own app with TestApp.Start. Tests that fix the clock with the SetTime command set
 * Time.NowGetter back to DateTime.Now in a finally block, so later tests see the real time. Random
 * parts in typed texts stop a value saved by one run from satisfying another run's assertion.
 */
using System;
using System.Linq;
using Android.Headless;
using AltaTix.Core.Forms.Pages.Absence;
using AltaTix.Core.Forms.Pages.CallInSick;
using AltaTix.Core.Forms.Pages.MyAbsence;
using AltaTix.Core.Helpers;
using AltaTix.Core.ViewModels.Absence;
using AltaTix.Core.ViewModels.CallInSick;
using Device;
using Plugin.Toasts;
using Xamarin.Forms;
using Xunit;

namespace AltaTix.Tests.Absence
{
    public class AbsenceTests
    {
        /// <summary>
        /// Reads the current page as the registration page and returns the single row for Sara;
        /// Single fails the test if the list has no such row or more than one.
        /// </summary>
        private static AbsenceRegistrationWrap Sara(Phone phone) =>
            ((AbsenceRegistrationPage) phone.Page).ViewModel.Registrations.Single(r => r.FirstName == "Sara");

        [Fact]
        public void ATeacherRegistersAStudentAbsentThenLateWithANote()
        {
            var phone = TestApp.Start("teacher");
            phone.Open("AbsenceDatesPage");
            phone.Tap("History");
            Assert.NotNull(Sara(phone).PictureSource);

            phone.Tap("Sara");
            phone.Answer("Illegal absence");
            // After an illegal absence is chosen, the row takes the colour checked here and is not
            // marked as too late.
            Assert.Equal(Color.FromHex("#F44336"), Sara(phone).AbsenceColorCode);
            Assert.False(Sara(phone).IsTooLateStatus);
            phone.Tap("Sara");
            phone.Answer("Late");
            phone.Answer("15 minutes");
            // The six-character Guid part makes the note unique, so the final check can only match
            // the text saved in this run.
            var note = "Came with the " + Guid.NewGuid().ToString("N").Substring(0, 6) + " bus";
            phone.Tap("Sara");
            phone.Answer("Note");
            phone.Type("InputDialogEntry", note);
            phone.Answer("Save");

            // Going back and opening the lesson again checks the state as it is reloaded, not the
            // values left on the open page.
            phone.Run("back");
            phone.Tap("History");
            // The 15 minutes answered above show in the row as "15 min", and the late colour
            // replaces the illegal one.
            Assert.Contains("row Sara | Jensen | 15 min", phone.Screen());
            Assert.Equal(Color.FromHex("#FFC107"), Sara(phone).AbsenceColorCode);
            Assert.Equal(note, Sara(phone).AbsenceNotes);
        }

        [Fact]
        public void AStudentCallsInSickAndMyAbsenceListsToday()
        {
            var phone = TestApp.Start("student");
            // 08:00 lies inside the window that CallingInSickIsOpenFromSixUntilNoon checks, so the
            // past-day area stays hidden and sending is allowed.
            phone.Run("invoke SetTime 08:00");
            try
            {
                phone.Open("CallInSickChoicePage");
                Assert.DoesNotContain("Area_Past", phone.Screen());
                phone.Tap("Area_Today");
                phone.Type("TxtAbsenceMessage", "Fever since last night");
                // Counting the toasts first lets Skip and Single pick out the one toast that this
                // send produced.
                var toasts = ToastNotificator.Shown.Count;
                phone.Tap("Send");
                Assert.Equal("Your absence has been reported.", ToastNotificator.Shown.Skip(toasts).Single().Description);

                phone.Open("MyAbsenceTabbedPage");
                // Only absences that start today are kept, so seeded entries on other days cannot
                // satisfy the checks; both of today's lessons must appear with the reason Illness.
                var today = ((MyAbsenceTabbedPage) TestApp.Detail).ViewModel.RegisteredAbsences.Where(a => a.StartTime.Date == DateTime.Today);
                Assert.Contains("Chemistry Illness", today.Select(a => a.Subject + " " + a.AbsenceReason));
                Assert.Contains("Physical education Illness", today.Select(a => a.Subject + " " + a.AbsenceReason));
            }
            finally { Time.NowGetter = () => DateTime.Now; }
        }

        [Fact]
        public void OutsideTheWindowThePageSaysSoAndSendsNothing()
        {
            var phone = TestApp.Start("student");
            var message = "Too late " + Guid.NewGuid().ToString("N");
            phone.Run("invoke SetTime 13:00");
            try
            {
                phone.Open("CallInSickPage");
                // The alert text is read before the dialog is answered and compared afterwards.
                var alert = HeadlessPlatform.Dialogs.Last().Message;
                phone.Answer("Continue");
                Assert.Equal("You cannot call in sick at this time.", alert);
                // The menu opens; back closes it, as on Android.
                phone.Run("back");
                ((CallInSickPage) TestApp.Detail).ViewModel.Message = message;
                // The message is set on the view model directly and Send is tapped anyway; the
                // teacher's view below shows that the message never arrived.
                phone.Tap("Send");
            }
            finally { Time.NowGetter = () => DateTime.Now; }

            var teacher = TestApp.Start("teacher");
            teacher.Open("AbsenceDatesPage");
            teacher.Tap("Chemistry");
            // AbsenceMessages may be null when nothing was sent, so null is replaced by an empty
            // string before the check.
            Assert.DoesNotContain(message, Sara(teacher).AbsenceMessages ?? "");
        }

        /// <summary>
        /// The rows show the window is open from 06:00 inclusive to 12:00 exclusive: 05:59 and
        /// 12:00 are closed, and 06:00 is open.
        /// </summary>
        [Theory]
        [InlineData("05:59", false)]
        [InlineData("06:00", true)]
        [InlineData("12:00", false)]
        public void CallingInSickIsOpenFromSixUntilNoon(string time, bool open)
        {
            var phone = TestApp.Start("student");
            phone.Run("invoke SetTime " + time);
            try
            {
                var vm = TestApp.Resolve<CallInSickViewModel>();
                // Initialize runs on the main loop and sets CanCallInSick for the fixed time.
                MainLoop.Current.Run(() => vm.Initialize());
                Assert.Equal(open, vm.CanCallInSick);
            }
            finally { Time.NowGetter = () => DateTime.Now; }
        }

        [Fact]
        public void WithNeitherTargetChosenNothingIsSent()
        {
            var phone = TestApp.Start("student");
            phone.Run("invoke SetTime 08:00");
            try
            {
                phone.Open("CallInSickPage");
                var vm = ((CallInSickPage) TestApp.Detail).ViewModel;
                // Both targets are cleared inside Do, so the bound properties change on the UI
                // side before Send is tapped.
                phone.Do(() => { vm.SchoolChecked = false; vm.ElevplanChecked = false; vm.Message = "Sick"; });
                var toasts = ToastNotificator.Shown.Count;
                phone.Tap("Send");
                var alert = HeadlessPlatform.Dialogs.Last().Message;
                phone.Answer("OK");

                Assert.Equal("Choose where to report your absence.", alert);
                // No new toast and an unchanged message show that sending stopped at the check and
                // kept the typed text.
                Assert.Equal(toasts, ToastNotificator.Shown.Count);
                Assert.Equal("Sick", vm.Message);
            }
            finally { Time.NowGetter = () => DateTime.Now; }
        }
    }
}
