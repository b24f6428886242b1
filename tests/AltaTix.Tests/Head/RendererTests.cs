/*
 * Opens pages that use custom controls and checks the native view each renderer produced: link
 * spans, card elevation, calendar locale and web view height. OnScreen finds the first element of
 * a type that has a renderer, because only rendered elements have a native view.
 */
using System.Globalization;
using System.Linq;
using Com.Telerik.Widget.Calendar;
using Android.Headless;
using CardView = Android.Support.V7.Widget.CardView;
using AltaTix.Core;
using AltaTix.Core.Forms.Controls;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xunit;

namespace AltaTix.Tests.Head
{
    public class RendererTests
    {
        private static T OnScreen<T>(Device.Phone phone) where T : Element
        {
            T found = null;
            // If no such element appears before WaitFor returns, found stays null.
            phone.WaitFor(() => (found = HeadlessPlatform.Descendants(phone.Page).OfType<T>().FirstOrDefault(e => HeadlessPlatform.GetRenderer(e) != null)) != null);
            return found;
        }

        [Fact]
        public void ElementsOnScreenRunTheirRenderers()
        {
            var phone = TestApp.Start("student");

            phone.Tap("Sports day on Friday");
            var links = ((Android.Widget.TextView) HeadlessPlatform.GetNativeView(OnScreen<LinkLabel>(phone))).Links;
            // The news item's link label turns its address into a native link.
            Assert.Contains(links, l => l.Contains("school.example/sports-day"));

            phone.Open("StudentCardPage");
            var frame = OnScreen<ExtendedFrame>(phone);
            // The card elevation is three times the frame's ShadowSize.
            Assert.Equal(frame.ShadowSize * 3, ((CardView) HeadlessPlatform.GetNativeView(frame)).CardElevation);

            var translator = TestApp.Resolve<AltaTix.Core.Interfaces.ITranslator>();
            var language = translator.Language;
            // The language changes only for the timetable and is restored in finally, so later
            // pages and tests keep the original culture.
            try
            {
                translator.Language = new CultureInfo("da");
                phone.Open("TimeTablePage");
                Assert.Equal("da", ((RadCalendarView) HeadlessPlatform.GetNativeView(OnScreen<RadCalendar>(phone))).Locale.ToString());
            }
            finally
            {
                translator.Language = language;
            }

            phone.Open("HomeworkPage");
            var web = OnScreen<ExtendedWebView>(phone);
            // A list row is never laid out here, so the web view gets a size and loads again.
            phone.Do(() => { web.Layout(new Rectangle(0, 0, 300, 80)); web.Source = new HtmlWebViewSource { Html = "<p>Read page 12</p>" }; });
            phone.WaitFor(() => web.ContentHeight > 1);
            // The content height of the 300 by 80 view must equal 81 to three decimal places.
            Assert.Equal(81, web.ContentHeight, 3);
        }
    }
}
