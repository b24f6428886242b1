/*
 * Drives the signed-in app through its screen text to check the news, links, lending, vouchers and
 * school info pages against the test server that TestApp starts for this class. Each test starts a
 * new phone with fresh storage. Rows turns the screen dump into the text of its "row " lines,
 * whose fields are joined by " | ", and most asserts compare those rows or the "label " lines.
 * Taps that open addresses are checked by how much HeadlessPlatform.OpenedUris grows.
 */
using System;
using System.Linq;
using Android.Headless;
using AltaTix.Core.Forms.Pages.News;
using AltaTix.Core.Forms.Pages.SchoolInfo;
using AltaTix.Core.Helpers;
using Device;
using Xamarin.Forms;
using Xunit;

namespace AltaTix.Tests.News
{
    public class NewsTests
    {
        [Fact]
        public void ATappedNewsShowsItsDateAndTextAndOpensItsLink()
        {
            var phone = TestApp.Start("student");
            // Only the first " | " field of each row, the title, is compared, so this checks the
            // order of the three items but not their other fields.
            Assert.Equal(new[] { "Sports day on Friday", "New canteen menu", "Exam timetable published" },
                Rows(phone, 3).Select(r => r.Split(" | ")[0]));

            phone.Tap("Sports day on Friday");
            Assert.IsType<NewsDetailsPage>(phone.Page);
            Assert.Contains("label All classes meet at the sports ground at 9:00.", phone.Screen());
            // Counting the opened addresses before the tap lets Skip(opened).Single() demand
            // exactly one new address from this tap, whatever earlier tests opened.
            var opened = HeadlessPlatform.OpenedUris.Count;
            phone.Tap("Open link");
            Assert.Equal("http://school.example/news/1", HeadlessPlatform.OpenedUris.Skip(opened).Single().AbsoluteUri);

            // Back returns to the list, and the second item has no link, so its details must lack
            // the button.
            phone.Run("back");
            phone.Tap("New canteen menu");
            Assert.DoesNotContain("Open link", phone.Screen());
        }

        [Theory]
        [InlineData(-1, "Today 09:00")]
        [InlineData(0, "Yesterday 09:00")]
        [InlineData(1, null)]
        public void TheDetailsDateIsTodayYesterdayOrTheLongDate(int days, string expected)
        {
            var phone = TestApp.Start("student");
            // The long form is built for a news date of yesterday at 09:00, and it is computed
            // before the clock is shifted, so it matches the third case.
            expected = expected ?? DateTime.Today.AddDays(-1).AddHours(9).GetUmsDateTimeString();
            // Shifting the clock moves "now" against the fixed news date. At -1 that date falls on
            // the shifted today ("Today 09:00"), at 0 it is yesterday, and at +1 it is two days
            // back, which gets the long date.
            Time.NowGetter = () => DateTime.Now.AddDays(days);
            // The finally restores the real clock so later tests do not run on a shifted one.
            try
            {
                phone.Tap("Sports day on Friday");
                // Appending the newline makes the label match the whole line, not just its start.
                Assert.Contains("label " + expected + Environment.NewLine, phone.Screen());
            }
            finally { Time.NowGetter = () => DateTime.Now; }
        }

        [Fact]
        public void WhenTheServerFailsNewsAndLinksShowTheirEmptyState()
        {
            var phone = TestApp.Start("student");
            // Points the app at a path under the test server where the test expects requests to
            // fail, so both pages fall back to their empty state.
            phone.Run("invoke SetUrl " + new Uri(TestApp.Server, "no-such-school/"));

            phone.Open("LinksPage");
            // Loading is awaited by polling the screen, and asserting WaitFor's result makes a
            // timeout fail the test.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("label There are no links.")));
            phone.Run("menu");
            phone.Tap("News");
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("label There is no news.")));
        }

        [Fact]
        public void ATappedLinkOpensItsAddress()
        {
            var phone = TestApp.Start("student");
            phone.Open("LinksPage");
            Assert.Equal(new[] { "School website", "Library catalogue", "Student council" }, Rows(phone, 3));

            var opened = HeadlessPlatform.OpenedUris.Count;
            phone.Tap("Library catalogue");
            Assert.Equal("http://library.school.example/catalogue", HeadlessPlatform.OpenedUris.Skip(opened).Single().AbsoluteUri);
        }

        [Fact]
        public void LendingShowsTheLoansWithTheRecalledMark()
        {
            var phone = TestApp.Start("student");
            phone.Open("LendingPage");

            var rows = Rows(phone, 3);
            Assert.Equal("Introduction to Algorithms | A complete guide | 3rd edition | T. Cormen | MIT Press", rows[0]);
            Assert.Equal("Organic Chemistry | Recalled | 8th edition | P. Bruice | Pearson", rows[1]);
            Assert.Equal("The Hobbit | J. R. R. Tolkien", rows[2]);
        }

        [Fact]
        public void LendingWithoutLoansShowsTheEmptyState()
        {
            var phone = TestApp.Start("teacher");
            phone.Open("LendingPage");

            Assert.True(phone.WaitFor(() => phone.Screen().Contains("label You have no loans.")));
            // With a count of 0, Rows returns the first screen dump, and that dump must hold no
            // rows.
            Assert.Empty(Rows(phone, 0));
        }

        [Fact]
        public void VouchersShowTheirStateOnTheDayActiveFirst()
        {
            var phone = TestApp.Start("student");
            phone.Open("VouchersPage");

            var expected = new[] { "Canteen lunch | Active", "Printing credit | Not yet valid", "Cinema ticket | Expired" };
            // Each row is cut to its first two fields, name and state, so the expected order
            // checks that the active voucher comes first.
            Assert.Equal(expected, Rows(phone, 3).Select(r => string.Join(" | ", r.Split(" | ").Take(2))));
        }

        [Fact]
        public void SchoolInfoHasATabPerTopItemAndAnEntryOpensItsText()
        {
            var phone = TestApp.Start("student");
            var tabs = OpenSchoolInfo(phone);

            Assert.Equal(new[] { "About the school", "Contacts", "Rules" }, tabs.Children.Select(t => t.Title));
            phone.Tap("Opening hours");
            Assert.Equal("Opening hours", phone.Page.Title);
            Assert.Contains("label The school is open Monday to Friday from 7:30 to 17:00.", phone.Screen());
        }

        [Fact]
        public void SchoolInfoListsNestedEntriesBelowTheirHeadingAndAHeadingOpensNothing()
        {
            var phone = TestApp.Start("student");
            var tabs = OpenSchoolInfo(phone);
            // Switches to the second tab, Contacts, on the app's loop.
            phone.Do(() => tabs.CurrentPage = tabs.Children[1]);

            // The heading Staff is a row of its own, followed by the entries nested below it.
            Assert.Equal(new[] { "Staff", "Reception", "Student counsellor", "Head teacher" }, Rows(phone, 4));
            phone.Tap("Staff");
            // Tapping the heading opens no page, so the current page is still the Contacts tab.
            Assert.Same(tabs.Children[1], phone.Page);
        }

        /// <summary>
        /// Opens the school info page and returns it once its tabs exist; the tabs are filled after
        /// loading, so this waits on the child count.
        /// </summary>
        private static SchoolInfoTabbedPage OpenSchoolInfo(Phone phone)
        {
            phone.Open("SchoolInfoTabbedPage");
            var tabs = (SchoolInfoTabbedPage) TestApp.Detail;
            Assert.True(phone.WaitFor(() => tabs.Children.Count > 0));
            return tabs;
        }

        private static string[] Rows(Phone phone, int count)
        {
            string[] rows = null;
            // Assigning inside the predicate keeps the last screen polled. WaitFor's result is not
            // checked, so fewer than count rows may come back and the caller's assert reports it.
            // Each row line loses its four-character "row " prefix.
            phone.WaitFor(() => (rows = phone.Screen().Split(Environment.NewLine).Where(l => l.StartsWith("row ")).Select(l => l.Substring(4)).ToArray()).Length >= count);
            return rows;
        }
    }
}
