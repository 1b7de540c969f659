/*
 * Tests that start the application through the Running and Plugin helpers, check the main page's
 * model and the registered database, seed data with the load command, and check how an exception
 * thrown on the dispatcher is printed to the console. Each test starts the application and exits
 * it at its end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Xunit;

namespace SimpleAttendance.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainPageOverTheRegisteredDatabaseAndKeepsItAcrossARestart()
        {
            var application = Running.StartEmpty();

            Assert.IsType<MainPageModel>(((MainPage)application.RootVisual).DataContext);
            Assert.Equal("Type Database", SterlingService.Current.Database.Name);
            Running.LoadDatabase(application);
            Plugin.Exit(application);

            // Plugin.Start<App>() is used for the restart rather than StartEmpty, so the ten
            // students saved before the exit are expected to remain.
            application = Plugin.Start<App>();
            Assert.Equal(10, SterlingService.Current.Database.Query<Student, int>().Count);
            Plugin.Exit(application);
        }

        [Fact]
        public void LoadDatabaseSeedsAnEmptyStoreOnceThenIsDisabled()
        {
            var application = Running.StartEmpty();
            var model = Running.Model(application);
            var database = SterlingService.Current.Database;
            // The command is given IsDataLoaded as its parameter; before loading, it can run.
            Assert.True(model.LoadDatabaseCommand.CanExecute(model.IsDataLoaded));

            model.LoadDatabaseCommand.Execute(model.IsDataLoaded);

            Assert.Equal(10, database.Query<Student, int>().Count);
            Assert.Equal(10, database.Query<Enrollment, int>().Count);
            var mark = database.Query<Attendance, string>().Single().LazyValue.Value;
            // The attendance key is the enrollment id, a dash and the ticks of the date, so the
            // expected value is "1-" followed by the ticks of 1 January 2010.
            Assert.Equal(string.Format("1-{0}", new DateTime(2010, 1, 1).Ticks), mark.AttendanceKey);
            Assert.Equal(1, mark.EnrollmentId);
            Assert.Equal("P", mark.AttendanceStatus);
            Assert.True(model.IsDataLoaded);
            Assert.False(model.LoadDatabaseCommand.CanExecute(model.IsDataLoaded));
            Assert.False(model.LoadDatabaseCommand.CanExecute(null));

            // A stored student is not seeded again, so a change to it stays.
            database.Save(new Student { StudentId = 1, Name = "Renamed" });
            // A fresh model is passed false, so the command runs a second time; the student count
            // staying at 10 shows nothing is duplicated.
            new MainPageModel().LoadDatabaseCommand.Execute(false);
            Assert.Equal("Renamed", database.Load<Student>(1).Name);
            Assert.Equal(10, database.Query<Student, int>().Count);
            Plugin.Exit(application);
        }

        [Fact]
        public void AnUnhandledExceptionIsReportedOnOneLine()
        {
            var application = Running.StartEmpty();
            var output = new StringWriter();
            var standardOutput = Console.Out;
            // Console output is captured in the writer, and the finally block restores the
            // original writer even if the call throws.
            Console.SetOut(output);
            try
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("Say \"hi\"\r\nagain"); });
            }
            finally
            {
                Console.SetOut(standardOutput);
            }
            Plugin.Exit(application);

            // Empty entries are dropped, so a trailing newline does not count; exactly one line
            // must remain. In it, the double quotes appear as single quotes and the CR LF as a
            // literal \n.
            var report = Assert.Single(output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
            Assert.StartsWith("Say 'hi'\\nagain", report);
        }
    }
}
