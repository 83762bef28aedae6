using System;
using System.Windows;

namespace PaymentCenter.Commands
{
    /// <summary>
    /// What the host is asked to do with a command raised by the collections center.
    /// </summary>
    public enum CommandKind
    {
        /// <summary>
        /// Run the "qbw:" command string passed as the event's sender.
        /// </summary>
        ExecuteQBCommand,
    }

    /// <summary>
    /// Arguments of PaymentItemCommandExecuted; the command string itself travels as the sender.
    /// </summary>
    public class ExecutedCommandEventArgs : EventArgs
    {
        private readonly CommandKind _Kind;

        public ExecutedCommandEventArgs(CommandKind command)
        {
            _Kind = command;
        }

        public CommandKind Command
        {
            get { return _Kind; }
        }
    }

    /// <summary>
    /// Arguments of PaymentCenterSizeChanged: the view's new size, for the host window around it.
    /// </summary>
    public class PaymentCenterSizeChangedEventArgs : EventArgs
    {
        private readonly Size _NewSize;

        public PaymentCenterSizeChangedEventArgs(Size newSize)
        {
            _NewSize = newSize;
        }

        public Size NewSize
        {
            get { return _NewSize; }
        }
    }
}
