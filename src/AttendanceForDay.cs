/*
 * Holds one student's attendance row for binding. It carries ids, a key, a display name, a link to
 * an AttendanceDayModel, and a status string whose setter raises PropertyChanged so bound controls
 * refresh.
 */
using System.ComponentModel;


namespace SimpleAttendance
{
    public class AttendanceForDay : INotifyPropertyChanged
    {
        private string _AttendanceStatus;
        public int EnrollmentId { get; set; }
        public int StudentId { get; set; }
        public string AttendanceKey { get; set; }

        public string Name { get; set; }

        public AttendanceDayModel objAttendanceDayModel { get; set; }
        public string AttendanceStatus
        {
            get
            {
                return _AttendanceStatus;
            }
            set
            {
                // Compares through the getter and returns early on an equal string, so assigning
                // an unchanged status raises no event.
                if (AttendanceStatus == value) return;
                _AttendanceStatus = value;
                NotifyPropertyChanged("AttendanceStatus");
            }
        }

        #region Implementation of PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
