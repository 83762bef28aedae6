// Stands in for the e-mail editor's command arguments (WpfQBMailEdit: the send/cancel command of QBMailEdit, the
// name-update commands of EmailMessage and GroupEmailMessage) and the group e-mail message, which the features
// bridge (040) listens to. Declarations only so far; the members 040 calls come next.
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
    }

    public class GroupEmailMessage
    {
        public class QBEMailUpdateNameCmdArgs : EventArgs
        {
        }
    }
}
