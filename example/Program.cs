using System;
using System.Windows;
using SimpleAttendance;

namespace Example
{
    /// <summary>
    /// The start: does the Silverlight plug-in's part for App, says what started and exits the
    /// application, which writes the database to the user's isolated store.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var application = Plugin.Start<App>();
            var rootVisual = (FrameworkElement)application.RootVisual;
            Console.WriteLine("Root visual: " + rootVisual.GetType().Name);
            Console.WriteLine("DataContext: " + rootVisual.DataContext.GetType().Name);
            Console.WriteLine("Database: " + SterlingService.Current.Database.Name);
            Plugin.Exit(application);
        }
    }
}
