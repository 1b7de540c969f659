/*
 * Builds the attendance sheet for one day from a Sterling database. SetDate stores the chosen date
 * and calls LoadData. If any Student exists, LoadData reads every student and enrollment into
 * observable collections and rebuilds colAttendanceForDay. Each row pairs a student with an
 * enrollment whose date range covers the day, and carries a key made from the enrollment id and
 * the day's ticks, plus any saved status. UpdateAttendance takes one such row back from the view
 * and writes its status, creating the Attendance record on the first save.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SimpleAttendance
{
    public class AttendanceDayModel : INotifyPropertyChanged
    {
        private bool _IsDataLoaded = false;
        /// <summary>
        /// Starting date used until SetDate runs; GetAttendanceForDay filters enrollments and
        /// builds row keys from this value.
        /// </summary>
        private DateTime _AttendanceDate = new DateTime(2010, 1, 1);
        private ObservableCollection<Student> _Students = new ObservableCollection<Student>();
        private ObservableCollection<Enrollment> _Enrollments = new ObservableCollection<Enrollment>();
        /// <summary>
        /// Rows bound to the view; GetAttendanceForDay clears and refills them, and each row gets a
        /// back-reference to this model.
        /// </summary>
        private ObservableCollection<AttendanceForDay> _colAttendanceForDay = new ObservableCollection<AttendanceForDay>();

        public AttendanceDayModel()
        {
            // Both commands are created here, so the view can bind to them as soon as the model
            // exists.
            SetDateCommand = new DelegateCommand(SetDate, CanSetDate);
            UpdateAttendanceCommand = new DelegateCommand(UpdateAttendance, CanUpdateAttendance);
        }

        //Commands
        public ICommand SetDateCommand { get; set; }
        public void SetDate(object param)
        {
            // The parameter must be a boxed DateTime; any other type makes this cast throw
            // InvalidCastException.
            this.AttendanceDate = (DateTime) param;
            // Runs after the date is set because LoadData builds the rows and their keys from
            // AttendanceDate.
            this.LoadData();
        }
        private bool CanSetDate(object param)
        {
            return true;
        }

        public ICommand UpdateAttendanceCommand { get; set; }
        public void UpdateAttendance(object param)
        {
            AttendanceForDay objAFD = (AttendanceForDay)param;
            // Looking the key up first means a second save for the same enrollment and day updates
            // the stored record instead of creating another.
            Attendance objA =
            SterlingService.Current.Database.Load<Attendance>(objAFD.AttendanceKey);
            if (objA == null)
            {
                // First save for this row: the record copies the row's key, enrollment id and
                // status, and takes the model's current date.
                objA = new Attendance();
                objA.AttendanceKey = objAFD.AttendanceKey;
                objA.AttendanceDate = this.AttendanceDate;
                objA.EnrollmentId = objAFD.EnrollmentId;
                objA.AttendanceStatus = objAFD.AttendanceStatus;
                SterlingService.Current.Database.Save<Attendance>(objA);
                // Flush pushes the saved record to storage right after the save.
                SterlingService.Current.Database.Flush();
            }
            else
            {
                // Existing record: only the status changes; the key, date and enrollment stay as
                // first stored.
                objA.AttendanceStatus = objAFD.AttendanceStatus;
                SterlingService.Current.Database.Save<Attendance>(objA);
                SterlingService.Current.Database.Flush();
            }
            
        }
        private bool CanUpdateAttendance(object param)
        {
            // Enables the command only for an AttendanceForDay parameter, which keeps the cast in
            // UpdateAttendance from failing.
            if (param as AttendanceForDay != null)
            {
                return true;
            }
            else
                return false;
        }

        public void LoadData()
        {
            bool blnDataExists = false;
            // This first pass only tests whether any Student key exists, stopping at the first
            // one.
            foreach (var objStudentKey in SterlingService.Current.Database.Query<Student, int>())
            {
                blnDataExists = true;
                break;
            }

            // With no students nothing is loaded, IsDataLoaded stays false and the existing rows
            // are left as they were.
            if (blnDataExists == true)
            {
                foreach (var objStudentKey in SterlingService.Current.Database.Query<Student, int>())
                {
                    // LazyValue.Value loads the full Student behind each key.
                    Students.Add(objStudentKey.LazyValue.Value);
                }

                foreach (var objEnrollmentKey in SterlingService.Current.Database.Query<Enrollment, int>())
                {
                    Enrollments.Add(objEnrollmentKey.LazyValue.Value); 
                }

                this.IsDataLoaded = true;

                // Runs last because the row query reads the Students and Enrollments just filled.
                this.GetAttendanceForDay();
            }
        }

        private void GetAttendanceForDay()
        {
            colAttendanceForDay.Clear();
            // Pairs every enrollment with every student; the next query keeps only the matching
            // pairs.
            var rslts =
            from Enrollment in Enrollments
            from Student in Students
            select new { Enrollment, Student };

            // Keeps pairs whose student ids match and whose enrollment range covers the day,
            // inclusive at both ends: an enrollment from the 1st to the 31st matches on both the
            // 1st and the 31st.
            var rslts2 =
            from objEnrollmentStudent in rslts
            where objEnrollmentStudent.Enrollment.StudentId == objEnrollmentStudent.Student.StudentId
            where objEnrollmentStudent.Enrollment.StartDate <= AttendanceDate
            where objEnrollmentStudent.Enrollment.StopDate >= AttendanceDate
            select new { objEnrollmentStudent.Enrollment, objEnrollmentStudent.Student };

            var Final =
            from rs2 in rslts2
            select new AttendanceForDay
            {
                // The key is the enrollment id, a dash, then the day's tick count, so enrollment 7
                // gives "7-" followed by the ticks; UpdateAttendance loads the stored record by
                // this key.
                AttendanceKey = string.Format("{0}-{1}", rs2.Enrollment.EnrollmentId, 
                                              this.AttendanceDate.Ticks.ToString()),
                AttendanceStatus = AttendanceDayModel.GetAttendanceStatus(rs2.Enrollment.EnrollmentId, 
                                                                 this.AttendanceDate),
                EnrollmentId = rs2.Enrollment.EnrollmentId,
                Name = rs2.Student.Name,
                StudentId = rs2.Student.StudentId
            };
            
            // Final is a deferred query; enumerating it here runs GetAttendanceStatus once for
            // each row, one index lookup per row.
            foreach (AttendanceForDay objAFD in Final)
            {
                // Each row keeps a reference back to this model.
                objAFD.objAttendanceDayModel = this;
                colAttendanceForDay.Add(objAFD);
            }
        }

        public bool IsDataLoaded
        {
            get
            {
                return _IsDataLoaded;
            }
            // The setter is private, so only this class changes the flag; it is set only after
            // students and enrollments have loaded.
            private set
            {
                if (this.IsDataLoaded != value)
                {
                    _IsDataLoaded = value;
                    this.NotifyPropertyChanged("IsDataLoaded");
                }
            }
        }
        public DateTime AttendanceDate
        {
            get
            {
                return _AttendanceDate;
            }
            private set
            {
                if (this.AttendanceDate != value)
                {
                    _AttendanceDate = value;
                    this.NotifyPropertyChanged("AttendanceDate");
                }
            }
        }
        public ObservableCollection<Student> Students
        {
            get
            {
                return _Students;
            }
            private set
            {
                if (this.Students != value)
                {
                    _Students = value;
                    this.NotifyPropertyChanged("Students");
                }
            }
        }
        public ObservableCollection<Enrollment> Enrollments
        {
            get
            {
                return _Enrollments;
            }
            private set
            {
                if (this.Enrollments != value)
                {
                    _Enrollments = value;
                    this.NotifyPropertyChanged("Enrollments");
                }
            }
        }
        public ObservableCollection<AttendanceForDay> colAttendanceForDay
        {
            get
            {
                return _colAttendanceForDay;
            }
            set
            {
                if (this.colAttendanceForDay != value)
                {
                    _colAttendanceForDay = value;
                    this.NotifyPropertyChanged("colAttendanceForDay");
                }
            }
        }
        
        /// <summary>
        /// Scans the Sterling index keyed by enrollment id and date for the first entry that
        /// matches both. It then loads that record to read its status; with no match it returns an
        /// empty status.
        /// </summary>
        private static string GetAttendanceStatus(int EnrollmentId, DateTime AttendanceDate)
        {
            Wintellect.Sterling.Indexes.TableIndex<Attendance, Tuple<int, DateTime>, string> objAttendanceIndex =
            SterlingService.Current.Database.Query<Attendance, int, DateTime, string>(AttendanceDatabase.ATTENDANCE_ENROLLMENTIDANDDATE).
            Where(objIndex => objIndex.Index.Item1 == EnrollmentId).Where(objIndex => objIndex.Index.Item2 == AttendanceDate).FirstOrDefault();
            if (objAttendanceIndex != null)
            {
                return objAttendanceIndex.LazyValue.Value.AttendanceStatus;
            }
            else
            {
                return "";
            }
        }
        #region "Event Handlers"
        public event PropertyChangedEventHandler PropertyChanged;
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
