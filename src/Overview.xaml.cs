/*
 * Code-behind for the overview content, which only loads its XAML.
 */
using System.Windows.Controls;

namespace SimpleAttendance
{
    public partial class Overview : UserControl
    {
        public Overview()
        {
            InitializeComponent();
        }
    }
}
