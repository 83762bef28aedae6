using System;

namespace TransactionLeftPane.Commands
{
    /// <summary>
    /// Arguments used for the Executed QB command
    /// </summary>
    public class ExecutedHomePageCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor; the args cannot change after creation.
        /// </summary>
        private CommandKind _Kind;

        /// <summary>
        /// Initializes a new instance of <see cref="ExecutedHomePageCommandEventArgs"/> class.
        /// </summary>
        /// <param name="command"></param>
        public ExecutedHomePageCommandEventArgs(CommandKind command)
        {
            _Kind = command;
        }

        /// <summary>
        /// Command that is needed to be excuted
        /// </summary>
        public CommandKind Command
        {
            get
            {
                return _Kind;
            }
        }

    }

    /// <summary>
    /// Command for commands
    /// </summary>
    public enum CommandKind
    {
        /// <summary>
        /// To connect to the QB
        /// </summary>
        ExecuteQBCommand,
    }
}
