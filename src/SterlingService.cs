/*
 * Hosts a Sterling database engine as a Silverlight application service. StartService creates the
 * engine and publishes this instance as Current. Starting then activates the engine, registers
 * AttendanceDatabase and exposes it as Database. At Exited the engine is disposed and dropped.
 * StartService and Starting return early in the design tool, so Current and Database stay unset
 * there.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Wintellect.Sterling;

namespace SimpleAttendance
{
    public sealed class SterlingService : IApplicationService, IApplicationLifetimeAware, IDisposable
    {
        public const long KILOBYTE = 1024L;
        public const long MEGABYTE = KILOBYTE * 1024L;
        /// <summary>
        /// QUOTA works out to 100 × 1024 × 1024 = 104,857,600 bytes.
        /// </summary>
        public const long QUOTA = MEGABYTE * 100;
        private SterlingEngine _engine;
        public void Starting()
        {
            if (DesignerProperties.IsInDesignTool) return;
            _engine.Activate();
            this.Database = _engine.SterlingDatabase.RegisterDatabase<AttendanceDatabase>();
        }
        public static SterlingService Current { get; private set; }

        public ISterlingDatabaseInstance Database { get; private set; }

        public void StartService(ApplicationServiceContext context)
        {
            if (DesignerProperties.IsInDesignTool) return;

            _engine = new SterlingEngine();
            Current = this;
        }

        public void StopService()
        {
        }

        /// <summary>
        /// The action runs at once when called on the UI thread; otherwise it is queued on the
        /// dispatcher and may run after this method returns.
        /// </summary>
        public static void ExecuteOnUIThread(Action action)
        {
            if (!Deployment.Current.CheckAccess())
            {
                Deployment.Current.Dispatcher.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        public void Started()
        {
        }

        public void Exiting()
        {
            if (DesignerProperties.IsInDesignTool) return;

        }

        public void Exited()
        {
            this.Dispose();
            _engine = null;
        }

        public event EventHandler RebuildRequested;
        
        public void RequestRebuild()
        {
            if (this.RebuildRequested != null)
            {
                this.RebuildRequested(this, EventArgs.Empty);
            }
        }
        public void Dispose()
        {
            if (_engine != null) _engine.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
