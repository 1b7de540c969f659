/*
 * Holds one enrollment as plain data: its id, the student it belongs to, and start and stop dates.
 * OverviewModel links attendance records to students through it by matching an attendance
 * EnrollmentId to EnrollmentId and then StudentId to the student.
 */
#region Using Directives
using System;



#endregion

namespace SimpleAttendance
{
    #region Public Classes
    public class Enrollment
    {
        private int _EnrollmentId;
        private int _StudentId;
        /// <summary>
        /// Both dates default to DateTime.MinValue, and the setters store any value, with no check
        /// that StopDate follows StartDate.
        /// </summary>
        private DateTime _StartDate;
        private DateTime _StopDate;
        public int EnrollmentId
        {
            get
            {
                return _EnrollmentId;
            }
            set
            {
                // Set this property value
                _EnrollmentId = value;
            }
        }

        public int StudentId
        {
            get
            {
                return _StudentId;
            }
            set
            {
                // Set this property value
                _StudentId = value;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return _StartDate;
            }
            set
            {
                // Set this property value
                _StartDate = value;
            }
        }

        public DateTime StopDate
        {
            get
            {
                return _StopDate;
            }
            set
            {
                // Set this property value
                _StopDate = value;
            }
        }
    }
    #endregion
}
