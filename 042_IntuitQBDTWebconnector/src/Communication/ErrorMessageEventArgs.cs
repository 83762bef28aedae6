/*
 * Carries one error text as event data; the constructor sets Error, and the private setter keeps
 * event handlers from changing it.
 */
using Intuit.QBDT.Webconnector.Logger;
using Microsoft.Win32;
using RSocket;
using System;
using System.Collections.Concurrent;
using System.Reactive.Disposables;

namespace Intuit.QBDT.Webconnector.Communication
{
    public class ErrorMessageEventArgs : EventArgs
    {
        public string Error
        {
            get;
            private set;
        }

        /// <summary>
        /// The error text is stored as given, null included.
        /// </summary>
        public ErrorMessageEventArgs(string error)
        {
            this.Error = error;
        }
    }
}
