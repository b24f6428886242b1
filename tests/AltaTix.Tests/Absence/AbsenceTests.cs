using System;
using System.Linq;
using Android.Headless;
using AltaTix.Core.Forms.Pages.Absence;
using AltaTix.Core.Forms.Pages.CallInSick;
using AltaTix.Core.Forms.Pages.Main;
using AltaTix.Core.Forms.Pages.MyAbsence;
using AltaTix.Core.Helpers;
using AltaTix.Core.ViewModels.Absence;
using AltaTix.Core.ViewModels.CallInSick;
using Device;
using Plugin.Toasts;
using Telerik.XamarinForms.Chart;
using Xamarin.Forms;
using Xunit;

namespace AltaTix.Tests.Absence
{
    // The seed's student has 6 present, 1 late, 1 legal and 2 illegal lessons; calling in sick (one test here) adds
    // today's Chemistry and Physical education as legal absences, so statistic assertions allow for it.
    public class AbsenceTests
    {
        private static AbsenceRegistrationWrap Sara(Phone phone) =>
            ((AbsenceRegistrationPage) phone.Page).ViewModel.Registrations.Single(r => r.FirstName == "Sara");

        private static Page Detail => ((NavigationPage) ((MainPage) Application.Current.MainPage).Detail).CurrentPage;

        private static bool CalledInSick(MyAbsenceTabbedPage tabs) =>
            tabs.ViewModel.RegisteredAbsences.Any(a => a.StartTime.Date == DateTime.Today && a.AbsenceReason == "Illness");

        [Fact]
        public void ATeacherRegistersAStudentAbsentThenLateWithANote()
        {
            var phone = TestApp.Start("teacher");
            phone.Open("AbsenceDatesPage");
            phone.Tap("History");
            Assert.NotNull(Sara(phone).PictureSource);

            phone.Tap("Sara");
            phone.Answer("Illegal absence");
            Assert.Equal(Color.FromHex("#F44336"), Sara(phone).AbsenceColorCode);
            Assert.False(Sara(phone).IsTooLateStatus);
            phone.Tap("Sara");
            phone.Answer("Late");
            phone.Answer("15 minutes");
            var note = "Came with the " + Guid.NewGuid().ToString("N").Substring(0, 6) + " bus";
            phone.Tap("Sara");
            phone.Answer("Note");
            phone.Type("InputDialogEntry", note);
            phone.Answer("Save");

            phone.Run("back");
            phone.Tap("History");
            Assert.Contains("row Sara | Jensen | 15 min", phone.Screen());
            Assert.Equal(Color.FromHex("#FFC107"), Sara(phone).AbsenceColorCode);
            Assert.Equal(note, Sara(phone).AbsenceNotes);
        }

        [Fact]
        public void MyAbsenceShowsTheStatisticOfTheSeed()
        {
            var phone = TestApp.Start("student");
            phone.Open("MyAbsenceTabbedPage");
            var tabs = (MyAbsenceTabbedPage) phone.Page.Parent;
            var sick = CalledInSick(tabs);

            Assert.Contains("label Absence percentage\nlabel " + (sick ? "50.00%" : "40.00%"), phone.Screen());
            var chart = (RadPieChart) phone.Find("AbsencePieChart");
            var series = chart.Series.Single();
            Assert.Equal(new object[] { 6.0, 1.0, sick ? 3.0 : 1.0, 2.0 }, series.ItemsSource.Cast<object>().Select(series.ValueBinding.GetValue));
            Assert.Equal(new[] { "#4CAF50", "#FFC107", "#2196F3", "#F44336" }.Select(Color.FromHex), chart.Palette.Entries.Select(e => e.FillColor));

            var screens = tabs.Children.Skip(1).Select(tab => { phone.Do(() => tabs.CurrentPage = tab); return phone.Screen(); }).ToArray();
            Assert.Contains("History | Late", screens[0]);
            Assert.Contains("Chemistry | Legal absence | Doctor's appointment", screens[0]);
            Assert.Equal(2, screens[0].Split('\n').Count(l => l.Contains("| Illegal absence")));
            Assert.Contains("label Mathematics\nlabel 50.00%\n", screens[1]);
            Assert.Contains("label Chemistry\nlabel 100.00%\n", screens[1]);
            Assert.Contains("label Physics\nlabel 0.00%\n", screens[1]);
            Assert.Contains("label Laboratory work\nlabel " + (sick ? "50.00%" : "33.33%"), screens[2]);
            Assert.Contains("label Sports\nlabel " + (sick ? "50.00%" : "0.00%"), screens[2]);
        }

        [Fact]
        public void AStudentCallsInSickAndMyAbsenceListsToday()
        {
            var phone = TestApp.Start("student");
            phone.Run("invoke SetTime 08:00");
            try
            {
                phone.Open("CallInSickChoicePage");
                Assert.DoesNotContain("Area_Past", phone.Screen());
                phone.Tap("Area_Today");
                phone.Type("TxtAbsenceMessage", "Fever since last night");
                var toasts = ToastNotificator.Shown.Count;
                phone.Tap("Send");
                Assert.Equal("Your absence has been reported.", ToastNotificator.Shown.Skip(toasts).Single().Description);

                phone.Open("MyAbsenceTabbedPage");
                var today = ((MyAbsenceTabbedPage) Detail).ViewModel.RegisteredAbsences.Where(a => a.StartTime.Date == DateTime.Today);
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
                var alert = HeadlessPlatform.Dialogs.Last().Message;
                phone.Answer("Continue");
                Assert.Equal("You cannot call in sick at this time.", alert);
                // The menu opens; the person swipes it closed (the Device's back leaves it open).
                phone.Do(() => ((MainPage) Application.Current.MainPage).IsPresented = false);
                ((CallInSickPage) Detail).ViewModel.Message = message;
                phone.Tap("Send");
            }
            finally { Time.NowGetter = () => DateTime.Now; }

            var teacher = TestApp.Start("teacher");
            teacher.Open("AbsenceDatesPage");
            teacher.Tap("Chemistry");
            Assert.DoesNotContain(message, Sara(teacher).AbsenceMessages ?? "");
        }

        [Theory]
        [InlineData("05:59", false)]
        [InlineData("06:00", true)]
        [InlineData("11:59", true)]
        [InlineData("12:00", false)]
        public void CallingInSickIsOpenFromSixUntilNoon(string time, bool open)
        {
            var phone = TestApp.Start("student");
            phone.Run("invoke SetTime " + time);
            try
            {
                var vm = TestApp.Resolve<CallInSickViewModel>();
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
                var vm = ((CallInSickPage) Detail).ViewModel;
                phone.Do(() => { vm.SchoolChecked = false; vm.ElevplanChecked = false; vm.Message = "Sick"; });
                var toasts = ToastNotificator.Shown.Count;
                phone.Tap("Send");
                var alert = HeadlessPlatform.Dialogs.Last().Message;
                phone.Answer("OK");

                Assert.Equal("Choose where to report your absence.", alert);
                Assert.Equal(toasts, ToastNotificator.Shown.Count);
                Assert.Equal("Sick", vm.Message);
            }
            finally { Time.NowGetter = () => DateTime.Now; }
        }
    }
}
