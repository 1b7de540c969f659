/*
 * Each time its trigger fires, this behavior appends a new tab to the TabControl it is attached
 * to. The tab's header is a new MainTabHeader and its content is a fresh Overview. OnAttached has
 * to run first, because it caches the control that Invoke later adds the tab to.
 */
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.ComponentModel;

namespace SimpleAttendance
{
    [Description("Adds the OverView conrol to a Tab Control")]
    public class AddOverviewToTabControl : TargetedTriggerAction<TabControl>
    {
        TabControl objTabControl;

        protected override void OnAttached()
        {
            base.OnAttached();

            // The cast throws if the behavior is attached to anything other than a TabControl.
            objTabControl = (TabControl)this.AssociatedObject;
        }

        protected override void OnDetaching()
        {
            // If there are resources you need to release, this is the place to do it
            base.OnDetaching();
        }
        protected override void Invoke(object parameter)
        {
            this.AddTabToTabControl();
        }

        private void AddTabToTabControl()
        {
            TabItem MainTab = new TabItem();

            MainTabHeader TabHeader = new MainTabHeader();

            Overview TabContent = new Overview();
            MainTab.Header = TabHeader;

            MainTab.Content = TabContent;
            objTabControl.Items.Add(MainTab);
        }
    }
}
