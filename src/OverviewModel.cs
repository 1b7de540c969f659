/*
 * Builds per-student attendance totals from the Sterling database for binding.
 * ComputeTotalsCommand runs ComputeTotals, which outside a design tool calls LoadData. LoadData
 * reads every Student, Enrollment and Attendance into the observable collections and then fills
 * colStudentOverview with one StudentOverview per student, holding counts of P, T, E and U
 * statuses. The collections are cleared and refilled in place rather than replaced, so bound views
 * keep the same instances and see changes through collection notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace SimpleAttendance
{
    public class OverviewModel : INotifyPropertyChanged
    {

        #region Observable Properties

        /// <summary>
        /// Each collection is created once here, and LoadData clears and refills these same
        /// instances.
        /// </summary>
        private ObservableCollection<StudentOverview> _colStudentOverview = new ObservableCollection<StudentOverview>();
        private ObservableCollection<Student> _Students = new ObservableCollection<Student>();
        private ObservableCollection<Enrollment> _Enrollments = new ObservableCollection<Enrollment>();
        private ObservableCollection<Attendance> _colAttendance = new ObservableCollection<Attendance>();
        private MainPageModel _MainPageModelVM = null;
        public MainPageModel MainPageModelVM
        {
            get
            {
                return _MainPageModelVM;
            }
            set
            {
                // Skips the assignment and the notification when the same value is assigned again.
                if (MainPageModelVM == value) return;
                _MainPageModelVM = value;
                NotifyPropertyChanged("MainPageModelVM");
            }
        }
        public ObservableCollection<StudentOverview> colStudentOverview
        {
            get
            {
                return _colStudentOverview;
            }
            private set
            {
                // LoadData never calls this setter; it clears the existing collection instead, so
                // bindings stay attached to one instance.
                if (colStudentOverview == value) return;
                _colStudentOverview = value;
                NotifyPropertyChanged("colStudentOverview");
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
                if (Students == value) return;
                _Students = value;
                NotifyPropertyChanged("Students");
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
                if (Enrollments == value) return;
                _Enrollments = value;
                NotifyPropertyChanged("Enrollments");
            }
        }
        public ObservableCollection<Attendance> colAttendance
        {
            get
            {
                return _colAttendance;
            }
            set
            {
                // Assigning a different collection here replaces the instance that LoadData later
                // clears and fills, and raises PropertyChanged so bindings switch to it.
                if (colAttendance == value) return;
                _colAttendance = value;
                NotifyPropertyChanged("colAttendance");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Computes the attendance totals
        /// </summary>
        public ICommand ComputeTotalsCommand { get; set; }

        #endregion

        #region Ctors

        /// <summary>
        /// .Ctor
        /// </summary>
        public OverviewModel()
        {
            // CanComputeTotals always returns true, so the first CanExecute call flips
            // DelegateCommand's cached false to true and raises CanExecuteChanged once; later
            // calls raise nothing.
            ComputeTotalsCommand = new DelegateCommand(ComputeTotals, CanComputeTotals);
        }

        public void ComputeTotals(object param)
        {
            // In a design tool the database is not read and the collections are left as they are.
            if (!DesignerProperties.IsInDesignTool)
            {
                LoadData();
            }
        }

        private bool CanComputeTotals(object param)
        {
            return true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// If the Student table is empty, this returns before clearing anything, so collections and
        /// totals from a previous call stay in place.
        /// </summary>
        public void LoadData()
        {
            // If the data hasn't been created, don't do anything here

            bool blnDataExists = false;
            // One result is enough to show the table is not empty, so the loop breaks at once
            // instead of reading every student.
            foreach (var q in SterlingService.Current.Database.Query<Student, int>())
            {
                blnDataExists = true;
                break;
            }
            if (blnDataExists)
            {
                #region Clear collections
                // Cleared before reloading so that running ComputeTotals again does not append
                // duplicates.
                Students.Clear();
                Enrollments.Clear();
                colAttendance.Clear();
                colStudentOverview.Clear();
                #endregion

                #region Load the data

                // Students
                foreach (var q in SterlingService.Current.Database.Query<Student, int>())
                {
                    // LazyValue.Value yields the stored Student for each key the query returns.
                    Students.Add(q.LazyValue.Value);
                }

                // Enrollment
                foreach (var q in SterlingService.Current.Database.Query<Enrollment, int>())
                {
                    Enrollments.Add(q.LazyValue.Value);
                }

                // Attendance
                foreach (var q in SterlingService.Current.Database.Query<Attendance, string>())
                {
                    // Attendance is queried with a string key, unlike the int keys of Student and
                    // Enrollment.
                    colAttendance.Add(q.LazyValue.Value);
                }
                #endregion

                #region Create StudentOverview List
                // Compute totals for each student
                // A status code other than P, T, E or U is counted in none of the four totals.
                var ttls = from Student
                           in Students
                           select new StudentOverview()
                           {
                               #region Student info
                               // Each count pairs every enrollment with every attendance record
                               // and keeps pairs whose enrollment belongs to this student and
                               // whose EnrollmentId matches the record's. It then counts those
                               // with the given status, compared as an exact, case-sensitive
                               // string. Example: student 7 with enrollment 3, and records for
                               // enrollment 3 marked P, P and T, gives P=2, T=1, E=0, U=0. A
                               // record whose EnrollmentId matches two enrollments of the same
                               // student is counted twice.
                               StudentId = Student.StudentId,
                               Name = Student.Name,
                               #endregion

                               #region Present Count
                               // Count Present on any day
                               P = (from objEnrollmentAttendance
                                   in (from Enrollment
                                       in Enrollments
                                       from objAttendance in colAttendance
                                       select new { objEnrollment = Enrollment, objAttendance = objAttendance })
                                          .Where(d => d.objEnrollment.StudentId == Student.StudentId)
                                          .Where(d => d.objEnrollment.EnrollmentId == d.objAttendance.EnrollmentId)
                                          .Where(d => d.objAttendance.AttendanceStatus == "P")
                                    select objEnrollmentAttendance).Count()



                               ,
                               #endregion

                               #region Tardy Count
                               // Count Tardy on any day
                               T = (from objEnrollmentAttendance
                                   in (from Enrollment
                                       in Enrollments
                                       from objAttendance in colAttendance
                                       select new { objEnrollment = Enrollment, objAttendance = objAttendance })
                                          .Where(d => d.objEnrollment.StudentId == Student.StudentId)
                                          .Where(d => d.objEnrollment.EnrollmentId == d.objAttendance.EnrollmentId)
                                          .Where(d => d.objAttendance.AttendanceStatus == "T")



                                    select objEnrollmentAttendance).Count()




                               ,
                               #endregion

                               #region Excused Count
                               // Count Excused on any day
                               E = (from objEnrollmentAttendance
                                   in (from Enrollment
                                       in Enrollments
                                       from objAttendance in colAttendance
                                       select new { objEnrollment = Enrollment, objAttendance = objAttendance })
                                          .Where(d => d.objEnrollment.StudentId == Student.StudentId)
                                          .Where(d => d.objEnrollment.EnrollmentId == d.objAttendance.EnrollmentId)
                                          .Where(d => d.objAttendance.AttendanceStatus == "E")



                                    select objEnrollmentAttendance).Count()




                               ,
                               #endregion

                               #region Unexcused Count
                               // Count Unexcused on any day
                               U = (from objEnrollmentAttendance
                                   in (from Enrollment
                                       in Enrollments
                                       from objAttendance in colAttendance
                                       select new { objEnrollment = Enrollment, objAttendance = objAttendance })
                                          .Where(d => d.objEnrollment.StudentId == Student.StudentId)
                                          .Where(d => d.objEnrollment.EnrollmentId == d.objAttendance.EnrollmentId)
                                          .Where(d => d.objAttendance.AttendanceStatus == "U")
                                     select objEnrollmentAttendance).Count()
                               #endregion



                           };
                // The query is lazy, so nothing is counted until this loop enumerates ttls, after
                // all three collections are filled. Each of the four counts scans every enrollment
                // and attendance pair once per student.
                foreach (var objStudentOverview in ttls)
                {
                    // Adding one at a time raises one collection change per student for bound
                    // views.
                    colStudentOverview.Add(objStudentOverview);
                }
                #endregion
            }

        }
        #endregion

        #region Implementation of PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed must match the property name exactly for bindings to refresh.
        /// </summary>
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
