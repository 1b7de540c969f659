/*
 * Adapts two delegates to ICommand. Execute passes its parameter to the action, while CanExecute
 * asks the predicate, remembers the answer, and raises CanExecuteChanged only when that answer
 * differs from the previous one.
 */
using System;
using System.Windows.Input;

namespace SimpleAttendance
{
    /// <summary>
    /// An implementation of the ICommand interface that allows for delegates to be used for command execution.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        Func<Object, Boolean> canExecute;
        Action<Object> executeAction;
        /// <summary>
        /// Last result of canExecute; it starts false, so a first result of true raises
        /// CanExecuteChanged.
        /// </summary>
        Boolean canExecuteCache;

        /// <summary>
        /// .Ctor
        /// </summary>
        public DelegateCommand(Action<Object> executeAction, Func<Object, Boolean> canExecute)
        {
            // Neither delegate is checked for null here; a null one fails only when CanExecute or
            // Execute calls it.
            this.executeAction = executeAction;
            this.canExecute = canExecute;
        }

        #region ICommand Members

        public Boolean CanExecute(Object parameter)
        {
            Boolean temp = canExecute(parameter);

            if (canExecuteCache != temp)
            {
                canExecuteCache = temp;
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged(this, new EventArgs());
                }
            }

            return canExecuteCache;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(Object parameter)
        {
            // Runs the action without consulting CanExecute.
            executeAction(parameter);
        }

        #endregion
    }
}
