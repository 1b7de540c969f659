/*
 * Each test plays the application as a user would. It first empties the isolated store and starts
 * the application through Running, then presses Load Database. It opens dates through DayTabs,
 * which fires the tab-control action and hands back the model of the selected tab. The tests check
 * tab headers and rows, that reopening a date reuses its tab, that a second mark replaces the
 * first for the same row and date and survives a restart, and that a close command removes only
 * its own tab.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace SimpleAttendance.Tests
{
    public class DayTabTests
    {
        private static readonly DateTime Tuesday = new DateTime(2010, 1, 5);

        [Fact]
        public void OpeningADayListsItsEnrolledStudentsInOneTabPerDate()
        {
            // Under the invariant culture a short date is month/day/year, which gives the
            // "01/05/2010" the header assertion below expects.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var application = Running.StartEmpty();
            var model = Running.LoadDatabase(application);
            var days = new DayTabs(model);

            var day = days.Open(Tuesday);

            var tab = (TabItem)days.Tabs.Items.Single();
            Assert.Equal("Tuesday 01/05/2010", ((AttendanceTabHeaderModel)((AttendanceTabHeader)tab.Header).DataContext).HeaderDisplay);
            Assert.Equal(8, day.colAttendanceForDay.Count);
            Assert.DoesNotContain(day.colAttendanceForDay, row => row.Name == "Student Five" || row.Name == "Student Seven");
            // No marks exist for Tuesday yet, so every enrolled row starts with an empty status.
            Assert.All(day.colAttendanceForDay, row => Assert.Equal("", row.AttendanceStatus));

            var newYear = days.Open(new DateTime(2010, 1, 1));
            // The store was emptied before loading, so this mark on New Year's Day comes from
            // loading the database.
            Assert.Equal("P", Running.Row(newYear, "Student One").AttendanceStatus);

            // Reopening Tuesday returns the same model and adds no tab: there are still two tabs,
            // for Tuesday and New Year's Day, and Tuesday's tab is selected again.
            Assert.Same(day, days.Open(Tuesday));
            Assert.Equal(2, days.Tabs.Items.Count);
            Assert.True(tab.IsSelected);

            model.OpenDayCommand.Execute("not a date");
            // A parameter that is not a date leaves the date at Tuesday, the day opened last.
            Assert.Equal(Tuesday, model.AttendanceDate);
            Plugin.Exit(application);
        }

        [Fact]
        public void AMarkIsStoredOncePerRowAndDateAndKeptAcrossARestart()
        {
            var application = Running.StartEmpty();
            var model = Running.LoadDatabase(application);
            var row = Running.Row(new DayTabs(model).Open(Tuesday), "Student Two");

            Running.Mark(row, "T");
            Assert.Equal("T", Running.Row(new DayTabs(model).Open(Tuesday), "Student Two").AttendanceStatus);
            Running.Mark(row, "E");
            // The 2 is the New Year's Day record that loading creates plus a single Tuesday record
            // for Student Two, so the E mark replaced the T mark instead of adding a second
            // record.
            Assert.Equal(2, SterlingService.Current.Database.Query<Attendance, string>().Count);
            Assert.False(row.objAttendanceDayModel.UpdateAttendanceCommand.CanExecute("Student Two"));
            Plugin.Exit(application);

            // Starting again without StartEmpty keeps the files written on exit, and Load Database
            // is not pressed, so the E mark is expected from what the restart reads back.
            application = Plugin.Start<App>();
            Assert.Equal("E", Running.Row(new DayTabs(Running.Model(application)).Open(Tuesday), "Student Two").AttendanceStatus);
            Plugin.Exit(application);
        }

        [Fact]
        public void TheCloseButtonRemovesItsOwnTab()
        {
            var application = Running.StartEmpty();
            var days = new DayTabs(Running.LoadDatabase(application));
            days.Open(Tuesday);
            var first = (TabItem)days.Tabs.Items.Single();
            days.Open(new DateTime(2010, 1, 6));
            var second = days.Tabs.Items.Last();

            ((AttendanceTabHeaderModel)((FrameworkElement)first.Header).DataContext).CloseTabCommand.Execute(null);

            Assert.Same(second, days.Tabs.Items.Single());
            Plugin.Exit(application);
        }
    }
}
