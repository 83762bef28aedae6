/*
 * Turns an action received from outside into the static QBActionReceived event. For CREATE_MSG it
 * first fetches text through AppToQBCommunication and parses it as QBAppUserTextMsg XML to attach
 * as data; every other action carries null data.
 */
using System;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    public class QBActionHandler
    {
        public class QBActionReceivedArgs : EventArgs
        {
            private QBInterAppCmds.ActionsFromQB m_action;
            private long m_lParam;
            private Object m_data;

            public QBInterAppCmds.ActionsFromQB Action
            {
                get { return m_action; }
            }

            /// <summary>
            /// The value is stored as a long and returned boxed as an object.
            /// </summary>
            public Object lParam
            {
                get { return m_lParam; }
            }

            public Object Data
            {
                get { return m_data; }
            }

            public QBActionReceivedArgs(QBInterAppCmds.ActionsFromQB action, long lParam, Object data)
            {
                m_action = action;
                m_lParam = lParam;
                m_data = data;
            }
        }

        public delegate void QBActionReceivedHandler(Object sender, QBActionReceivedArgs e);

        public static event QBActionReceivedHandler QBActionReceived;

        public static void HandleActionFromQB(QBInterAppCmds.ActionsFromQB action, UInt32 lParam)
        {
            object data = null;

            Logger.WriteToLog("Received action from QB: {0}", action.ToString());

            // The fetch and parse run outside the try, so a failure in them propagates to the
            // caller and no event is raised.
            if (action == QBInterAppCmds.ActionsFromQB.CREATE_MSG)
            {
                data = QBAppUserTextMsg.FromXMLString(AppToQBCommunication.GetInstance().GetDataFromQB(false, true));
            }

            QBActionReceivedArgs qbActionArgs = new QBActionReceivedArgs(action, lParam, data);
            try
            {
                // Copying the delegate first means an unsubscribe on another thread cannot turn it
                // null between the check and the call; the sender is null because the event is
                // static, and any subscriber exception is discarded.
                QBActionReceivedHandler temp = QBActionReceived;
                if (temp != null)
                {
                    temp(null, qbActionArgs);
                }
            }
            catch { }
        }
    }
}
