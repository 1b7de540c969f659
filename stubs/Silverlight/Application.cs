// Stand-in for the Silverlight 4 runtime, not the runtime itself: the application members this
// project calls, the XAML loading its views rely on, and the plug-in's part that starts and ends
// the application. Nothing is rendered and no binding, converter or trigger in the XAML runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        /// <summary>
        /// The application the plug-in runs; an exception from a dispatched action is raised on it.
        /// </summary>
        internal static Application Running;

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        /// <summary>
        /// What a Silverlight build generates for a view with x:Class: loads the class's XAML.
        /// </summary>
        protected void InitializeComponent()
        {
            Xaml.LoadFor(this);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, resourceLocator);
        }

        internal void RaiseStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void RaiseUnhandledException(Exception exception)
        {
            UnhandledException?.Invoke(this, new ApplicationUnhandledExceptionEventArgs(exception));
        }
    }

    public class StartupEventArgs : EventArgs
    {
        internal StartupEventArgs()
        {
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; private set; }
    }

    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);
        void StopService();
    }

    public interface IApplicationLifetimeAware
    {
        void Starting();
        void Started();
        void Exiting();
        void Exited();
    }

    public class ApplicationServiceContext
    {
        internal ApplicationServiceContext()
        {
        }
    }

    public static class MessageBox
    {
        /// <summary>
        /// There is no window: the text is written as one line to standard output.
        /// </summary>
        public static void Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
        }
    }

    /// <summary>
    /// The plug-in's part: creates the application, starts its lifetime objects and raises
    /// Startup; Exit ends them. An exception that escapes the application's handlers on the way
    /// is raised as Application.UnhandledException, as Silverlight does.
    /// </summary>
    public static class Plugin
    {
        public static T Start<T>() where T : Application, new()
        {
            var application = new T();
            Application.Running = application;
            var context = new ApplicationServiceContext();
            Run(application, () =>
            {
                foreach (var service in application.ApplicationLifetimeObjects.OfType<IApplicationService>())
                {
                    service.StartService(context);
                }
                foreach (var aware in application.ApplicationLifetimeObjects.OfType<IApplicationLifetimeAware>())
                {
                    aware.Starting();
                }
                application.RaiseStartup();
                foreach (var aware in application.ApplicationLifetimeObjects.OfType<IApplicationLifetimeAware>())
                {
                    aware.Started();
                }
            });
            return application;
        }

        public static void Exit(Application application)
        {
            Run(application, () =>
            {
                foreach (var aware in application.ApplicationLifetimeObjects.OfType<IApplicationLifetimeAware>())
                {
                    aware.Exiting();
                }
                foreach (var aware in application.ApplicationLifetimeObjects.OfType<IApplicationLifetimeAware>())
                {
                    aware.Exited();
                }
                foreach (var service in application.ApplicationLifetimeObjects.OfType<IApplicationService>())
                {
                    service.StopService();
                }
            });
            Application.Running = null;
        }

        internal static void Run(Application application, Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                application.RaiseUnhandledException(exception);
            }
        }
    }

    /// <summary>
    /// Reads a view's embedded XAML and applies the root element's property elements whose
    /// children are the project's own types (clr-namespace with no assembly): one child is set,
    /// the children of a list are added. Everything else in the XAML is for the real runtime.
    /// </summary>
    internal static class Xaml
    {
        private const string ClrNamespace = "clr-namespace:";

        internal static void LoadFor(object component)
        {
            var type = component.GetType();
            Load(component, new Uri(string.Format("/{0};component/{1}.xaml", type.Assembly.GetName().Name, type.Name), UriKind.Relative));
        }

        internal static void Load(object component, Uri resourceLocator)
        {
            var parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            var assembly = Assembly.Load(parts[0]);
            XElement root;
            using (var stream = assembly.GetManifestResourceStream(parts[1]))
            {
                root = XElement.Load(stream);
            }

            foreach (var propertyElement in root.Elements().Where(e => e.Name.LocalName.Contains('.')))
            {
                var property = component.GetType().GetProperty(propertyElement.Name.LocalName.Split('.')[1]);
                foreach (var child in propertyElement.Elements())
                {
                    var clrNamespace = child.Name.NamespaceName;
                    if (!clrNamespace.StartsWith(ClrNamespace) || clrNamespace.Contains(';'))
                    {
                        continue;
                    }
                    var value = Activator.CreateInstance(assembly.GetType(clrNamespace.Substring(ClrNamespace.Length) + "." + child.Name.LocalName, true));
                    if (property.GetValue(component) is IList list)
                    {
                        list.Add(value);
                    }
                    else
                    {
                        property.SetValue(component, value);
                    }
                }
            }
        }
    }
}
