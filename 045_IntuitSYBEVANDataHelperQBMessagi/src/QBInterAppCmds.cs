using System;
using System.Reflection;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    /// <summary>
    /// This class serves as the central location for Action mappings and for creating messages for inter-application communication and other utility methods for that.
    /// </summary>
    public class QBInterAppCmds
    {
        /// <summary>
        /// Identifiers for Messages that we want to receive from IM.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public enum ActionsFromQB : uint
        {
            /// <summary>
            /// Closes only the Messaging process.
            /// </summary>
            SHUTDOWN = (uint)100,
            /// <summary>
            /// Starts up the messenger process quitely.
            /// </summary>
            ACTIVATE_MESSAGING = (uint)101,
            /// <summary>
            /// Launch the IM and create a message.
            /// </summary>
            CREATE_MSG = (uint)102,
            /// <summary>
            /// Application coming to the foreground.
            /// </summary>
            QBIM_VISIBILITY_VISIBLE = (uint)103,
            /// <summary>
            /// Application going to the background.
            /// </summary>
            QBIM_VISIBILITY_HIDDEN = (uint)104,
            /// <summary>
            /// Notify user that QB is about to show a logoff dialog.
            /// </summary>
            QBIM_NOTIFY_LOGOFFMSG = (uint)105,
            /// <summary>
            /// After QB logoff dialog completes, logoff.
            /// </summary>
            QBIM_NOTIFY_LOGOFF = (uint)106,
            /// <summary>
            /// After QB logoff dialog times out or is cancelled.
            /// </summary>
            QBIM_NOTIFY_CANCEL_LOGOFFMSG = (uint)107,
            /// <summary>
            /// Close any open company files.
            /// </summary>
            FORCE_CLOSE_COMPANY_FILE = (uint)205,
            // Requests the messenger relays to the other users (same values as in ActionsToQB).
            /// <summary>
            /// Gather this user's status and send it to the other users.
            /// </summary>
            QBMsgStatusReport = (uint)108,
            /// <summary>
            /// Ask the other users which company files they have open.
            /// </summary>
            QBMsgShowCompanyFile = (uint)109,
            /// <summary>
            /// Ask the other users to save and close the company file.
            /// </summary>
            QBMsgCloseCompanyFileAfterSave = (uint)110,
            /// <summary>
            /// The database connection went stale.
            /// </summary>
            QBMsgDBConnectionStale = (uint)112,
            /// <summary>
            /// Show the messenger here and with the other users.
            /// </summary>
            ExitClear = (uint)120,
            /// <summary>
            /// Hide the messenger here and with the other users.
            /// </summary>
            ExitNotClear = (uint)121,
            /// <summary>
            /// Bring the messenger's main window forward.
            /// </summary>
            QBMsgOpenConversationWindow = (uint)122,
            /// <summary>
            /// Closes the messenger (SHUTDOWN).
            /// </summary>
            QBMsgExitApp = SHUTDOWN,
            /// <summary>
            /// Open a conversation with the users and text of the QBAppUserTextMsg in shared memory (CREATE_MSG).
            /// </summary>
            QBMsgOpenMessagingUI = CREATE_MSG
        };

        /// <summary>
        /// True only for 201 through 299; SEND_TEXT (200) is excluded, and so are the status codes
        /// from 300 up.
        /// </summary>
        public static bool IsActionMsg(ActionsToQB action)
        {
            return (((uint)action > 200) && ((uint)action < 300));
        }

        /// <summary>
        /// Identifiers for Messages that QB we want to receive from other applications.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public enum ActionsToQB : uint
        {
            // QB_CTRL
            /// <summary>
            /// Application coming to the foreground.
            /// </summary>
            QBIM_VISIBILITY_VISIBLE = (uint)103,
            /// <summary>
            /// Application going to the background.
            /// </summary>
            QBIM_VISIBILITY_HIDDEN = (uint)104,
            /// <summary>
            /// Notify user that QB is about to show a logoff dialog.
            /// </summary>
            QBIM_NOTIFY_LOGOFFMSG = (uint)105,
            /// <summary>
            /// After QB logoff dialog completes, logoff.
            /// </summary>
            QBIM_NOTIFY_LOGOFF = (uint)106,
            /// <summary>
            /// After QB logoff dialog times out or is cancelled.
            /// </summary>
            QBIM_NOTIFY_CANCEL_LOGOFFMSG = (uint)107,
            /// <summary>
            /// This user's status report (text "company~message~announcement~extra").
            /// </summary>
            QBMsgStatusReport = (uint)108,
            /// <summary>
            /// Request to show which company files are open.
            /// </summary>
            QBMsgShowCompanyFile = (uint)109,
            /// <summary>
            /// Request to save and close the company file.
            /// </summary>
            QBMsgCloseCompanyFileAfterSave = (uint)110,
            /// <summary>
            /// Request to close the company file when possible.
            /// </summary>
            QBMsgCloseCompanyFileWhenPossible = (uint)111,
            /// <summary>
            /// The database connection went stale.
            /// </summary>
            QBMsgDBConnectionStale = (uint)112,
            /// <summary>
            /// Show the messenger.
            /// </summary>
            QBMsgShowFenriVexMessenger = (uint)113,
            /// <summary>
            /// Hide the messenger.
            /// </summary>
            QBMsgHideFenriVexMessenger = (uint)114,
            /// <summary>
            /// The admin closes the company file.
            /// </summary>
            AdminCloseCompanyFile = (uint)115,
            /// <summary>
            /// The admin cancelled closing the company file.
            /// </summary>
            CancelCoCloseMsg = (uint)116,
            /// <summary>
            /// The admin's message about closing the company file.
            /// </summary>
            AdminMsgForCloseCompanyFile = (uint)117,
            /// <summary>
            /// The admin's message about closing the company file, as sent.
            /// </summary>
            AdminMsgForCloseCo_sent = (uint)118,
            /// <summary>
            /// The admin's session can close; refreshes the notice without blocking.
            /// </summary>
            CanAdminSessionClose = (uint)119,
            // QB_CHAT_SUPPORT
            /// <summary>
            /// Text message between two clients.
            /// </summary>
            SEND_TEXT = (uint)200,
            /// <summary>
            /// A text message received (SEND_TEXT).
            /// </summary>
            MsgReceived = SEND_TEXT,
            /// <summary>
            /// Close any open company files.
            /// </summary>
            CLOSE_COMPANY_FILE = (uint)201,
            /// <summary>
            /// Sender requesting version information from listener.
            /// </summary>
            GET_QB_VERSION = (uint)202,
            /// <summary>
            /// Sender requesting switch to multi-user mode from listener.
            /// </summary>
            SWITCH_TO_MU = (uint)203,
            /// <summary>
            /// Update QB Version and License in AppConfig
            /// </summary>
            UPDATE_QB_VERSION = (uint)204,
            /// <summary>
            /// Close any open company files.
            /// </summary>
            FORCE_CLOSE_COMPANY_FILE = (uint)205,
            // QB_USER_STATUS
            /// <summary>
            /// Sender joining conversation.
            /// </summary>
            SENDER_JOINING = (uint)300,
            /// <summary>
            /// Sender leaving conversation.
            /// </summary>
            SENDER_LEAVING = (uint)301,
            /// <summary>
            /// Status update.
            /// </summary>
            SENDER_STATUS_CHANGE = (uint)302,
            /// <summary>
            /// Sender requesting status from listener, if we are different.
            /// </summary>
            REQUEST_USER_STATUS_IF_DIFFERENT = (uint)303
        }

        /// <summary>
        /// The app has a function that broadcasts all messages with a generic ID. 
        /// That function requires the caller to say if it wants to send (and wait) or post (dont wait).
        /// </summary>
        public enum BroadcastType
        {
            Send,
            Post
        }
        /// <summary>
        /// Dynamically register the window message ID for our private QB/msg communication.
        /// </summary>
        static QBInterAppCmds()
        {
            // Runs on first use of this class. If SetQBMajorVersion has not been called yet, the
            // id is registered without a version suffix and is never recomputed, so both processes
            // must agree on the version before anything touches this class.
            s_privateMsgFromQB = InterProcessCommunication.RegisterWindowMessage("QBInstantMessengerMsg"+QBInfo.GetInstance().QBMajorVersion);
        }

        public static uint PrivateQBMsgId
        {
            get
            {
                return s_privateMsgFromQB;
            }
        }

        /// <summary>
        /// Broadcast this messaging app's version registered message ID.
        /// </summary>
        /// <param name="action"> One of ActionsToQB enum (actually a uint) values.</param>
        /// <param name="lParam"> The supplemental buffer (in our case, pointer to our shared memory) to go with the message we are broadcasting.</param>
        public static void BroadcastAMessageToQB(ActionsToQB action, uint lParam, BroadcastType broadcastType)
        {
            // Broadcasts to every application except the caller's own task. The action travels as
            // wParam and the caller's value as lParam.
            InterProcessCommunication.MessageBroadcastRecipients recipients =
                InterProcessCommunication.MessageBroadcastRecipients.BSM_APPLICATIONS;
            InterProcessCommunication.MessageBroadcastFlags flags =
                InterProcessCommunication.MessageBroadcastFlags.BSF_IGNORECURRENTTASK;
            if (broadcastType == BroadcastType.Post)
            {
                // Post returns immediately, while Send waits until each recipient has handled the
                // message.
                flags |= InterProcessCommunication.MessageBroadcastFlags.BSF_POSTMESSAGE;
            }
            InterProcessCommunication.BroadcastSystemMessageRecipients(
                flags, ref recipients, s_privateMsgFromQB, (uint)action, lParam);
        }

        /// <summary>
        /// ID value for Window messages between QB and us.
        /// </summary>
        private static uint s_privateMsgFromQB;
    }
}
