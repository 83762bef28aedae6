/*
 * Runs instant messaging on top of one DBConnection marked for receiving. Outgoing QBIMMsg objects
 * are serialized to JSON, wrapped in a QBIPCMsg envelope with a subject, and sent to each
 * recipient's connection number. Incoming text from DBConnection is parsed as an envelope and
 * handled on a thread-pool thread, where IM messages raise IMMsgReceived and a user-disconnect
 * notice naming the parent application's connection calls the parent disconnect handler. Connect
 * and Disconnect open and close the database connection and keep a listening flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    public delegate void IMMsgReceivedHandler(object sender, IMMsgReceivedEventArgs e);
    public delegate void ParentAppDisconnectHandler();

    public class IMMsgReceivedEventArgs : EventArgs
    {
        public QBIMMsg Msg { get; private set; }
        public IMMsgReceivedEventArgs(QBIMMsg msg)
        {
            Msg = msg;
        }
    }

    public class QBConnectionManager
    {
        public event IMMsgReceivedHandler IMMsgReceived;

        private bool m_listening;
        private DBConnection m_connection;
        private ParentAppDisconnectHandler m_ParentDisconnHandler;

        public QBMsgAddressee ConnectionUser
        {
            get
            {
                return m_connection.ConnectionUser;
            }
        }

        internal DBConnection DBConnection
        {
            get
            {
                return m_connection; 
            }
        }

        /// <summary>
        /// Rejects a null or empty string, then creates the database connection without opening it;
        /// Connect opens it.
        /// </summary>
        public QBConnectionManager(string connectionString, ParentAppDisconnectHandler parentDisconnectHandler, DatabaseDisconnectHandler dbDisconnectHandler)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection string must not be empty");
            }

            m_ParentDisconnHandler = parentDisconnectHandler;
            m_connection = new DBConnection(connectionString, true, dbDisconnectHandler);
        }

        public void Connect ()
        {

            StartListening();
        }

        public void Disconnect ()
        {
            StopListening();
        }

        public bool IsConnected()
        {
            // Both must hold, so this is false after a failed Connect and after Disconnect.
            var connectionStatus = this.m_connection.Connected && this.Listening;
            return connectionStatus;
        }

		private void StartListening() 
        {
            if (Listening)
            {
                return;
            }

            // If this throws, the listening flag stays false, so Connect can be called again.
            m_connection.Connect();
            m_connection.SetMessageCallback(OnMsgReturned);

            m_listening = true;

        }

        private bool Listening 
        {
            get 
            {
                return m_listening;
            }
        }

        private void StopListening()
        {
            if (!Listening)
            {
                return;
            }

            // Clearing the flag before closing makes a repeated Disconnect return early.
            m_listening = false;
            m_connection.Disconnect();
        }

        internal IList<QBMsgAddressee> GetUserList(bool includeSelfInUserList)
        {
            return m_connection.GetUserList(includeSelfInUserList);
        }

        /// <summary>
        /// A sender Id of -1 or an empty sender name is filled from this connection's identity. The
        /// envelope is built once and sent to every recipient in turn; DBConnection logs a failed
        /// send without throwing, so the loop goes on to the remaining recipients.
        /// </summary>
        public void SendMessage(QBIMMsg msg)
        {
            if (msg.Sender.Id == -1)
            {
                msg.Sender.Id = ConnectionUser.Id;
            }

            if (msg.Sender.Name.Length == 0)
            {
                msg.Sender.Name = ConnectionUser.Name;
            }

            var strMsg = JSONHelpers.AsJSON(new QBIPCMsg() { subj = "QB_IPC_IM_MSG", body = JSONHelpers.AsJSON(msg) });

            foreach (var recipient in msg.Recipients)
            {
                m_connection.SendMessage(strMsg, recipient.Id);
                Logger.DebugWriteToLog("Sending msg, To: {0} ({1}), Type: {2}", recipient.Name, recipient.Id, msg.Action.ToString());
            }
        }

        /// <summary>
        /// Called on DBConnection's per-message thread. Null or empty text is ignored, and text
        /// that is not a valid envelope is logged with the raw string.
        /// </summary>
        void OnMsgReturned(String msgStr)
        {
            try
            {
                if (!String.IsNullOrEmpty(msgStr))
                {
                    var ipcMsg = JSONHelpers.FromJSON<QBIPCMsg>(msgStr);
                    ThreadPool.QueueUserWorkItem(OnIPCMsgReceived, ipcMsg);
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("Could not parse incoming message: ", e);
                Logger.WriteToLog("Received string: " + msgStr);
            }
        }

        void OnIPCMsgReceived(Object state)
        {
            QBIPCMsg ipcMsg = (QBIPCMsg)state;
            // Any subject other than the two below is ignored.
            switch (ipcMsg.subj)
            {
                case "QB_IPC_IM_MSG":
                    try
                    {
                        var handler = IMMsgReceived;
                        if (handler != null)
                        {
                            // The body is parsed only when there is a subscriber, and its date is
                            // converted to local time before subscribers see it.
                            QBIMMsg imMsg = JSONHelpers.FromJSON<QBIMMsg>(ipcMsg.body);
                            imMsg.Date = imMsg.Date.ToLocalTime();
                            IMMsgReceivedEventArgs args = new IMMsgReceivedEventArgs(imMsg);
                            handler(this, args);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteToLog("Could not parse IM message: ", e);
                        Logger.WriteToLog("Received string: " + ipcMsg.body);
                    }

                    break;

                case "QB_IPC_USER_DISCONNECT":
                    try
                    {
                        var msg = JSONHelpers.FromJSON<QBIPCConnectionMsgBody>(ipcMsg.body);
                        // Only a notice whose number equals the parent connection number found by
                        // Connect triggers the handler; notices for other connections are dropped.
                        if ((msg.number == m_connection.ParentAppConnID) && (m_ParentDisconnHandler != null))
                        {
                            m_ParentDisconnHandler();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteToLog("Could not parse connection message: ", e);
                        Logger.WriteToLog("Received string: " + ipcMsg.body);
                    }

                    break;
            }
        }
    }
}
