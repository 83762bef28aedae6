/*
 * Wraps an action and an optional check as an ICommand that ignores its parameter. CanExecute asks
 * the check on every call, and callers must call RaiseCanExecuteChanged themselves when its answer
 * may have changed.
 */
using System;
using System.Windows.Input;

namespace QBMoneyBar.Utils
{
    /// <summary>A command without parameter that calls a delegate, enabled while the optional check says so.</summary>
    public class DelegatedCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegatedCommand(Action execute)
            : this(execute, null)
        {
        }

        public DelegatedCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // A null action leaves the command disabled, and a null check counts as always
            // enabled.
            return execute != null && (canExecute == null || canExecute());
        }

        public void Execute(object parameter)
        {
            execute();
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
