/*
 * Code-behind for the root page, whose constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SimpleAttendance
{
    public partial class MainPage : UserControl    
    {
        public MainPage()
        {
            InitializeComponent();            
        }
    }
}
