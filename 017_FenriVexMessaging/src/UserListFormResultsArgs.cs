using System;
using System.Collections.Generic;
using Intuit.SYBEVAN.DataHelper.QBMessaging;

namespace FenriVexMessaging
{
    /// <summary>
    /// What the user chose in a UserListForm: the checked users, the check box and the message text.
    /// </summary>
    public class UserListFormResultsArgs : EventArgs
    {
        public UserListFormResultsArgs(IList<QBMsgAddressee> users, bool checkboxChecked, string text)
        {
            Users = users;
            CheckboxChecked = checkboxChecked;
            Text = text;
        }

        public IList<QBMsgAddressee> Users { get; private set; }

        public bool CheckboxChecked { get; private set; }

        public string Text { get; private set; }
    }
}
