/*
 * Exercises grades, the timetable with its calendar and days list, lesson details, absence reasons
 * and homework, for both a student and a teacher, against the test server. Tests drive pages by
 * tapping names on screen, and they set calendar dates and pickers on the app's loop through
 * phone.Do. View models are read from BindingContext where the screen text does not show what is
 * needed. Some checks bypass the screens: Lessons(int) fetches a day's lessons straight from
 * IWebService, and view models resolved from the app are called on MainLoop to see what the server
 * accepts. All dates are written relative to today.
 */
using System;
using System.Linq;
using Android.Headless;
using AltaTix.Core.Forms.Controls.Timetable;
using AltaTix.Core.Forms.Pages.AbsenceStatistic;
using AltaTix.Core.Forms.Pages.Grades;
using AltaTix.Core.Forms.Pages.Grades.Cards;
using AltaTix.Core.Forms.Pages.Homework;
using AltaTix.Core.Forms.Pages.TimeTable;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.AbsenceStudent;
using AltaTix.Core.ViewModels.Homework;
using AltaTix.Core.ViewModels.Timetable;
using Device;
using Plugin.Toasts;
using Telerik.XamarinForms.Input;
using UMS.Data.Api.Interfaces;
using Xamarin.Forms;
using Xunit;

namespace AltaTix.Tests.Timetable
{
    public class TimetableTests
    {
        [Fact]
        public void AStudentSeesGradesInEachTabStartingAtTheSavedOne()
        {
            // The grades page opens on the course tab, not the first one.
            var phone = SignedIn("student", "Grades");

            Assert.IsType<GradesCoursePage>(phone.Page);
            // The pages are children of a TabbedPage, so each tab is reached through the parent.
            var tabs = (TabbedPage) phone.Page.Parent;
            // One list per tab, in order: recent grades by date (2, 20, 35 and 120 days back),
            // then by course, by term and by grade type.
            var expected = new[]
            {
                new[] { -2, -20, -35, -120 }.Select(d => DateTime.Today.AddDays(d).GetUmsDateString()).ToArray(),
                new[] { "Chemistry", "English", "Mathematics", "Physics" },
                new[] { "Spring term", "Autumn term" },
                new[] { "Assignment", "Term grade", "Test" },
            };
            for (var i = 0; i < 4; i++)
            {
                phone.Do(() => tabs.CurrentPage = tabs.Children[i]);
                // Group headers are the item views other than GradesItemView, and the first label
                // of each holds its heading.
                var cards = Descendants<ContentView>(phone.Page).Where(v => v.GetType().Name.EndsWith("ItemView") && !(v is GradesItemView));
                Assert.Equal(expected[i], cards.Select(c => Descendants<Label>(c).First().Text));
                // All seven grades appear in every tab, only grouped differently.
                Assert.Equal(7, Descendants<GradesItemView>(phone.Page).Count());
            }
        }

        [Fact]
        public void WithoutGradesEveryTabShowsTheEmptyState()
        {
            // The teacher has no grades, so every tab must show the empty text.
            var phone = SignedIn("teacher");
            phone.Open("GradesTabbedPage");

            Assert.IsType<GradesRecentPage>(phone.Page);
            foreach (var tab in ((TabbedPage) phone.Page.Parent).Children)
            {
                // Shown walks up the parents, so the label counts only if neither it nor any of
                // its containers is hidden.
                Assert.Contains(Descendants<Label>(tab), l => l.Text == "There are no grades yet." && Shown(l));
                Assert.Empty(Descendants<GradesItemView>(tab));
            }
        }

        [Fact]
        public void TheTimetableShowsTodayInTheCalendarAndCyclesToWeekAndTheDaysList()
        {
            var phone = SignedIn("student", "Timetable");
            var calendar = phone.Page.FindByName<TimetableItemSelectView>("CalendarView");
            var days = phone.Page.FindByName<ListView>("LstDaysView");

            // Today's lessons are read from the calendar's selected items.
            Assert.Equal(new[] { "History", "Chemistry", "Physical education" }, Lessons(phone).Select(l => l.Subject));
            // The calendar also holds History as an appointment starting at 08:00 today.
            Assert.Contains(((RadCalendar) phone.Find("CalendarTimeTable")).AppointmentsSource.Cast<IAppointment>(), a => a.Title == "History" && a.StartDate == DateTime.Today.AddHours(8));
            Assert.Contains("row 08:00 - 09:30 | History | Room 112", phone.Screen());
            // The change-view button cycles from the calendar to week view, then to the days list,
            // then back to month view.
            phone.Tap("TimetableBtnChangeView");
            Assert.Equal(CalendarViewMode.Week, calendar.ViewMode);
            Assert.True(calendar.IsVisible && !days.IsVisible);
            phone.Tap("TimetableBtnChangeView");
            Assert.True(days.IsVisible && !calendar.IsVisible);
            var groups = ((TimetableViewModel) phone.Page.BindingContext).Groups;
            // The days list has one group per day from three days back to four days ahead
            // (Range(-3, 8) gives -3 to 4), with twenty lessons in all.
            Assert.Equal(Enumerable.Range(-3, 8).Select(d => DateTime.Today.AddDays(d).GetUmsDateString()), groups.Select(g => g.Header));
            Assert.Equal(20, groups.Sum(g => g.Count));
            phone.Tap("TimetableBtnChangeView");
            Assert.Equal(CalendarViewMode.Month, calendar.ViewMode);
        }

        /// <summary>
        /// A null reason means the lesson has no absence and no reason label, while an empty reason
        /// shows the label with no text after it.
        /// </summary>
        [Theory]
        [InlineData(-2, "Chemistry", "09:45 - 11:15", "<p>Acids, bases and salts.</p><hr/><p>Learn the table", "Doctor's appointment")]
        [InlineData(0, "History", "08:00 - 09:30", "<p>The steam engine and the railways.</p></body>", "")]
        [InlineData(1, "Mathematics", "08:00 - 09:30", "<p>The quadratic formula.</p></body>", null)]
        public void ALessonsDetailsShowItsTimeBodyAndAbsenceReason(int day, string subject, string time, string body, string reason)
        {
            var phone = SignedIn("student", "Timetable");
            // Picking a day sets the calendar's selected date, and that date decides which lessons
            // can be tapped.
            PickDay(phone, day);
            phone.Tap(subject);

            Assert.IsType<TimeTableDetailsPage>(phone.Page);
            var screen = phone.Screen();
            // Removing carriage returns lets the expected text use a bare newline on any platform.
            Assert.Contains($"label {DateTime.Today.AddDays(day).GetUmsDateString()}\nlabel {time}\n", screen.Replace("\r", ""));
            // The body is HTML shown in a web view, so it is read from the view's source.
            Assert.Contains(body, ((HtmlWebViewSource) ((WebView) phone.Find("TimetableDetailsWebView")).Source).Html);
            Assert.Equal(reason != null, screen.Contains("label Absence reason"));
            if (!string.IsNullOrEmpty(reason)) Assert.Contains("label " + reason, screen);
        }

        [Fact]
        public void AStudentGivesAnAbsenceReasonToALessonAndItsDaysOtherAbsence()
        {
            var phone = SignedIn("student", "Timetable");
            PickDay(phone, -1);
            phone.Tap("Mathematics");
            var details = (TimetableDetailsViewModel) phone.Page.BindingContext;
            Assert.DoesNotContain("Give absence reason", phone.Screen()); // behind the AppAbsence licence

            // The try begins behind the licence check: the editor as the details page opens it.
            var settings = MainLoop.Current.Run(() => details.LoadAbsenceSettings());
            var page = TestApp.Resolve<AbsenceReasonEditPage>();
            var vm = TestApp.Resolve<AbsenceReasonViewModel>();
            // The editor is given the chosen lesson, all lessons of that day and a callback that
            // does nothing.
            vm.Init((IAbsenceTimetable) details.SelectedTimetable, details.Siblings.Cast<IAbsenceTimetable>().ToArray(), settings, async () => { });
            page.ViewModel = vm;
            phone.Do(() => phone.Page.Navigation.PushAsync(page));
            // Of yesterday's lessons, the editor offers only Mathematics and English.
            Assert.Equal(new[] { "Mathematics", "English" }, vm.Lessons.Select(l => l.Lesson.Subject));
            // Choosing a reason in the picker copies it into the text box, and the text is then
            // replaced by a unique one.
            phone.Do(() => ((Picker) phone.Find("AbsenceReasonPicker")).SelectedItem = "Illness");
            Assert.Contains("editor #AbsenceReasonText Illness", phone.Screen());
            var reason = "Bus strike " + Guid.NewGuid().ToString("N").Substring(0, 6);
            phone.Type("AbsenceReasonText", reason);
            // Ticks the last switch, which the loop below expects to carry the reason to English
            // as well.
            phone.Do(() => Descendants<Switch>(page).Last().IsToggled = true);
            phone.Tap("AbsenceReasonBtnSave");
            Assert.IsType<TimeTableDetailsPage>(phone.Page);

            // Each lesson is reopened from the menu so its details load again, and they must show
            // the saved reason.
            foreach (var subject in new[] { "Mathematics", "English" })
            {
                phone.Run("menu");
                phone.Tap("Timetable");
                PickDay(phone, -1);
                phone.Tap(subject);
                Assert.Contains("label " + reason, phone.Screen());
            }
        }

        [Fact]
        public void ALessonTappedInTheDaysListIsOpenedWithItsOwnDay()
        {
            var phone = SignedIn("student", "Timetable");
            phone.Tap("TimetableBtnChangeView");
            // Two taps of the change-view button reach the days list.
            phone.Tap("TimetableBtnChangeView");
            var list = (ListView) phone.Find("LstDaysView");
            // The groups start three days back, so index 2 is yesterday.
            var yesterday = ((TimetableViewModel) list.BindingContext).Groups[2];
            // Taps the first row of that group, finding its cell by binding context.
            phone.Do(() => list.NotifyRowTapped(2, 0, Descendants<Cell>(list).First(c => c.BindingContext == yesterday[0])));

            var details = (TimetableDetailsViewModel) phone.Page.BindingContext;
            Assert.Same(yesterday[0], details.SelectedTimetable);
            // The details page gets the tapped lesson and, as its siblings, exactly the lessons of
            // that lesson's own day.
            Assert.Equal(yesterday, details.Siblings);
        }

        [Theory]
        [InlineData("   ", true)]
        [InlineData("Illness", false)]
        public void AnAbsenceReasonIsNotSavedBlankOrForNoLesson(string reason, bool lessonChosen)
        {
            // Signing in lets Lessons(int) and the resolved view model reach the server as the
            // student.
            SignedIn("student");
            var lessons = Lessons(-1);
            var vm = TestApp.Resolve<AbsenceReasonViewModel>();
            var before = lessons[0].AbsenceReason;
            vm.Init(lessons[0], lessons, lessons[0].AbsenceSettings, null);
            vm.Reason = reason;
            // Each case breaks one condition: a blank reason with the lesson chosen, or a real
            // reason with no lesson chosen.
            vm.Lessons[0].IsSelected = lessonChosen;

            Assert.False(vm.CanSave);
            Assert.False(MainLoop.Current.Run(() => vm.SaveReason()));
            // Fetching the lessons again shows that the server still holds the old reason.
            Assert.Equal(before, Lessons(-1)[0].AbsenceReason);
        }

        [Fact]
        public void HomeworkListsLessonsWithHomeworkAndACardOpensItsDetails()
        {
            var phone = SignedIn("student", "Homework");

            var screen = phone.Screen();
            // A student gets no toolbar on either the list or the details page.
            Assert.DoesNotContain("[toolbar]", screen);
            Assert.Contains($"row {DateTime.Today.GetUmsDateString()} | Chemistry", screen);
            // Today's History lesson has no homework, so the list leaves it out.
            Assert.DoesNotContain($"row {DateTime.Today.GetUmsDateString()} | History", screen);
            Assert.All(((HomeworkViewModel) phone.Page.BindingContext).TimetableItems, i => Assert.False(string.IsNullOrEmpty(i.Homework)));
            // Tapping today's date opens the Chemistry card.
            phone.Tap(DateTime.Today.GetUmsDateString());

            Assert.IsType<HomeworkDetailsPage>(phone.Page);
            screen = phone.Screen();
            Assert.Contains($"label {DateTime.Today.GetUmsDateString()}, 09:45 - 11:15\nlabel Chemistry", screen.Replace("\r", ""));
            Assert.DoesNotContain("[toolbar]", screen);
            // The details keep the raw HTML of the homework.
            Assert.Equal("<p>Finish the lab report on neutralisation.</p>", ((HomeworkItemViewModel) phone.Page.BindingContext).HomeworkAll);
        }

        [Fact]
        public void ATeacherEditsHomeworkAndTheListShowsTheNewText()
        {
            var phone = SignedIn("teacher", "Homework");
            var date = DateTime.Today.AddDays(-1).GetUmsDateString();
            phone.Tap(date);
            phone.Tap("Edit");
            // The GUID makes the text unique, whatever earlier tests saved on the shared server.
            var text = "<p>Essay " + Guid.NewGuid().ToString("N") + "</p>";
            phone.Type("TxtEdit", text);
            phone.Tap("Save");

            Assert.IsType<HomeworkDetailsPage>(phone.Page);
            Assert.Equal(text, ((HomeworkItemViewModel) phone.Page.BindingContext).HomeworkAll);
            // The edited card belongs to yesterday's English lesson.
            AssertListShows(phone, date, "English", text);
        }

        [Fact]
        public void ATeacherAddsHomeworkToALessonPickedInTheCalendar()
        {
            var phone = SignedIn("teacher", "Homework");
            phone.Tap("Add");
            Assert.IsType<HomeworkSelectTimetablePage>(phone.Page);
            // Picks the day four days ahead in the lesson selection calendar.
            PickDay(phone, 4);
            phone.Tap("Physics");
            var text = "<p>Power exercises " + Guid.NewGuid().ToString("N") + "</p>";
            phone.Type("TxtEdit", text);
            phone.Tap("Save");

            Assert.IsType<HomeworkPage>(phone.Page);
            // After saving, the selection page is gone from the navigation stack, so going back
            // does not return to it.
            Assert.DoesNotContain(phone.Page.Navigation.NavigationStack, p => p is HomeworkSelectTimetablePage);
            AssertListShows(phone, DateTime.Today.AddDays(4).GetUmsDateString(), "Physics", text);
        }

        [Fact]
        public void SaveIsEnabledOnlyWhileTheTextDiffersFromTheSavedOne()
        {
            var phone = SignedIn("teacher", "Homework");
            phone.Tap(DateTime.Today.AddDays(2).GetUmsDateString());
            phone.Tap("Edit");
            // Save is the update page's only toolbar item.
            var save = phone.Page.ToolbarItems.Single();
            var saved = ((HomeworkUpdateViewModel) phone.Page.BindingContext).HomeworkText;

            Assert.False(save.IsEnabled);
            phone.Type("TxtEdit", saved + " ");
            Assert.True(save.IsEnabled);
            // Typing the saved text back disables Save again, and tapping it then leaves the page
            // open.
            phone.Type("TxtEdit", saved);
            Assert.False(save.IsEnabled);
            phone.Tap("Save");
            Assert.IsType<HomeworkUpdatePage>(phone.Page);
        }

        [Fact]
        public void AStudentCannotChangeHomework()
        {
            var phone = SignedIn("student");
            // The update view model is run directly on tomorrow's English lesson, as a student has
            // no toolbar to reach the editor.
            var lesson = Lessons(1).First(l => l.Subject == "English");
            var vm = TestApp.Resolve<HomeworkUpdateViewModel>();
            vm.Init(lesson);
            vm.HomeworkText = "<p>No homework!</p>";
            var toasts = ToastNotificator.Shown.Count;

            // The update fails with exactly one error toast, and the server's homework stays as it
            // was.
            Assert.False(MainLoop.Current.Run(() => vm.UpdateHomework()));
            Assert.Equal(ToastNotificationType.Error, ToastNotificator.Shown.Skip(toasts).Single().Type);
            Assert.Equal("<p>Learn the vocabulary list on page 58.</p>", Lessons(1).First(l => l.Subject == "English").Homework);
        }

        /// <summary>Signs in, then opens a menu entry.</summary>
        private static Phone SignedIn(string user, string entry = null)
        {
            var phone = TestApp.Start(user);
            if (entry == null) return phone;
            phone.Run("menu");
            phone.Tap(entry);
            return phone;
        }

        /// <summary>The person taps a day in the calendar.</summary>
        private static void PickDay(Phone phone, int day) =>
            phone.Do(() => ((RadCalendar) phone.Find("CalendarTimeTable")).SelectedDate = DateTime.Today.AddDays(day));

        /// <summary>
        /// The lessons of the calendar's selected day, as its selection view holds them.
        /// </summary>
        private static IHomeworkTimetable[] Lessons(Phone phone) =>
            phone.Page.FindByName<TimetableItemSelectView>("CalendarView").ViewModel.SelectedItems.Cast<IHomeworkTimetable>().ToArray();

        /// <summary>
        /// Asks the web service for lessons as the signed-in user and keeps those that start on the
        /// given day relative to today.
        /// </summary>
        private static AbsenceTimetableItemModel[] Lessons(int day) =>
            MainLoop.Current.Run(() => TestApp.Resolve<IWebService>().GetLessons(TestApp.Resolve<IAuthService>(), 3, 4))
                .Where(l => l.StartTime.Date == DateTime.Today.AddDays(day)).ToArray();

        /// <summary>
        /// Reopens the homework list from the menu so it reloads, then checks the row for the date
        /// and subject, and that the date's single card shows the text in its web view.
        /// </summary>
        private static void AssertListShows(Phone phone, string date, string subject, string text)
        {
            phone.Run("menu");
            phone.Tap("Homework");
            Assert.Contains($"row {date} | {subject}", phone.Screen());
            var card = Descendants<HomeworkListItem>(phone.Page).Single(c => ((IHomeworkTimetable) c.BindingContext).StartTime.Date.GetUmsDateString() == date);
            Assert.Contains(text, ((HtmlWebViewSource) Descendants<WebView>(card).Single().Source).Html);
        }

        /// <summary>
        /// Collects every element of type T below root in the headless tree.
        /// </summary>
        private static T[] Descendants<T>(Element root) => HeadlessPlatform.Descendants(root).OfType<T>().ToArray();

        /// <summary>
        /// True when the element and all its ancestors are visible. Non-visual elements pass, and
        /// the root's null parent ends the walk.
        /// </summary>
        private static bool Shown(Element e) => e == null || (!(e is VisualElement v) || v.IsVisible) && Shown(e.Parent);
    }
}
