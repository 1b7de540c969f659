using System;

using System.Windows.Data;
using System.Globalization;

namespace SimpleAttendance
{
    /// <summary>
    /// Suited to binding a radio button's IsChecked to a status, with the status code given as
    /// ConverterParameter.
    /// </summary>
    public class AttendanceConverter : IValueConverter
    {

        /// <summary>
        /// Convert method for IValueConverter interface.
        /// Compares the values and returns true if the two are equal (when converted to strings).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // With a null value or parameter the value passes through unchanged, not false.
            if (value == null || parameter == null) return value;
            return value.ToString() == parameter.ToString();

        }

        /// <summary>
        /// ConvertBack method for IValueConverter interface. 
        /// Returns the parameter. 
        /// This allows us to do two way binding, though we
        /// don’t need that in our application.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null) return value;
            // The checked button's parameter becomes the new value; the cast throws if the
            // parameter is not a string.
            return (string)parameter; 
        }
    }
}
