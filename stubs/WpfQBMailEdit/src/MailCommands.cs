// Stands in for the e-mail editor's command arguments (WpfQBMailEdit: the send/cancel command of QBMailEdit, the
// name-update commands of EmailMessage and GroupEmailMessage) and the group e-mail message, which the features
// bridge (040) listens to through the static command events.
using System;

namespace WpfQBMailEdit
{
    public class QBEMailCmdArgs : EventArgs
    {
    }

    public partial class EmailMessage
    {
        public class QBEMailUpdateNameCmdArgs : EventArgs
        {
        }

        /// <summary>Raised when the editor asks the host to update a name's e-mail information.</summary>
        public static event EventHandler<QBEMailUpdateNameCmdArgs> QBEMailUpdateNameCmd;
    }

    public class GroupEmailMessage
    {
        public class QBEMailUpdateNameCmdArgs : EventArgs
        {
        }

        /// <summary>Raised when the group e-mail asks the host to update a name's e-mail information.</summary>
        public static event EventHandler<QBEMailUpdateNameCmdArgs> QBEMailUpdateNameCmd;
    }
}
