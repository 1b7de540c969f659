/*
 * Defines a trigger action that opens a tab on a TabControl for the date in AttendanceDay. Invoke
 * looks for a tab whose Tag holds that date's tick count as a string and selects it. If no tab
 * matches, AddTabToTabControl builds one with an AttendanceDay control as content and an
 * AttendanceTabHeader as header, gives it the same tag and selects it. OnAttached must run first,
 * because it stores the TabControl that both methods use.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace SimpleAttendance
{
    [Description("Adds te Attendnace conrol to a Tab Control")]
    public class AddAttendanceToTabControl : TargetedTriggerAction<TabControl>
    {
        /// <summary>
        /// Registered as a dependency property so the date can be bound; a null value makes Invoke
        /// do nothing.
        /// </summary>
        public static readonly DependencyProperty AttendanceDayProperty = DependencyProperty.Register("AttendanceDay", typeof(DateTime?), typeof(AddAttendanceToTabControl), null);

        private TabControl objTabControl;

        public DateTime? AttendanceDay
        {
            get
            {
                return (DateTime?)GetValue(AttendanceDayProperty);
            }
            set
            {
                SetValue(AttendanceDayProperty, value);

            }
        }
        
        protected override void OnAttached()
        {
            base.OnAttached();
            objTabControl = (TabControl)AssociatedObject;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        protected override void Invoke(object parameter)
        {
            if (AttendanceDay != null )
            {
                // Matches on the exact tick count, so the same date with a different time of day
                // gets its own tab; tabs whose Tag is not a string never match.
                var tabItem = (from Tabs in objTabControl.Items.Cast<TabItem>()
                         where (Tabs.Tag  as string)  == AttendanceDay.Value.Ticks.ToString()
                         select Tabs).FirstOrDefault();

                if (tabItem == null)
                {
                    AddTabToTabControl();
                }
                else
                {
                    tabItem.IsSelected = true; 
                }
            }
        }

        private  void AddTabToTabControl()
        {
            var objTabItem = new TabItem();

            var objAttendanceDay = new AttendanceDay();
            var objAttendanceDayModel = (AttendanceDayModel)objAttendanceDay.DataContext;
            objAttendanceDayModel.SetDateCommand.Execute(AttendanceDay);

            var objTabHeader = new AttendanceTabHeader();
            var objTabHeaderModel = (AttendanceTabHeaderModel)objTabHeader.DataContext;
            // Gives, for example, "Friday 1/1/2010" for 1 January 2010 under a US short date
            // format.
            objTabHeaderModel.HeaderDisplay = string.Format("{0} {1}", AttendanceDay.Value.DayOfWeek.ToString(), AttendanceDay.Value.ToShortDateString());
            objTabHeaderModel.objTabControl = objTabControl;
            objTabHeaderModel.objTabItem = objTabItem;

            // Must be the same tick string that Invoke compares against, or a later trigger for
            // this date would add a duplicate tab.
            objTabItem.Tag = AttendanceDay.Value.Ticks.ToString();
            objTabItem.Header = objTabHeader;
            objTabItem.Content = objAttendanceDay;

            objTabControl.Items.Add(objTabItem);
            objTabItem.IsSelected = true;
            
        }
    }
}
