/*
 * Adapts a typed action and an optional typed check to WPF's ICommand, and casts the untyped
 * parameter to T on each call.
 */
using System;
using System.Windows.Input;

namespace ManagedCommon.Commands
{
    /// <summary>A command that calls a delegate, enabled while the optional check says so.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // With no check the command is always enabled. A parameter of another type throws
            // InvalidCastException, and a null parameter throws when T is a value type.
            return canExecute == null || canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            execute((T)parameter);
        }
    }
}
