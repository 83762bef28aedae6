/*
 * Holds an account name and a message as event data; a constructor sets both fields once, and the
 * properties only read them back.
 */
using System;

namespace StatementModel.Events
{
    /// <summary>
    /// Provides data for the AccountEvent
    /// </summary>
    public class AccountEventArgs : EventArgs
    {
        // Private fields
        string _accountName;
        string _accountMessage;

        // Public properties

        public string AccountName
        {
            get { return _accountName; }
        }

        public string AccountMessage
        {
            get { return _accountMessage; }
        }

        // Constructors

        public AccountEventArgs(string accountName)
        {
            _accountName = accountName;
            // The one-argument constructor stores an empty message rather than null, so
            // AccountMessage returns an empty string in that case.
            _accountMessage = String.Empty;
        }

        public AccountEventArgs(string accountName, string accountMessage)
        {
            _accountName = accountName;
            _accountMessage = accountMessage;
        }
    }
}
