using Interop.QBXMLRP2;
using ManagedCommon.Utils.Tracing;

namespace FenriVex.AppShell.Plugins.Melio
{
    /// <summary>
    /// The SDK (qbXML request processor) connection Melio syncs over: the bridge opens it (OpenMelioSdkConnection) on
    /// the company file the host has open and closes it (CloseMelioSdkConnection). While it is open a sync is pending
    /// (MelioState). Failures come from the request processor and are left to the bridge, which logs them.
    /// </summary>
    public class MelioSdkUtility
    {
        private const string AppName = "Melio";

        private static readonly MelioSdkUtility _instance = new MelioSdkUtility();

        private RequestProcessor2 _processor;
        private string _ticket;

        public static MelioSdkUtility Instance { get { return _instance; } }

        /// <summary>Opens the connection and a session on the host's company file; an open connection is kept.</summary>
        public void Open()
        {
            lock (this)
            {
                if (_ticket != null)
                {
                    return;
                }
                RequestProcessor2 processor = new RequestProcessor2();
                processor.OpenConnection(string.Empty, AppName);
                try
                {
                    _ticket = processor.BeginSession(string.Empty, QBFileMode.qbFileOpenDoNotCare);
                }
                catch
                {
                    processor.CloseConnection();
                    throw;
                }
                _processor = processor;
                MelioState.Instance.SetPendingSyncStatus(true);
                TraceMessage.Info("Melio: SDK connection opened on " + processor.GetCurrentCompanyFileName(_ticket));
            }
        }

        /// <summary>Ends the session and closes the connection; nothing to do when none is open.</summary>
        public void Close()
        {
            lock (this)
            {
                if (_ticket == null)
                {
                    return;
                }
                RequestProcessor2 processor = _processor;
                string ticket = _ticket;
                _processor = null;
                _ticket = null;
                MelioState.Instance.SetPendingSyncStatus(false);
                try
                {
                    processor.EndSession(ticket);
                }
                finally
                {
                    processor.CloseConnection();
                }
                TraceMessage.Info("Melio: SDK connection closed");
            }
        }
    }
}
