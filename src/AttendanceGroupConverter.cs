using System;

using System.Windows.Data;
using System.Globalization;

namespace SimpleAttendance
{
    /// <summary>
    /// Produces a distinct group name per value, for example value 12 with parameter "Att" gives
    /// "12Att".
    /// </summary>
    public class AttendanceGroupConverter : IValueConverter
    {

        /// <summary>
        /// Convert method for IValueConverter interface.
        /// Joins the value and the parameter (as strings) into one group name.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // With a null value or parameter the value is returned unchanged and no name is built.
            if (value == null || parameter == null) return value;
            return string.Format("{0}{1}", value.ToString(), parameter.ToString());

        }

        /// <summary>
        /// ConvertBack method for IValueConverter interface. 
        /// Converting back is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Only one-way bindings may use this converter.
            throw new NotSupportedException();
        }
    }
}
