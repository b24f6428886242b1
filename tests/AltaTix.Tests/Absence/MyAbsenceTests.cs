/*
 * Checks the student's absence statistic against the seeded lessons: the percentage label, the
 * values and colours of the pie chart, and the text of the other tabs. Of the 10 seeded lessons, 1
 * late, 1 legal and 2 illegal make 4, which is the 40.00% shown.
 */
using System.Linq;
using AltaTix.Core.Forms.Pages.MyAbsence;
using Telerik.XamarinForms.Chart;
using Xamarin.Forms;
using Xunit;

namespace AltaTix.Tests.Absence
{
    /// <summary>A class of its own, so its server keeps the seed: 6 present, 1 late, 1 legal and 2 illegal lessons.</summary>
    public class MyAbsenceTests
    {
        [Fact]
        public void MyAbsenceShowsTheStatisticOfTheSeed()
        {
            var phone = TestApp.Start("student");
            phone.Open("MyAbsenceTabbedPage");
            // phone.Page is the tab that is shown; its parent is the tabbed page that holds all
            // the tabs.
            var tabs = (MyAbsenceTabbedPage) phone.Page.Parent;

            Assert.Contains("label Absence percentage\nlabel 40.00%", phone.Screen());
            var chart = (RadPieChart) phone.Find("AbsencePieChart");
            var series = chart.Series.Single();
            // Values are read through the series' value binding, in the order present, late,
            // legal, illegal.
            Assert.Equal(new object[] { 6.0, 1.0, 1.0, 2.0 }, series.ItemsSource.Cast<object>().Select(series.ValueBinding.GetValue));
            // The late and illegal colours are the same ones that AbsenceTests expects on
            // registration rows.
            Assert.Equal(new[] { "#4CAF50", "#FFC107", "#2196F3", "#F44336" }.Select(Color.FromHex), chart.Palette.Entries.Select(e => e.FillColor));

            // Skipping the first tab, each other tab is selected in turn and its screen is
            // captured; ToArray runs this at once, in tab order.
            var screens = tabs.Children.Skip(1).Select(tab => { phone.Do(() => tabs.CurrentPage = tab); return phone.Screen(); }).ToArray();
            Assert.Contains("History | Late", screens[0]);
            Assert.Contains("Chemistry | Legal absence | Doctor's appointment", screens[0]);
            // Two rows match the seed's two illegal lessons.
            Assert.Equal(2, screens[0].Split('\n').Count(l => l.Contains("| Illegal absence")));
            Assert.Contains("label Mathematics\nlabel 50.00%\n", screens[1]);
            Assert.Contains("label Chemistry\nlabel 100.00%\n", screens[1]);
            Assert.Contains("label Physics\nlabel 0.00%\n", screens[1]);
            Assert.Contains("label Laboratory work\nlabel 33.33%", screens[2]);
            Assert.Contains("label Sports\nlabel 0.00%", screens[2]);
        }
    }
}
