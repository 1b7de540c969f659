/*
 * Code-behind for the tab header view: the constructor calls InitializeComponent, which loads the
 * view's XAML only once, guarded by _contentLoaded, and then finds the LayoutRoot grid by name.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SimpleAttendance
{
    public class AttendanceTabHeader : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        internal Grid LayoutRoot;

        private bool _contentLoaded;
        

        /// <summary>
        /// Initializes the component.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            Application.LoadComponent(this, new System.Uri("/SimpleAttendance;component/Views/AttendanceTabHeader.xaml", System.UriKind.Relative));
            this.LayoutRoot = (Grid)this.FindName("LayoutRoot");
        }

        public AttendanceTabHeader()
        {
            this.InitializeComponent();
        }
    }
}
