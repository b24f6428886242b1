/*
 * Runs the teacher's SMS features end to end: the send wizard (activities, students, message,
 * extra options, then the log) and the alert flow (department, message, slide, confirmation
 * dialog). All tests in this class share one server, so sent messages and alerts pile up; message
 * texts therefore carry a random suffix, and alert counts are compared with a count taken
 * beforehand. Steps go through names on screen and the pages' view models, while dialogs and
 * toasts are read from HeadlessPlatform.Dialogs and ToastNotificator.Shown.
 */
using System;
using System.Linq;
using Android.Headless;
using AltaTix.Core.Forms.Pages.SmsAlert;
using AltaTix.Core.Forms.Pages.SmsSend;
using AltaTix.Core.Helpers;
using AltaTix.Core.ViewModels.Sms;
using Device;
using Plugin.Toasts;
using Xamarin.Forms;
using Xunit;

namespace AltaTix.Tests.Sms
{
    public class SmsTests
    {
        private const string Lockdown = "Lockdown: stay in your room and lock the door.";

        [Fact]
        public void ATeacherSendsAnSmsAndTheLogShowsItsRecipients()
        {
            var phone = Teacher("SmsTabbedPage");
            // The random suffix keeps this message's log entry apart from the others already on
            // the shared server.
            var text = "Bring your books " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Ticks the first two activities, which together bring five students.
            var vm = ToStudents(phone, 0, 1);
            Assert.Contains("0 of 5 students selected", phone.Screen());
            phone.Toggle("Select all");
            Assert.Contains("5 of 5 students selected", phone.Screen());
            ToExtra(phone, text);
            // The copy number is set on the view model directly, and it gets its own row in the
            // log details.
            phone.Do(() => vm.CopyToNumber = "+4520000099");
            phone.Tap("Send");

            Assert.Equal("The SMS has been sent.", ToastNotificator.Shown.Last().Description);
            // Five students plus the copy make six recipients. Three students and the copy are
            // delivered (4), none are pending, and the two students who cannot be reached fail
            // (2).
            Assert.Contains($"{text} | 4 | delivered | 0 | pending | 2 | failed", ShowLog(phone, text));
            phone.Tap(text);
            var details = phone.Screen();
            Assert.Contains("row Clara Dahl | Does not receive SMS | +4520000013", details);
            Assert.Contains("row David Eng | No mobile number", details);
            Assert.Contains("row +4520000099 | Delivered | +4520000099", details);
        }

        [Fact]
        public void AnEmptyMessageIsRefused()
        {
            var phone = Teacher("SmsTabbedPage");
            ToStudents(phone, 0);
            phone.Toggle("Anna Berg");
            phone.Tap("Continue");
            // The first Continue reached the message page, and the toast count taken here lets the
            // second tap be checked for exactly one new toast.
            var shown = ToastNotificator.Shown.Count;
            phone.Tap("Continue");

            var toast = ToastNotificator.Shown.Skip(shown).Single();
            Assert.Equal(ToastNotificationType.Warning, toast.Type);
            Assert.Equal("Write a message before you continue.", toast.Description);
            // The refusal keeps the wizard on the message page.
            Assert.IsType<SmsSendWriteMessagePage>(phone.Page);
        }

        [Fact]
        public void AnAlertSentAfterTheSlideAndConfirmIsActive()
        {
            var phone = Teacher("SmsAlertDepartmentPage");
            // Earlier tests may already have sent lockdown alerts, so the check below expects one
            // more than this count.
            var before = ((SmsAlertDepartmentPage)phone.Page).ViewModel.Alerts.Count(a => a.Message == Lockdown);
            phone.Tap("Main building");
            phone.Tap("Lockdown");
            // Typing 1000 into the slider moves it to its end, which opens the confirmation dialog
            // that is then answered with Send.
            phone.Type("Slide to send the alert", "1000");
            phone.Answer("Send");

            Assert.Equal("The alert has been sent.", Alert(phone));
            phone.Answer("Continue");
            phone.Run("back");
            phone.Tap("Active alerts");
            // Active alerts show as rows ending in the sender and the message text.
            Assert.Equal(before + 1, phone.Screen().Split('\n').Count(r => r.EndsWith("| teacher | " + Lockdown)));
        }

        [Fact]
        public void AnAlertForALocationTheTeacherLacksFails()
        {
            var phone = Teacher("SmsAlertDepartmentPage");
            phone.Tap("Main building");
            phone.Tap("Fire");
            // The library (location 3) is no department of the teacher's, so no list offers it.
            var vm = ((SmsAlertConfirmPage)phone.Page).ViewModel;
            phone.Do(() => vm.SelectedMessage = new SmsAlertMessage { Id = 4, LocationId = 3, Title = "Library closed", Message = "The library is closed today." });
            phone.Type("Slide to send the alert", "1000");
            phone.Answer("Send");

            // The server is expected to refuse a location outside the teacher's departments, and
            // the app reports this in a dialog.
            Assert.Equal("The alert could not be sent.", Alert(phone));
            phone.Answer("Back");
        }

        [Fact]
        public void OnlyASlideToTheEndThenSendSendsAnAlert()
        {
            var phone = Teacher("SmsAlertDepartmentPage");
            var vm = ((SmsAlertDepartmentPage)phone.Page).ViewModel;
            var before = vm.Alerts.Length;
            phone.Tap("Main building");
            phone.Tap("Lockdown");
            var open = HeadlessPlatform.Dialogs.Count;
            // A slide to 100 stops short of the end, so it must open no dialog.
            phone.Type("Slide to send the alert", "100");
            Assert.Equal(open, HeadlessPlatform.Dialogs.Count);
            phone.Type("Slide to send the alert", "1000");
            Assert.Equal("Do you want to send this alert now?", Alert(phone));
            // Cancel closes the confirmation without sending.
            phone.Answer("Cancel");
            Assert.Equal(open, HeadlessPlatform.Dialogs.Count);
            phone.Run("back");

            // The department page's view model is read after going back, and its alert count must
            // not have changed.
            Assert.Equal(before, vm.Alerts.Length);
        }

        [Theory]
        [InlineData("Anna Berg", "ThemeText", false)]
        [InlineData("Clara Dahl", "#FFA726", true)]
        [InlineData("David Eng", "#EF5350", false)]
        public void StudentsShowHowTheyCanBeReached(string name, string colour, bool neverReceivesSms)
        {
            var phone = Teacher("SmsTabbedPage");
            ToStudents(phone, 0, 1);
            phone.Toggle(name);

            var label = HeadlessPlatform.Descendants(phone.Page).OfType<Label>().First(l => l.Text == name);
            // A colour starting with # is a hex value and anything else is a key into the app's
            // resources, so Anna Berg keeps the theme's text colour.
            Assert.Equal(colour.StartsWith("#") ? Color.FromHex(colour) : (Color)Application.Current.Resources[colour], label.TextColor);
            phone.Tap("Continue");
            // Only Clara Dahl, who does not receive SMS, brings the warning on the next page;
            // David Eng has no number and is shown red, but he brings no warning.
            Assert.Equal(neverReceivesSms, phone.Screen().Contains("Some of the students never receive SMS."));
        }

        [Fact]
        public void TheStepsGoOnOnlyWithAChoiceAndKeepItOnTheWayBack()
        {
            var phone = Teacher("SmsTabbedPage");
            // With no activity ticked, Continue keeps the wizard on the activities page.
            phone.Tap("Continue");
            Assert.IsType<SmsSendActivitiesPage>(phone.Page);
            ToStudents(phone, 1);
            phone.Tap("Continue");
            Assert.IsType<SmsSendStudentsPage>(phone.Page);
            phone.Toggle("Emma Frost");
            // Going back from the students page must keep both the ticked activity and the ticked
            // student.
            phone.Run("back");

            Assert.Contains("switch 3.B Danish: on", phone.Screen());
            phone.Tap("Continue");
            // Activity 1 holds three students, and one of them was ticked before going back.
            Assert.Contains("1 of 3 students selected", phone.Screen());
        }

        [Fact]
        public void ATemplateFillsTheMessageAndDeleteClearsIt()
        {
            var phone = Teacher("SmsTabbedPage");
            ToStudents(phone, 2);
            phone.Toggle("Emma Frost");
            phone.Tap("Continue");
            phone.Tap("Choose a template");
            // The template picker is an action dialog, answered with the template's name.
            phone.Answer("Field trip");

            Assert.Equal("Field trip tomorrow: meet at the main entrance at 8:00.", ((Editor)phone.Find("TxtMessage")).Text);
            // Once a template is chosen, its name takes the picker button's place, and tapping it
            // offers Delete.
            phone.Tap("Field trip");
            phone.Answer("Delete");
            Assert.Equal("", ((Editor)phone.Find("TxtMessage")).Text);
            Assert.Contains("button Choose a template", phone.Screen());
        }

        [Fact]
        public void AnInvalidCopyNumberIsRefusedAndKeepsTheOptions()
        {
            var phone = Teacher("SmsTabbedPage");
            var text = "Bad copy " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var vm = ToStudents(phone, 0);
            phone.Toggle("Ben Carter");
            ToExtra(phone, text);
            // The test expects the send to fail on this copy number.
            phone.Do(() => vm.CopyToNumber = "12ab");
            phone.Tap("Send");

            Assert.Equal("The SMS could not be sent.", ToastNotificator.Shown.Last().Description);
            Assert.IsType<SmsSendExtraPage>(phone.Page);
            // The failure leaves the entered number in place.
            Assert.Equal("12ab", vm.CopyToNumber);
            // Three backs lead from the extra options to the activities page. ShowLog then opens
            // the log, waits for an older message and returns the screen, which must not contain
            // this one.
            for (var i = 0; i < 3; i++) phone.Run("back");
            Assert.DoesNotContain(text, ShowLog(phone, "Remember your calculators tomorrow."));
        }

        /// <summary>Signs the teacher in and opens a page behind the licence check.</summary>
        private static Phone Teacher(string page)
        {
            var phone = TestApp.Start("teacher");
            phone.Open(page);
            return phone;
        }

        /// <summary>Ticks the activities' switches on screen, found by their names, and goes on to the students.</summary>
        private static SmsSendViewModel ToStudents(Phone phone, params int[] activities)
        {
            // The activity names on screen come from the view model, so tests pick activities by
            // index.
            var vm = ((SmsSendActivitiesPage)phone.Page).ViewModel;
            foreach (var i in activities) phone.Toggle(vm.Activities[i].DisplayName);
            phone.Tap("Continue");
            // The view model is returned because later steps set values on it directly.
            return vm;
        }

        private static void ToExtra(Phone phone, string text)
        {
            // Moves from the students page to the message page, types the text and goes on to the
            // extra options.
            phone.Tap("Continue");
            phone.Type("TxtMessage", text);
            phone.Tap("Continue");
        }

        // Closes the side menu a send opens and picks the log tab (the Device can do neither).
        private static string ShowLog(Phone phone, string text)
        {
            phone.Do(() =>
            {
                // On the app's loop, the flyout is closed and the second tab of the SMS page, the
                // log, is selected.
                var main = (FlyoutPage)Application.Current.MainPage;
                main.IsPresented = false;
                var tabs = (TabbedPage)((NavigationPage)main.Detail).RootPage;
                tabs.CurrentPage = tabs.Children[1];
            });
            // Waits for the given text to appear before returning the screen; the wait's result is
            // not checked.
            phone.WaitFor(() => phone.Screen().Contains(text));
            return phone.Screen();
        }

        private static string Alert(Phone phone)
        {
            // Returns the message of the newest dialog once one is open.
            phone.WaitFor(() => HeadlessPlatform.Dialogs.Count > 0);
            return HeadlessPlatform.Dialogs.Last().Message;
        }
    }
}
