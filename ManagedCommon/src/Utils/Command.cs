using System;
using System.Windows.Input;

namespace ManagedCommon.Utils
{
    /// <summary>A command that runs an action and is enabled or not as it was made.</summary>
    public class Command : ICommand
    {
        private readonly Action<object> execute;
        private readonly bool canExecute;

        public Command(Action<object> execute, bool canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) { return canExecute; }

        public void Execute(object parameter) { execute(parameter); }
    }
}
