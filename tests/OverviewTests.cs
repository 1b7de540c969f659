/*
 * Builds a small set of marks through the day tabs, then plays MainPage's Loaded trigger to add
 * the overview tab. It checks that computing totals twice yields one count per stored mark for
 * each of the ten students.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace SimpleAttendance.Tests
{
    public class OverviewTests
    {
        [Fact]
        public void TheOverviewTabTotalsEachStudentsMarks()
        {
            var application = Running.StartEmpty();
            var model = Running.LoadDatabase(application);
            var days = new DayTabs(model);
            var tuesday = days.Open(new DateTime(2010, 1, 5));
            Running.Mark(Running.Row(tuesday, "Student One"), "P");
            Running.Mark(Running.Row(tuesday, "Student Two"), "T");
            Running.Mark(Running.Row(days.Open(new DateTime(2010, 1, 6)), "Student Two"), "U");

            // MainPage's Loaded trigger on the tab control.
            var tabs = new TabControl();
            var action = new AddOverviewToTabControl();
            action.Attach(tabs);
            action.CallInvoke(null);
            var tab = (TabItem)tabs.Items.Single();
            // The overview tab's header is a MainTabHeader, unlike the AttendanceTabHeader of a
            // day tab.
            Assert.IsType<MainTabHeader>(tab.Header);
            var overview = (OverviewModel)((Overview)tab.Content).DataContext;
            overview.ComputeTotalsCommand.Execute(null);
            // Running the command twice and still getting single counts shows that each run
            // recomputes the totals instead of adding to them.
            overview.ComputeTotalsCommand.Execute(null);

            Assert.Equal(10, overview.colStudentOverview.Count);
            var one = overview.colStudentOverview.Single(row => row.Name == "Student One");
            // The P count of 2 is Tuesday's P plus the P on New Year's Day that loading the
            // database stores.
            Assert.Equal(new[] { 2, 0, 0, 0 }, new[] { one.P, one.T, one.E, one.U });
            var two = overview.colStudentOverview.Single(row => row.Name == "Student Two");
            Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { two.P, two.T, two.E, two.U });
            // Students who were never marked still get a row, with every total at zero.
            Assert.All(overview.colStudentOverview.Where(row => row.StudentId > 2), row => Assert.Equal(0, row.P + row.T + row.E + row.U));
            Plugin.Exit(application);
        }
    }
}
