/*
 * A plain data record for a student, holding an integer id and a name in backing fields without
 * validation.
 */
namespace SimpleAttendance
{
    public class Student
    {
        private int _StudentId;
        public int StudentId
        {
            get { return _StudentId; }
            set { _StudentId = value; }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
    }
}
