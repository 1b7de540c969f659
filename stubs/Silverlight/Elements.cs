// Stand-in for the Silverlight 4 runtime, not the runtime itself: the element, control,
// converter, dispatcher and designer members this project calls. There is no element tree, no
// layout and no rendering.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : null;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            values[dp] = value;
        }
    }

    public class DependencyProperty
    {
        private DependencyProperty()
        {
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty();
        }
    }

    public class PropertyMetadata
    {
    }

    public class UIElement : DependencyObject
    {
    }

    public class FrameworkElement : UIElement
    {
        public object DataContext { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// No element tree is built, so no named element is found.
        /// </summary>
        public object FindName(string name)
        {
            return null;
        }
    }

    public class Deployment
    {
        private Deployment()
        {
        }

        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();

        /// <summary>
        /// There is one thread and no other: every caller is on the UI thread.
        /// </summary>
        public bool CheckAccess()
        {
            return true;
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal Dispatcher()
        {
        }

        /// <summary>
        /// There is no message loop, so the action runs at once; an exception it throws is raised
        /// as Application.UnhandledException, as Silverlight does.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            if (Application.Running == null)
            {
                action();
            }
            else
            {
                Plugin.Run(Application.Running, action);
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        /// <summary>
        /// What a Silverlight build generates for a view with x:Class: loads the class's XAML.
        /// </summary>
        protected void InitializeComponent()
        {
            Xaml.LoadFor(this);
        }
    }

    public class Grid : FrameworkElement
    {
    }

    public class TabControl : FrameworkElement
    {
        public TabControl()
        {
            Items = new ItemCollection(this);
        }

        public ItemCollection Items { get; private set; }
    }

    public sealed class ItemCollection : Collection<object>
    {
        private readonly TabControl owner;

        internal ItemCollection(TabControl owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            if (item is TabItem tab)
            {
                tab.TabControl = owner;
            }
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is TabItem tab)
            {
                tab.TabControl = null;
            }
            base.RemoveItem(index);
        }
    }

    public class TabItem : FrameworkElement
    {
        private bool isSelected;

        internal TabControl TabControl;

        public object Header { get; set; }

        public object Content { get; set; }

        /// <summary>
        /// A TabControl has one selected item: selecting a tab unselects the others.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                if (value && TabControl != null)
                {
                    foreach (var other in TabControl.Items.OfType<TabItem>().Where(t => t != this))
                    {
                        other.isSelected = false;
                    }
                }
            }
        }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        /// <summary>
        /// There is no designer here: the code always runs as the application.
        /// </summary>
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
