using System;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    /// <summary>
    /// Encapsulates a message for inter-process communication (QB/Messenger).
    /// </summary>
    /// <remarks>
    /// This is the fundamental class by which clients of this library can create an inter-process communication message (IPC).
    /// </remarks>
    internal class QBIPCMsg
    {
        /// <summary>
        /// The lowercase property names are part of the shared format with the other
        /// implementations, so renaming them breaks interoperability.
        /// </summary>
        public string subj { get; set; }
        public string body { get; set; }

        public QBIPCMsg() { }
    }

    /// <remarks>
    /// Note that the naming convention of using lowercase values was a deliberate choice to more tightly align the java/C++
    /// implementations since those are lowercase.
    /// </remarks>
    internal class QBIPCConnectionMsgBody
    {
        public Int32 number { get; set; }

        public string name { get; set; }

        public QBIPCConnectionMsgBody() { }
    }
}
