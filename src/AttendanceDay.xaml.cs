/*
 * Code-behind for the AttendanceDay user control; its constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SimpleAttendance
{
    public partial class AttendanceDay : UserControl
    {
        public AttendanceDay()
        {
            InitializeComponent();
        }
    }
}
