using System;

namespace QBMoneyBar.Commands
{
    /// <summary>
    /// Asks the host for the transactions dated from..to. The host answers by setting
    /// QBMoneyBarViewModal.MoneyBarXML and says through moreToLoad whether another batch follows;
    /// _entityType names one transaction type to load in full (partialLoad false) instead of all.
    /// </summary>
    public class QBMoneyBarAllTransactionLoadCmdArgs : EventArgs
    {
        public DateTime fromDate;
        public DateTime toDate;
        public bool moreToLoad;
        public bool partialLoad = true;
        public string _entityType = string.Empty;

        public QBMoneyBarAllTransactionLoadCmdArgs(DateTime from, DateTime to)
        {
            fromDate = from;
            toDate = to;
        }
    }

    /// <summary>The kinds of command the consolidated e-mail hands to the host.</summary>
    public enum CommandKind
    {
        ExecuteQBCommand
    }

    /// <summary>A command of the consolidated e-mail for the host; the sender carries its text.</summary>
    public class EmailCCommandsEventArgs : EventArgs
    {
        public EmailCCommandsEventArgs(CommandKind command)
        {
            Command = command;
        }

        public CommandKind Command { get; private set; }
    }
}
