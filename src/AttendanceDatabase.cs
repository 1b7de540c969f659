/*
 * Declares the Sterling database schema: Student rows keyed by StudentId, Enrollment rows keyed by
 * EnrollmentId, and Attendance rows keyed by the string AttendanceKey, each with named secondary
 * indexes. The constants are the index names, so queries must use them to reach the matching
 * index.
 */
using System;
using System.Collections.Generic;
using Wintellect.Sterling.Database;

namespace SimpleAttendance
{
    public class AttendanceDatabase : BaseDatabaseInstance
    {
        public const string STUDENT_NAME = "Student_Name";
        public const string ENROLLMENT_ENROLLMENTID = "Enrollment_EnrollmentId";
        public const string ENROLLMENT_STARTDATE = "Enrollment_StartDate";
        public const string ENROLLMENT_STOPDATE = "Enrollment_StopDate";
        public const string ATTENDANCE_ENROLLMENTIDANDDATE = "Attendance_EnrollmentIdAndDate";

        public override string Name
        {
            get
            {
                return "Type Database";
            }
        }

        protected override List<ITableDefinition> _RegisterTables()
        {
            // The Attendance index combines EnrollmentId and AttendanceDate into one tuple key, so
            // a lookup by enrollment and day goes through a single index.
            return new List<ITableDefinition>
            {
                CreateTableDefinition<Student, int >(student=>student.StudentId).WithIndex<Student,string,int>( STUDENT_NAME, student => student.Name ),
                CreateTableDefinition<Enrollment, int>(enrollment => enrollment.EnrollmentId  ).WithIndex<Enrollment,int,int>(ENROLLMENT_ENROLLMENTID, enrollment=>enrollment.EnrollmentId ).WithIndex<Enrollment,DateTime,int> (ENROLLMENT_STARTDATE, enrollment=>enrollment.StartDate).WithIndex<Enrollment,DateTime,int> (ENROLLMENT_STOPDATE, enrollment=>enrollment.StopDate),
                CreateTableDefinition<Attendance, string>(attendance => attendance.AttendanceKey  ).WithIndex<Attendance,int,DateTime,string>(ATTENDANCE_ENROLLMENTIDANDDATE, attendance => Tuple.Create(attendance.EnrollmentId, attendance.AttendanceDate))

            };

        }
    }
}
