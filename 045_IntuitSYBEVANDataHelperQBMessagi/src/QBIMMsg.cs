/*
 * Models one instant message: sender, recipients, timestamp, text, an ActionsToQB command, extra
 * text and a format version. Every constructor that takes values fills the fields through the
 * properties and then derives ConvId from the sender's name and the date. The copy constructor and
 * Clone make deep copies of the addressees but keep the original ConvId and Version, so a copy
 * stays in the same conversation. The properties are plain get/set wrappers, so assigning them
 * later does not recompute ConvId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public sealed class QBIMMsg
    {
        private string m_conversationId = string.Empty;
        private QBMsgAddressee m_sender = new QBMsgAddressee();
        private IList<QBMsgAddressee> m_recipients = new List<QBMsgAddressee>();
        /// <summary>
        /// The field initializers give a message built with the parameterless constructor the
        /// current local time, SEND_TEXT and empty strings.
        /// </summary>
        private DateTime m_date = DateTime.Now;
        private string m_text = string.Empty;
        private QBInterAppCmds.ActionsToQB m_action = QBInterAppCmds.ActionsToQB.SEND_TEXT;
        private string m_xtraText = string.Empty;
        /// <summary>
        /// Version starts at "3.0". Only the copy constructor changes it during construction; the
        /// other constructors keep the default.
        /// </summary>
        private const string kQBMsgVersion = "3.0";
        private string m_msgVersion = kQBMsgVersion;

        [Obfuscation(Exclude = true)]
        public string Version { get { return m_msgVersion; } set { m_msgVersion = value; } }

        [Obfuscation(Exclude = true)]
        public string ConvId { get { return m_conversationId; } set { m_conversationId = value; } }

        [Obfuscation(Exclude = true)]
        public QBMsgAddressee Sender { get { return m_sender; } set { m_sender = value; } }

        [Obfuscation(Exclude = true)]
        public IList<QBMsgAddressee> Recipients { get { return m_recipients; } set { m_recipients = value; } }

        [Obfuscation(Exclude = true)]
        public DateTime Date { get { return m_date; } set { m_date = value; } }

        [Obfuscation(Exclude = true)]
        public string Text { get { return m_text; } set { m_text = value; } }

        [Obfuscation(Exclude = true)]
        public QBInterAppCmds.ActionsToQB Action { get { return m_action; } set { m_action = value; } }

        [Obfuscation(Exclude = true)]
        public string Xtra { get { return m_xtraText; } set { m_xtraText = value; } }

        public QBIMMsg()
        {
        }

        public QBIMMsg(QBMsgAddressee sender, QBMsgAddressee recipient, string text)
        {
            Sender = sender;
            // A single recipient is wrapped in a one-element array, so adding to Recipients
            // afterwards fails on this instance because arrays have a fixed size.
            Recipients = new QBMsgAddressee[] { recipient };
            Date = DateTime.Now;
            Text = text;
            Action = QBInterAppCmds.ActionsToQB.SEND_TEXT;
            Xtra = string.Empty;
            // ConvId is assigned last because it is built from Sender and Date; moving this line
            // earlier would use the default or stale values of those fields.
            ConvId = GenerateConversationId();
        }

        public QBIMMsg(QBMsgAddressee sender, QBMsgAddressee recipient, QBInterAppCmds.ActionsToQB action)
        {
            Sender = sender;
            Recipients = new QBMsgAddressee[] { recipient };
            Date = DateTime.Now;
            Text = string.Empty;
            Action = action;
            Xtra = string.Empty;
            ConvId = GenerateConversationId();
        }

        public QBIMMsg(QBMsgAddressee sender, IList<QBMsgAddressee> recipients, string text)
        {
            Sender = sender;
            Recipients = recipients;
            Date = DateTime.Now;
            Text = text;
            Action = QBInterAppCmds.ActionsToQB.SEND_TEXT;
            Xtra = string.Empty;
            ConvId = GenerateConversationId();
        }

        public QBIMMsg(QBMsgAddressee sender, IList<QBMsgAddressee> recipients, QBInterAppCmds.ActionsToQB action)
        {
            Sender = sender;
            Recipients = recipients;
            Date = DateTime.Now;
            Text = string.Empty;
            Action = action;
            Xtra = string.Empty;
            ConvId = GenerateConversationId();
        }

        public QBIMMsg(QBMsgAddressee sender, IList<QBMsgAddressee> recipients, DateTime date, string text)
        {
            Sender = sender;
            Recipients = recipients;
            Date = date;
            Text = text;
            Action = QBInterAppCmds.ActionsToQB.SEND_TEXT;
            Xtra = string.Empty;
            ConvId = GenerateConversationId();
        }

        public QBIMMsg(QBMsgAddressee sender, IList<QBMsgAddressee> recipients, DateTime date, string text, QBInterAppCmds.ActionsToQB action)
        {
            Sender = sender;
            Recipients = recipients;
            Date = date;
            Text = text;
            Action = action;
            Xtra = string.Empty;
            ConvId = GenerateConversationId();
        }

        public QBIMMsg(QBMsgAddressee sender, IList<QBMsgAddressee> recipients, DateTime date, string text, QBInterAppCmds.ActionsToQB action, string xtraText)
        {
            Sender = sender;
            Recipients = recipients;
            Date = date;
            Text = text;
            Action = action;
            Xtra = xtraText;
            ConvId = GenerateConversationId();
        }

        /// <summary>
        /// Makes a deep copy: the sender and each recipient are cloned, so changing an addressee on
        /// the copy leaves the source untouched. A null copy.Sender causes a
        /// NullReferenceException.
        /// </summary>
        public QBIMMsg(QBIMMsg copy)
        {
            Sender = copy.Sender.Clone();
            m_recipients = new List<QBMsgAddressee>(copy.m_recipients.Count);
            foreach (QBMsgAddressee address in copy.m_recipients)
            {
                m_recipients.Add(address.Clone());
            }
            Date = copy.Date + new TimeSpan(0);
            Text = copy.Text;
            Action = copy.Action;
            Xtra = copy.Xtra;
            // The conversation id is copied rather than regenerated, so the clone belongs to the
            // same conversation as the source.
            ConvId = copy.ConvId;
            Version = copy.Version;
        }

        public QBIMMsg Clone()
        {
            return new QBIMMsg(this);
        }

        /// <summary>
        /// Joins the sender name with the date's default string form. For example, the name "Admin"
        /// and a date of 3 May 2024 14:05:09 give "Admin" followed by that date in the current
        /// culture's format. Seconds are the finest unit in that form, so two messages from the
        /// same sender in the same second get the same id. A null Sender throws here.
        /// </summary>
        private string GenerateConversationId()
        {
            return Sender.Name + Date.ToString();
        }
    }
}
