/*
 * Holds the text a tab header shows and lets the header close its own tab. HeaderDisplay is the
 * text, and CloseTabCommand removes objTabItem from objTabControl. Both references must be set
 * before the command runs, because CloseTab reads them without checks. Each setter raises
 * PropertyChanged only when the value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;

namespace SimpleAttendance
{
    public class AttendanceTabHeaderModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Placeholder text shown until HeaderDisplay is set.
        /// </summary>
        private string _HeaderDisplay = "Friday 1/1/2010";
        private TabItem _objTabItem = null;
        private TabControl _objTabControl = null;
        
        public AttendanceTabHeaderModel()
        {
            CloseTabCommand = new DelegateCommand(CloseTab, CanCloseTab);
        }

        //Commands
        public ICommand CloseTabCommand { get; set; }
        public void CloseTab(object param)
        {
            // Removing the item from the control's Items collection is what closes the tab;
            // CanCloseTab leaves the command enabled for any parameter.
            this.objTabControl.Items.Remove(this.objTabItem);
        }
        private bool CanCloseTab(object param)
        {
            return true;
        }


        public string HeaderDisplay
        {
            get
            {
                return _HeaderDisplay;
            }
            set
            {
                if (this.HeaderDisplay != value)
                {
                    _HeaderDisplay = value;
                    this.NotifyPropertyChanged("HeaderDisplay");
                }
            }
        }
        public TabItem objTabItem
        {
            get
            {
                return _objTabItem;
            }
            set
            {
                if (this.objTabItem != value)
                {
                    _objTabItem = value;
                    this.NotifyPropertyChanged("objTabItem");
                }
            }
        }
        /// <summary>
        /// The control that owns objTabItem; CloseTab removes the item from this control.
        /// </summary>
        public TabControl objTabControl
        {
            get
            {
                return _objTabControl;
            }
            set
            {
                if (this.objTabControl != value)
                {
                    _objTabControl = value;
                    this.NotifyPropertyChanged("objTabControl");
                }
            }
        }

        #region "Event Handlers"
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name, skipping it when no handler is
        /// attached.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
