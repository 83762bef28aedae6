/*
 * A presence value paired with display text. Set(Status) takes the text from a fixed table indexed
 * by the enum value, while Set(Status, string) and the two-argument constructor store text
 * supplied by the caller. Equality compares both value and text, and the hash uses the value only.
 */
using System.Reflection;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public class UserStatus
    {
        /// <summary>
        /// The order must follow Status values 0 to 7, with the last entry used for Other. Index 6
        /// (AppearOffline) deliberately displays as "Offline".
        /// </summary>
        private static string[] UserStatusStrings = new string[]{
            "Offline",
            "Online",
            "Idle",
            "Away",
            "In a Meeting",
            "Do Not Disturb",
            "Offline",
            "Busy",
            "Other" };

        [Obfuscation(Exclude = true)]
        public enum Status : uint
        {
            Offline = 0,
            Online,
            Idle,
            Away,
            InAMeeting,
            DoNotDisturb,
            AppearOffline,
            Busy,
            /// <summary>
            /// Other is 99 and falls outside the table, so UserStatusAsString handles it on its own
            /// path.
            /// </summary>
            Other = 99
        }

        private Status m_status;
        private string m_text;

        [Obfuscation(Exclude = true)]
        public Status Value { get { return m_status; } set { m_status = value; } }

        [Obfuscation(Exclude = true)]
        public string Text { get { return m_text; } set { m_text = value; } }

        public void Set(Status status)
        {
            m_status = status;
            m_text = UserStatusAsString(m_status);
        }

        public void Set(Status status, string text)
        {
            m_status = status;
            m_text = text;
        }

        public UserStatus()
        {
            Set(Status.Offline);
        }

        public UserStatus(Status status)
        {
            Set(status);
        }

        public UserStatus(Status status, string text)
        {
            m_status = status;
            m_text = text;
        }

        public UserStatus(UserStatus copy)
        {
            m_status = copy.m_status;
            m_text = copy.m_text;
        }

        public override string ToString()
        {
            return m_text;
        }

        public override bool Equals(object obj)
        {
            UserStatus copy = obj as UserStatus;
            return copy == null ? false :
                (copy.m_status == m_status) && (copy.m_text == m_text);
        }

        public override int GetHashCode()
        {
            return m_status.GetHashCode();
        }

        public UserStatus Clone()
        {
            return new UserStatus(this);
        }

        public static string UserStatusAsString(UserStatus.Status status)
        {
            if (status == UserStatus.Status.Other)
                return UserStatusStrings[UserStatusStrings.Length - 1];

            // For an enum, GetHashCode returns its numeric value, which serves as the index; for
            // example, Away (3) gives "Away". Any value from 9 to 98 or above 99 is out of range
            // and throws IndexOutOfRangeException.
            return UserStatusStrings[status.GetHashCode()];
        }
    }
}
