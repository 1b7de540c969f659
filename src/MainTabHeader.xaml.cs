/*
 * Code-behind for the tab header control, which just loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SimpleAttendance
{
    public partial class MainTabHeader : UserControl
    {
        public MainTabHeader()
        {
            InitializeComponent();
        }
    }
}
