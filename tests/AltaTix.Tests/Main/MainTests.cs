/*
 * Covers sign-in, the side menu and its saved order, log out, settings pages, push notifications,
 * the demo account, and analytics and crash reports. SignIn types the username and then the
 * password, answers the analytics prompt if it has not been answered yet, and returns the phone;
 * Menu opens the side menu and reads its row labels. Tests that restart the app pass a folder from
 * NewStorage to TestApp.Start, so the saved login and menu order survive the restart without
 * reaching other tests. Push posts a notification with a fixed title and message through the
 * phone's push command and taps it.
 */
using System;
using System.IO;
using System.Linq;
using Android.Headless;
using AltaTix.Core.Forms.Pages.ChangePassword;
using AltaTix.Core.Forms.Pages.Grades;
using AltaTix.Core.Forms.Pages.Homework;
using AltaTix.Core.Forms.Pages.Login;
using AltaTix.Core.Forms.Pages.Main;
using AltaTix.Core.Forms.Pages.News;
using AltaTix.Core.Forms.Pages.TimeTable;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Services;
using Device;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using UMS.Data.Api.Interfaces;
using UMS.Data.Api.Services;
using Xamarin.Forms;
using Xunit;

namespace AltaTix.Tests.Main
{
    public class MainTests
    {
        /// <summary>
        /// The seeded student's side menu, from top to bottom.
        /// </summary>
        private static readonly string[] StudentMenu = { "News", "Timetable", "Homework", "Grades", "User info", "Settings", "Log out" };

        [Fact]
        public void AStudentSeesTheMainPageWithTheUnlicensedEntriesAndTheDefaultPage()
        {
            var phone = SignIn("student");

            Assert.IsType<NewsPage>(TestApp.Detail);
            Assert.Equal(StudentMenu, Menu(phone));
            Assert.Contains("label student", phone.Screen());
        }

        [Fact]
        public void ATeacherSeesNoGrades()
        {
            var menu = Menu(SignIn("teacher"));

            Assert.Contains("News", menu);
            Assert.DoesNotContain("Grades", menu);
        }

        [Fact]
        public void ChoosingAnEntryShowsItsPage()
        {
            var phone = SignIn("student");
            phone.Run("menu");
            phone.Tap("Timetable");

            Assert.IsType<TimeTablePage>(TestApp.Detail);
            // Choosing an entry also closes the side menu.
            Assert.False(((MainPage) Application.Current.MainPage).IsPresented);
        }

        [Fact]
        public void ARestartWithTheSavedLoginOpensTheMainPageDirectly()
        {
            var storage = NewStorage();
            SignIn("student", storage);

            // Restarting with the same storage skips the login page.
            var phone = TestApp.Start(storage: storage);

            Assert.IsType<MainPage>(Application.Current.MainPage);
            Assert.Equal(StudentMenu, Menu(phone));
        }

        [Fact]
        public void LogOutReturnsToTheLoginPageAndForgetsTheLogin()
        {
            var storage = NewStorage();
            var phone = SignIn("student", storage);
            phone.Run("menu");
            phone.Tap("Log out");

            Assert.True(phone.WaitFor(() => phone.Page is LoginPage));
            // After log out no user is current, and a restart with the same storage shows the
            // login page.
            Assert.Null(TestApp.Resolve<IAuthService>().CurrentUser);
            Assert.IsType<LoginPage>(TestApp.Start(storage: storage).Page);
        }

        [Fact]
        public void MovingHomeworkUpInSettingsChangesTheSidebarAlsoAfterARestart()
        {
            var storage = NewStorage();
            var phone = SignIn("student", storage);
            phone.Run("menu");
            phone.Tap("Settings");
            phone.Tap("SettingsMenuOrder");
            phone.Tap("MoveUpHomework");

            // Homework moves one place up, above Timetable; the same order after a restart shows
            // it was saved to storage.
            var moved = new[] { "News", "Homework", "Timetable", "Grades", "User info", "Settings", "Log out" };
            Assert.Equal(moved, Menu(phone));
            Assert.Equal(moved, Menu(TestApp.Start(storage: storage)));
        }

        [Fact]
        public void TheChangelogShowsTheVersionsUpToTheInstalledOne()
        {
            var phone = SignIn("student");
            phone.Run("menu");
            phone.Tap("Settings");
            phone.Tap("SettingsChangelog");

            Assert.True(phone.WaitFor(() => phone.Screen().Contains("label Version 1.0.0")));
            var screen = phone.Screen();
            Assert.Contains("label UMS App Changelog", screen);
            Assert.Contains("label First release", screen);
            // Only versions up to the installed one are listed.
            Assert.DoesNotContain("Version 1.1.0", screen);
        }

        [Theory]
        [InlineData(false, "http://school.example/privacy-policy")]
        [InlineData(true, "https://www.vendor.example/about/privacy-policy/")]
        public void ThePrivacyPolicyShowsTheSchoolsAddressOrTheFallback(bool noSchoolAddress, string expected)
        {
            var phone = SignIn("student");
            // Clearing PrivacyPolicyUrl makes the page fall back to the vendor address.
            if (noSchoolAddress)
                TestApp.Resolve<IAuthService>().CurrentUser.AppSettings.PrivacyPolicyUrl = null;
            phone.Run("menu");
            phone.Tap("Settings");
            phone.Tap("SettingsPrivacyPolicy");

            var browser = (WebView) phone.Find("Browser");
            Assert.True(phone.WaitFor(() => browser.Source != null));
            Assert.Equal(expected, ((UrlWebViewSource) browser.Source).Url);
        }

        [Fact]
        public void ATappedNewsPushOpensThatNewsItem()
        {
            var phone = SignIn("student");
            // The messaging library made a channel of its own before the app's first notification.
            AndroidSystem.NotificationManager.DeleteNotificationChannel("ADMIN_CHANNEL_ID");
            AndroidSystem.NotificationManager.CreateNotificationChannel(new Android.App.NotificationChannel("fcm_fallback_notification_channel", "Miscellaneous", Android.App.NotificationImportance.Default));

            // The extra part adds NewsId 2 to the JSON, and the detail page for that item opens.
            Push(phone, "PUSH_NEWS", ",\"NewsId\":\"2\"");

            Assert.True(phone.WaitFor(() => phone.Page is NewsDetailsPage));
            Assert.Contains("label New canteen menu", phone.Screen());
            phone.Run("back");
            Assert.IsType<NewsPage>(TestApp.Detail);

            // Back closes the app; the tapped push starts it again and opens its item.
            phone.Run("back");
            Push(phone, "PUSH_NEWS", ",\"NewsId\":\"3\"");
            Assert.True(phone.WaitFor(() => phone.Page is NewsDetailsPage));
            Assert.Contains("label Exam timetable published", phone.Screen());
        }

        [Fact]
        public void AnOlderTappedPushOpensItsOwnNewsItem()
        {
            var phone = SignIn("student");

            phone.Run("push {\"Type\":\"PUSH_NEWS\",\"Title\":\"Canteen\",\"Message\":\"New menu\",\"NewsId\":\"2\"}");
            phone.Run("push {\"Type\":\"PUSH_NEWS\",\"Title\":\"Exams\",\"Message\":\"Exam plan\",\"NewsId\":\"3\"}");
            // Two notifications are posted; tapping the one titled Canteen opens item 2 even
            // though item 3 came later.
            phone.Run("tapnotification Canteen");

            Assert.True(phone.WaitFor(() => phone.Page is NewsDetailsPage));
            Assert.Contains("label New canteen menu", phone.Screen());
        }

        [Theory]
        [InlineData("PUSH_TIME_TABLE_CHANGED", typeof(TimeTablePage))]
        [InlineData("PUSH_GRADES", typeof(GradesTabbedPage))]
        [InlineData("PUSH_INTROM", typeof(NewsPage))]
        public void APushOpensItsPage(string type, Type page)
        {
            var phone = SignIn("student");
            var dialogs = HeadlessPlatform.Dialogs.Count;

            Push(phone, type);

            // Each type opens its page without a dialog, so the dialog count stays the same.
            Assert.True(phone.WaitFor(() => TestApp.Detail.GetType() == page));
            Assert.Equal(dialogs, HeadlessPlatform.Dialogs.Count);
        }

        /// <summary>
        /// Pushes that open no page show a dialog instead: an alert shows its own message, the
        /// "Read it" from Push; an unknown type shows UnknownPushMessage; and grades for a teacher
        /// show Forbidden. Each test then ends on NewsPage.
        /// </summary>
        [Theory]
        [InlineData("student", "PUSH_ALERT", "Alert", null)]
        [InlineData("student", "PUSH_WEEKLY_DIGEST", "Info", "UnknownPushMessage")]
        [InlineData("teacher", "PUSH_GRADES", "Error", "Forbidden")]
        public void APushThatOpensNoPageShowsItsMessage(string user, string type, string title, string messageKey)
        {
            var phone = SignIn(user);

            Push(phone, type);

            var dialog = HeadlessPlatform.Dialogs.Last();
            Assert.Equal(Translator.Instance.GetText(title), dialog.Title);
            Assert.Equal(messageKey == null ? "Read it" : Translator.Instance.GetText(messageKey), dialog.Message);
            // Answering with the first button closes the dialog.
            dialog.Answer(dialog.Buttons.First());
            Assert.IsType<NewsPage>(TestApp.Detail);
        }

        [Fact]
        public void LoginJumpToMenuSignsInWithATokenAndShowsTheEntry()
        {
            SignIn("student");
            var token = TestApp.Resolve<IAuthService>().CurrentUser.Token;
            var phone = TestApp.Start();

            // The argument is a JSON pair with the token as Item1 and the menu entry as Item2; a
            // fresh app signs in with the token alone.
            phone.Run("invoke LoginJumpToMenu {\"Item1\":\"" + token + "\",\"Item2\":\"Homework\"}");

            Assert.True(phone.WaitFor(() => Application.Current.MainPage is MainPage m && m.Detail is NavigationPage && TestApp.Detail is HomeworkPage));
            Assert.Equal("student", TestApp.Resolve<IAuthService>().Username);
        }

        [Fact]
        public void TheDemoIdSignsInToTheDemoSchoolAndLogOutRestoresItsSeed()
        {
            var phone = SignIn("DEMO_ID", password: "DEMO_PIN");
            Assert.IsType<MainPage>(Application.Current.MainPage);
            // The demo login uses the fake web service instead of the server.
            Assert.IsType<FakeWebService>(TestApp.Resolve<IWebService>());

            phone.Open(nameof(ChangePasswordPage));
            phone.Type("OldPassword", "DEMO_PIN");
            phone.Type("NewPassword", "changed1");
            // After the last field is typed, the loop answers every dialog the change left open,
            // newest first, until none remain.
            phone.Type("RepeatPassword", "changed1");
            while (HeadlessPlatform.Dialogs.Count > 0) phone.Answer(HeadlessPlatform.Dialogs.Last().Buttons.First());
            phone.Run("menu");
            phone.Tap("Log out");
            // Signing in again with DEMO_PIN after it was changed shows that logging out restored
            // the demo seed.
            SignIn("DEMO_ID", phone: phone, password: "DEMO_PIN");

            Assert.IsType<MainPage>(Application.Current.MainPage);
        }

        [Fact]
        public void AfterADemoLogOutASchoolAccountSignsIn()
        {
            var phone = SignIn("DEMO_ID", password: "DEMO_PIN");
            phone.Run("menu");
            phone.Tap("Log out");
            SignIn("student", phone: phone);

            Assert.IsType<MainPage>(Application.Current.MainPage);
            Assert.Equal("student", TestApp.Resolve<IAuthService>().Username);
        }

        [Fact]
        public void OpeningSettingsRecordsSettingsViewedWithCustomerAndUserStatus()
        {
            var phone = SignIn("student");
            phone.Run("menu");
            phone.Tap("Settings");
            // Toggle flips the switch, so analytics is switched on only when it is off.
            if (!((SwitchCell) phone.Find("SettingsAnalytics")).On)
                phone.Toggle("SettingsAnalytics");
            // Counting the events first lets Skip look only at the events from the next visit.
            var seen = Analytics.Events.Count;

            // Leaving for News and coming back opens Settings again, now with analytics on.
            phone.Run("menu");
            phone.Tap("News");
            phone.Run("menu");
            phone.Tap("Settings");

            var viewed = Analytics.Events.Skip(seen).Single(e => e.Name == "Settings viewed").Properties;
            Assert.Equal("Sample Trade School", viewed["Customer"]);
            Assert.Equal("Student", viewed["User status"]);
            Assert.Contains("[analytics] Settings viewed {Customer=Sample Trade School,User status=Student}", phone.Screen());
        }

        [Fact]
        public void AFileManagerErrorReachesCrashesWithTheCustomerAndTheUser()
        {
            var phone = SignIn("student");
            var seen = Crashes.Errors.Count;

            // Reading a missing file returns null and reports an error to Crashes with the file
            // name.
            var read = MainLoop.Current.Run(() => TestApp.Resolve<IFileManager>().ReadFromFile("NoSuchFolder/Login.JSON"));

            Assert.Null(read);
            var error = Crashes.Errors.Skip(seen).Single(e => e.Properties.TryGetValue("File name", out var f) && f == "NoSuchFolder/Login.JSON");
            // Attachments are collected in the background; the wait gives them up to 10 seconds.
            Assert.True(error.AttachmentsCollected.Wait(10000));
            Assert.Equal("Sample Trade School", error.Properties["Customer"]);
            Assert.Equal("student", error.Attachments.Single(a => a.FileName == "Username").Text);
            Assert.Contains("[error] ", phone.Screen());
        }

        /// <summary>
        /// The saved order comes first, then the rest of StudentMenu in its own order. From
        /// MenuOrder.JSON, "Password" is written back as "ChangePassword" in Menu.JSON, and the
        /// menu begins User info, Homework, News, followed by Timetable, Grades, Settings, Log out.
        /// From Menu.JSON, "Vouchers" and "Bogus" are dropped, leaving Homework and User info
        /// first.
        /// </summary>
        [Theory]
        [InlineData("MenuOrder.JSON", "[\"UserInfo\",\"Password\",\"Homework\",\"News\"]", "[\"UserInfo\",\"ChangePassword\",\"Homework\",\"News\"]")]
        [InlineData("Menu.JSON", "[\"Homework\",\"Vouchers\",\"Bogus\",\"UserInfo\"]", null)]
        public void TheSavedOrderComesFirstThenTheServersNewEntries(string file, string saved, string migrated)
        {
            var storage = NewStorage();
            // The saved file is written before the first sign-in, so the app finds it on start.
            File.WriteAllText(Path.Combine(storage, file), saved);

            var menu = Menu(SignIn("student", storage));

            var local = migrated == null ? new[] { "Homework", "User info" } : new[] { "User info", "Homework", "News" };
            Assert.Equal(local.Concat(StudentMenu.Except(local)), menu);
            if (migrated != null)
                Assert.Equal(migrated, File.ReadAllText(Path.Combine(storage, "Menu.JSON")));
        }

        /// <summary>Enter in the password field signs in (TestApp.SignIn's tap on the gone button would fail).</summary>
        private static Phone SignIn(string user, string storage = null, Phone phone = null, string password = null)
        {
            // Without a password, the password is the username plus "123", so student signs in
            // with student123.
            phone = phone ?? TestApp.Start(storage: storage);
            phone.Type("LoginTxtUsername", user);
            phone.Type("LoginTxtPassword", password ?? user + "123");
            AnswerAnalytics(phone);
            return phone;
        }

        /// <summary>The prompt shows once per app storage until answered (the answer is kept in the process).</summary>
        private static void AnswerAnalytics(Phone phone)
        {
            // A null CollectAnalytics means the prompt has not been answered yet.
            if (Settings.CollectAnalytics == null)
                phone.Answer("Yes");
        }

        /// <summary>
        /// Each call creates a folder with a new Guid name, so every test gets storage of its own.
        /// </summary>
        private static string NewStorage() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "AltaTixTests", Guid.NewGuid().ToString("N"))).FullName;

        private static string[] Menu(Phone phone)
        {
            phone.Run("menu");
            // Substring(4) removes the "row " prefix from each menu line.
            return phone.Screen().Split('\n').Where(l => l.StartsWith("row ")).Select(l => l.Substring(4).Trim()).ToArray();
        }

        private static void Push(Phone phone, string type, string extra = "")
        {
            // The extra text goes before the closing brace, so it has to begin with a comma.
            phone.Run("push {\"Type\":\"" + type + "\",\"Title\":\"School\",\"Message\":\"Read it\"" + extra + "}");
            phone.Run("tapnotification");
        }
    }
}
