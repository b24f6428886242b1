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
            phone.WaitFor(() => (found = HeadlessPlatform.Descendants(phone.Page).OfType<T>().FirstOrDefault(e => HeadlessPlatform.GetRenderer(e) != null)) != null);
            return found;
        }

        [Fact]
        public void ElementsOnScreenRunTheirRenderers()
        {
            var phone = TestApp.Start("student");

            phone.Tap("Sports day on Friday");
            var links = ((Android.Widget.TextView) HeadlessPlatform.GetNativeView(OnScreen<LinkLabel>(phone))).Links;
            Assert.Contains(links, l => l.Contains("school.example/sports-day"));

            phone.Open("StudentCardPage");
            var frame = OnScreen<ExtendedFrame>(phone);
            Assert.Equal(frame.ShadowSize * 3, ((CardView) HeadlessPlatform.GetNativeView(frame)).CardElevation);

            var translator = TestApp.Resolve<AltaTix.Core.Interfaces.ITranslator>();
            var language = translator.Language;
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
            phone.WaitFor(() => web.ContentHeight > 0);
            Assert.Equal(web.Height + 1, web.ContentHeight, 3);
        }
    }
}
