using System;
using System.Windows.Input;

namespace DLP.UI.Commands
{
    /// <summary>
    /// A command that calls an action with the binding's parameter; enabled while the optional
    /// check says so (always, without one).
    /// </summary>
    public class DelegatedCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public DelegatedCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public DelegatedCommand(Action<object> execute, Predicate<object> canExecute)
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
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
