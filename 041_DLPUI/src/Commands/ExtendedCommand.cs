using System;

namespace DLP.UI.Commands
{
    /// <summary>
    /// A command shown as a panel button: Name is its caption and IsDefault marks the button
    /// that Enter presses.
    /// </summary>
    public class ExtendedCommand : DelegatedCommand
    {
        public ExtendedCommand(string name, bool isDefault, Action<object> execute)
            : this(name, isDefault, execute, null)
        {
        }

        public ExtendedCommand(string name, bool isDefault, Action<object> execute, Predicate<object> canExecute)
            : base(execute, canExecute)
        {
            Name = name;
            IsDefault = isDefault;
        }

        public string Name { get; private set; }

        public bool IsDefault { get; private set; }
    }
}
