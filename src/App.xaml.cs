using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;

namespace SimpleAttendance
{
    public partial class App : Application
    {
        public App()
        {
            // Handlers are wired before InitializeComponent so a failure while loading the XAML
            // still reaches the error handler.
            this.Startup += this.Application_Startup;
            this.UnhandledException += Application_UnhandledException;

            try
            {
                // Opening the user store first surfaces an IsolatedStorageException when storage
                // is turned off, so the message can be shown.
                using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    this.InitializeComponent();
                }
            }
            catch (IsolatedStorageException)
            {
                MessageBox.Show("You neeed to right-click and enable Isolated Storage to use this application");
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();            
        }

        private static void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Posted to the dispatcher so the message box opens on the UI thread after the handler
            // returns.
            Deployment.Current.Dispatcher.BeginInvoke(() => ReportErrorToDOM(e));
        }

        private static void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
            // Double quotes become single quotes and CRLF pairs, or the bare LF that a stack trace
            // has off Windows, become a literal \n, so the message stays on one line.
            errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n");

            MessageBox.Show(errorMsg);
        }
    }
}
