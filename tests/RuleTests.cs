/*
 * Checks the two XAML value converters and the command class in isolation, with no application
 * started.
 */
using System;
using System.Globalization;
using Xunit;

namespace SimpleAttendance.Tests
{
    public class RuleTests
    {
        [Fact]
        public void AttendanceConverterChecksTheButtonOfTheStatus()
        {
            var converter = new AttendanceConverter();

            // Convert gives true when the status equals the button's parameter and false
            // otherwise. A null status gives null, and a null parameter hands the status back
            // unchanged.
            Assert.Equal(true, converter.Convert("P", typeof(bool), "P", CultureInfo.InvariantCulture));
            Assert.Equal(false, converter.Convert("T", typeof(bool), "P", CultureInfo.InvariantCulture));
            Assert.Null(converter.Convert(null, typeof(bool), "P", CultureInfo.InvariantCulture));
            Assert.Equal("T", converter.Convert("T", typeof(bool), null, CultureInfo.InvariantCulture));
            // ConvertBack of a checked button gives that button's status.
            Assert.Equal("E", converter.ConvertBack(true, typeof(string), "E", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AttendanceGroupConverterJoinsValueAndParameterOneWay()
        {
            var converter = new AttendanceGroupConverter();

            // The value 12 and the parameter "Att" are joined as "12Att". Without a parameter the
            // int passes through, and converting back is refused.
            Assert.Equal("12Att", converter.Convert(12, typeof(string), "Att", CultureInfo.InvariantCulture));
            Assert.Equal(12, converter.Convert(12, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Throws<NotSupportedException>(() => converter.ConvertBack("12Att", typeof(int), "Att", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void DelegateCommandRaisesCanExecuteChangedOnlyWhenTheAnswerChanges()
        {
            object executed = null;
            // The predicate casts its parameter to bool, so the answer follows whatever the test
            // passes.
            var command = new DelegateCommand(param => executed = param, param => (bool)param);
            var raised = 0;
            command.CanExecuteChanged += (sender, e) => raised++;

            // The event fires from inside CanExecute when its answer differs from the previous
            // one, with false as the starting answer. So false raises nothing, the first true
            // raises 1, the repeated true stays at 1, and false again gives 2.
            Assert.False(command.CanExecute(false));
            Assert.Equal(0, raised);
            Assert.True(command.CanExecute(true));
            Assert.True(command.CanExecute(true));
            Assert.Equal(1, raised);
            Assert.False(command.CanExecute(false));
            Assert.Equal(2, raised);

            command.Execute("row");
            Assert.Equal("row", executed);
        }
    }
}
