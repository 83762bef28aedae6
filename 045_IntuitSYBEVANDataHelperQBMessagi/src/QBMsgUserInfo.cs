/*
 * Pairs an addressee with a presence status, tagged with an object version of "2.0". The
 * constructors copy the addressee and status they are given, so the new object does not share them
 * with the caller; the Address and Status setters, however, store the references passed in.
 * Equality requires both the address and the status to match, and the hash uses only the address
 * id.
 */
using System;
using System.Reflection;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public class QBMsgUserInfo
    {
        private string m_objVersion = kQBMsgUserInfoVersion;
        private QBMsgAddressee m_address;
        private UserStatus m_status;
        private const string kQBMsgUserInfoVersion = "2.0";

        [Obfuscation(Exclude = true)]
        public string Version { get { return m_objVersion; } set { m_objVersion = value; } }

        [Obfuscation(Exclude = true)]
        public QBMsgAddressee Address { get { return m_address; } set { m_address = value; } }

        [Obfuscation(Exclude = true)]
        public UserStatus Status { get { return m_status; } set { m_status = value; } }

        public QBMsgUserInfo()
        {
            m_address = new QBMsgAddressee();
            // A user with no status given starts as Online, whose text comes from UserStatus's
            // lookup table.
            m_status = new UserStatus(UserStatus.Status.Online);
        }

        public QBMsgUserInfo(QBMsgAddressee address)
        {
            m_address = new QBMsgAddressee(address);
            m_status = new UserStatus(UserStatus.Status.Online);
        }

        public QBMsgUserInfo(QBMsgAddressee address, UserStatus.Status statusValue)
        {
            m_address = new QBMsgAddressee(address);
            m_status = new UserStatus(statusValue);
        }

        public QBMsgUserInfo(QBMsgAddressee address, UserStatus status)
        {
            m_address = new QBMsgAddressee(address);
            m_status = new UserStatus(status);
        }

        /// <summary>
        /// Version is not copied, so the new object keeps the default "2.0" even if the source held
        /// a different value.
        /// </summary>
        public QBMsgUserInfo(QBMsgUserInfo copy)
        {
            m_address = new QBMsgAddressee(copy.Address);
            m_status = new UserStatus(copy.Status);
        }

        public override string ToString()
        {
            // Gives name, id and status text separated by spaces, for example "Admin 3 Online".
            return string.Format("{0} {1} {2}", m_address.Name, m_address.Id, m_status.Text);
        }

        public override bool Equals(object obj)
        {
            QBMsgUserInfo copy = obj as QBMsgUserInfo;
            return copy == null ? false :
                m_address.Equals(copy.m_address) &&
                m_status.Equals(copy.m_status);
        }

        public override int GetHashCode()
        {
            // Equal objects have equal addresses and therefore equal ids, so this hash agrees with
            // Equals.
            return m_address.Id;
        }
    }
}
