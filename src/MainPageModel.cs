/*
 * Serves as the main page's view model, with two commands and two notifying properties.
 * LoadDatabaseCommand checks whether the Sterling database holds any Student; if it holds none,
 * the command seeds ten students, ten enrollments and one attendance record, then sets
 * IsDataLoaded. OpenDayCommand converts its parameter to a date and stores it in AttendanceDate.
 * Both properties raise PropertyChanged through NotifyPropertyChanged so bound views can react.
 */
using System.ComponentModel;
using Wintellect.Sterling;
using System;
using System.Windows.Input;

namespace SimpleAttendance
{
    public class MainPageModel : INotifyPropertyChanged
    {
        #region Data Binding

        public MainPageModel()
        {
            LoadDatabaseCommand = new DelegateCommand(LoadDatabase, CanLoadDatabase );
            OpenDayCommand = new DelegateCommand(OpenDay, CanOpenDay);
        }

        private bool _IsDataLoaded = false;

        #region Commands

        public ICommand LoadDatabaseCommand { get; set; }
        /// <summary>
        /// Does nothing once IsDataLoaded is true or when running in a design tool, so running this
        /// command again never queries or seeds the database a second time.
        /// </summary>
        public void LoadDatabase(object param)
        {
            if (!IsDataLoaded && !DesignerProperties.IsInDesignTool )
            {
                LoadData();
            }
            
        }

        /// <summary>
        /// Casts the parameter to bool and inverts it, so true disables the command and false
        /// enables it; a null parameter also disables it.
        /// </summary>
        bool CanLoadDatabase(object param)
        {
            if (param != null)
            {
                return !(bool)param;
            }
            else
            {
                return false;
            }
        }

        public ICommand OpenDayCommand { get; set; }
        /// <summary>
        /// Uses Convert.ToDateTime, so a DateTime or a parsable date string both work; if the
        /// conversion throws, the exception is swallowed and AttendanceDate keeps its old value.
        /// </summary>
        public void OpenDay(object param)
        {
            try
            {
                AttendanceDate = Convert.ToDateTime(param);
                // Raised here even though the setter already notifies on change, so listeners are
                // still told when the same date is opened twice and the setter stays silent.
                NotifyPropertyChanged("AttendanceDate");

            }
            catch { }
        }

        /// <summary>
        /// Enabled only for a non-null parameter outside a design tool.
        /// </summary>
        bool CanOpenDay(object param)
        {
            if (param != null && !DesignerProperties.IsInDesignTool ) 
            { 
                return true; 
            }
            else 
            { 
                return false; 
            }
        }

        #endregion
        #region Data Load

        /// <summary>
        /// Seeds only when the Student table is empty, so existing data is not overwritten;
        /// IsDataLoaded becomes true either way.
        /// </summary>
        public void LoadData()
        {
            bool isLoaded = false;

            // The loop stops at the first key and serves only as a check that at least one Student
            // exists.
            foreach (var key in SterlingService.Current.Database.Query<Student, int>())
            {
                isLoaded = true;
                break;
            }

            if (!isLoaded)
            {
                SetupData();
            }
            IsDataLoaded = true;
        }


        /// <summary>
        /// Saves students with ids 1 to 10, one enrollment per student with matching ids and start
        /// and stop dates in early 2010, and one attendance record for enrollment 1.
        /// </summary>
        private void SetupData()
        {
            var StudentList = new System.Collections.Generic.List<Student>()
            {
                    new Student() { StudentId = 1, Name = "Student One"},
                    new Student() { StudentId = 2, Name = "Student Two"},
                    new Student() { StudentId = 3, Name = "Student Three"},
                    new Student() { StudentId = 4, Name = "Student Four"},
                    new Student() { StudentId = 5, Name = "Student Five"},
                    new Student() { StudentId = 6, Name = "Student Six"},
                    new Student() { StudentId = 7, Name = "Student Seven"},
                    new Student() { StudentId = 8, Name = "Student Eight"},
                    new Student() { StudentId = 9, Name = "Student Nine"},
                    new Student() { StudentId = 10, Name = "Student Ten"}

            };

            foreach (var stud in StudentList)
            {
                SterlingService.Current.Database.Save<Student>(stud);
            }

            var EnrollmentList = new System.Collections.Generic.List<Enrollment>()
            {
                    new Enrollment{ EnrollmentId = 1, StudentId = 1, StartDate = new DateTime(2010,1,1), StopDate = new DateTime(2010,2,1) },
                    new Enrollment{ EnrollmentId = 2, StudentId = 2, StartDate = new DateTime(2010,1,1), StopDate = new DateTime(2010,2,11) },
                    new Enrollment{ EnrollmentId = 3, StudentId = 3, StartDate = new DateTime(2010,1,3), StopDate = new DateTime(2010,2,1) },
                    new Enrollment{ EnrollmentId = 4, StudentId = 4, StartDate = new DateTime(2010,1,3), StopDate = new DateTime(2010,2,1) },
                    new Enrollment{ EnrollmentId = 5, StudentId = 5, StartDate = new DateTime(2010,1,10), StopDate = new DateTime(2010,2,15) },
                    new Enrollment{ EnrollmentId = 6, StudentId = 6, StartDate = new DateTime(2010,1,3), StopDate = new DateTime(2010,2,1) },
                    new Enrollment{ EnrollmentId = 7, StudentId = 7, StartDate = new DateTime(2010,1,22), StopDate = new DateTime(2010,2,1) },
                    new Enrollment{ EnrollmentId = 8, StudentId = 8, StartDate = new DateTime(2010,1,1), StopDate = new DateTime(2010,2,1) },
                    new Enrollment{ EnrollmentId = 9, StudentId = 9, StartDate = new DateTime(2010,1,1), StopDate = new DateTime(2010,2,1) },
                    new Enrollment{ EnrollmentId = 10, StudentId = 10, StartDate = new DateTime(2010,1,1), StopDate = new DateTime(2010,2,1) }
            };

            foreach (var enr in EnrollmentList )
            {
                SterlingService.Current.Database.Save<Enrollment>(enr);
            }

            // The key is the enrollment id, a hyphen and the date's tick count, for example "1-"
            // followed by the ticks of 1 January 2010. It is also the table's primary key, so any
            // record for the same enrollment and date gets the same key.
            SterlingService.Current.Database.Save<Attendance>(
                new Attendance 
                { 
                    AttendanceKey = string.Format("{0}-{1}", "1", (new DateTime(2010 ,1,1).Ticks)),
                    EnrollmentId = 1,
                    AttendanceDate = new DateTime(2010,1,1),
                    AttendanceStatus = "P"

                });

        }

        #endregion

        #region Properties

        public bool IsDataLoaded
        {
            get
            {
                return _IsDataLoaded;
            }
            private set
            {
                // Notifies only on a real change, so setting the same value twice raises no event.
                if (IsDataLoaded != value)
                {
                    _IsDataLoaded = value;
                    NotifyPropertyChanged("IsDataLoaded");
                }
            }
        }

        private DateTime? _AttendanceDate = null;
        public DateTime?  AttendanceDate
        {
            get
            {
                return _AttendanceDate;
            }
            set
            {
                if (AttendanceDate != value)
                {
                    _AttendanceDate = value;
                    NotifyPropertyChanged("AttendanceDate");
                }
            }
        }

        #endregion

        #endregion
        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string info)
        {
            // With no subscribers the event field is null, so this check avoids a
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }

    public class StudentOverview
    {
        public int StudentId { get; set; }
        public string Name { get; set; }
        public int P { get; set; }
        public int T { get; set; }
        public int E { get; set; }
        public int U { get; set; }
    }
}
