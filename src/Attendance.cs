/*
 * A plain data record for one attendance entry. It holds a string key, the enrollment it belongs
 * to, a date and a status string, each kept in a backing field with no validation.
 */
using System;

namespace SimpleAttendance
{
    public class Attendance
    {
        private string _AttendanceKey;
        public string AttendanceKey
        {
            get { return _AttendanceKey; }
            set { _AttendanceKey = value; }
        }

        private int _EnrollmentId;
        public int EnrollmentId
        {
            get { return _EnrollmentId; }
            set { _EnrollmentId = value; }
        }

        private DateTime _AttendanceDate;
        public DateTime AttendanceDate
        {
            get { return _AttendanceDate; }
            set { _AttendanceDate = value; }
        }

        /// <summary>
        /// Any string is accepted here, since no set of allowed statuses is enforced.
        /// </summary>
        private string _AttendanceStatus;
        public string AttendanceStatus
        {
            get { return _AttendanceStatus; }
            set { _AttendanceStatus = value; }
        }
    }
}
