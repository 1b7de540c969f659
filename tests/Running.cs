using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SimpleAttendance;
using Xunit;

// SterlingService.Current is static and the isolated store is shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimpleAttendance.Tests
{
    /// <summary>
    /// Starts the application as the plug-in does and plays the triggers that MainPage.xaml holds.
    /// </summary>
    internal static class Running
    {
        internal static App StartEmpty()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                foreach (var file in store.GetFileNames())
                {
                    store.DeleteFile(file);
                }
            }
            return Plugin.Start<App>();
        }

        internal static MainPageModel Model(App application)
        {
            return (MainPageModel)((MainPage)application.RootVisual).DataContext;
        }

        /// <summary>
        /// The Load Database button: its command with IsDataLoaded as parameter.
        /// </summary>
        internal static MainPageModel LoadDatabase(App application)
        {
            var model = Model(application);
            model.LoadDatabaseCommand.Execute(model.IsDataLoaded);
            return model;
        }

        internal static AttendanceForDay Row(AttendanceDayModel day, string name)
        {
            return day.colAttendanceForDay.Single(row => row.Name == name);
        }

        /// <summary>
        /// The row's radio button: its status is set, then the row's UpdateAttendanceCommand runs.
        /// </summary>
        internal static void Mark(AttendanceForDay row, string status)
        {
            row.AttendanceStatus = status;
            row.objAttendanceDayModel.UpdateAttendanceCommand.Execute(row);
        }
    }

    /// <summary>
    /// MainPage's tab control with its PropertyChangedTrigger: AddAttendanceToTabControl attached to
    /// the tab control, fired with AttendanceDay bound to MainPageModel.AttendanceDate.
    /// </summary>
    internal sealed class DayTabs
    {
        private readonly AddAttendanceToTabControl action = new AddAttendanceToTabControl();
        private readonly MainPageModel model;

        internal readonly TabControl Tabs = new TabControl();

        internal DayTabs(MainPageModel model)
        {
            this.model = model;
            action.Attach(Tabs);
        }

        /// <summary>
        /// Picks the day on the calendar and returns the model of the selected tab's view.
        /// </summary>
        internal AttendanceDayModel Open(DateTime day)
        {
            model.OpenDayCommand.Execute(day);
            action.AttendanceDay = model.AttendanceDate;
            action.CallInvoke(null);
            return (AttendanceDayModel)((AttendanceDay)Tabs.Items.Cast<TabItem>().Single(tab => tab.IsSelected).Content).DataContext;
        }
    }
}
