/*
 * Per-user messenger preferences kept in a database table, exposed as a singleton. Init must be
 * called exactly once with a connection; it creates the table if it is absent and records the
 * connection's user name, and GetInstance throws until that has happened. Each bool property loads
 * its value from the database on first read and caches it in a TriStateBool field. Setters update
 * that cache and then write an upsert row. The CanShow properties combine the global switch, the
 * specific switch and the messenger visibility held by QBInfo.
 */
using System;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    public class QBMsgPrefs
    {
        static QBMsgPrefs()
        {
        }

        /// <summary>
        /// Throws on a second call, so the user name and connection stay fixed for the life of the
        /// process.
        /// </summary>
        internal static void Init(DBConnection dbConnection)
        {
            if (s_instance != null)
            {
                throw new InvalidOperationException("QBMsgPrefs is already initialized");
            }

            s_instance = new QBMsgPrefs(dbConnection);
        }

        public static QBMsgPrefs GetInstance()
        {
            if (s_instance == null)
            {
                throw new InvalidOperationException("QBMsgPrefs is being accessed when not initialized");
            }

            return s_instance;
        }

        public bool ShowAnyNotifications
        {
            get { return GetPrefBool(ref m_showNotifications, Prefs.EnableNotifications, UserName, kDefaultTrue); }
            set { SetPrefBool(ref m_showNotifications, Prefs.EnableNotifications, UserName, value); }
        }

        public bool ShowUserNotifications
        {
            get { return GetPrefBool(ref m_showUserNotifications, Prefs.EnableUserNotifications, UserName, kDefaultTrue); }
            set { SetPrefBool(ref m_showUserNotifications, Prefs.EnableUserNotifications, UserName, value); }
        }

        public bool CanShowUserNotifications
        {
            // All three conditions must hold. && short-circuits, so when the global switch is off
            // the user-specific preference is never read from the database.
            get { return ShowAnyNotifications && ShowUserNotifications && QBInfo.GetInstance().QBMessengerVisible; }
        }

        public bool ShowMsgNotifications
        {
            get { return GetPrefBool(ref m_showMsgNotifications, Prefs.EnableMsgNotifications, UserName, kDefaultTrue); }
            set { SetPrefBool(ref m_showMsgNotifications, Prefs.EnableMsgNotifications, UserName, value); }
        }

        public bool CanShowMsgNotifications
        {
            get { return ShowAnyNotifications && ShowMsgNotifications && QBInfo.GetInstance().QBMessengerVisible; }
        }

        private string UserName
        {
            get { return m_userName; }
        }

        private string AppSettingUser
        {
            get { return kAppSettingUser; }
        }

        /// <summary>
        /// Reads dbConnection.ConnectionUser.Name, so a connection without a user throws here,
        /// before the table statement is run.
        /// </summary>
        private QBMsgPrefs(DBConnection dbConnection)
        {
            m_dbConnection = dbConnection;
            m_userName = dbConnection.ConnectionUser.Name;
            InsertPrefsTable();
        }

        private void InsertPrefsTable()
        {
            m_dbConnection.SqlWrite(kCreatePrefsTableSQL);
        }

        /// <summary>
        /// Hits the database only while the cached field is Uninitialized. After the first read,
        /// later reads return the cached value and ignore changes other processes make to the row.
        /// </summary>
        private bool GetPrefBool(ref TriStateBool memberBool, Prefs whichPref, string userName, bool defaultValue)
        {
            if (memberBool == TriStateBool.Uninitialized)
            {
                bool retVal = ReadPrefBool(whichPref, userName, defaultValue);
                memberBool = retVal ? TriStateBool.True : TriStateBool.False;
            }
            return memberBool == TriStateBool.True;
        }

        private void SetPrefBool(ref TriStateBool memberBool, Prefs whichPref, string userName, bool newValue)
        {
            // The cache is updated before the write, so if WritePrefBool throws, this instance
            // still reports the new value.
            memberBool = newValue ? TriStateBool.True : TriStateBool.False;
            WritePrefBool(whichPref, userName, newValue);
        }

        /// <summary>
        /// Read a boolean preference from the BSM IM preferences database.
        /// </summary>
        private bool ReadPrefBool(Prefs whichPref, string userName, bool defaultValue)
        {
            // bool.ToString yields "True" or "False", and the stored text is compared
            // case-insensitively with "True". For example, a stored "true" reads as true, any
            // other text reads as false, and a missing row falls back to the default text.
            return ReadPrefString(whichPref, userName, defaultValue.ToString()).Equals(true.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Read a integer preference from the BSM IM preferences database.
        /// </summary>
        private int ReadPrefInt(Prefs whichPref, string userName, int defaultValue)
        {
            return Convert.ToInt32(ReadPrefString(whichPref, userName, defaultValue.ToString()));
        }

        /// <summary>
        /// Read a string preference from the BSM IM preferences database.
        /// </summary>
        private string ReadPrefString(Prefs whichPref, string userName, string defaultValue)
        {
            string retValue = defaultValue;
            // The preference key is the enum member's name, such as 'EnableNotifications', not its
            // number.
            string strWrite = string.Format(kReadSQL, whichPref.ToString(), EscapeSqlLiteral(userName));
            // A failed read may have overwritten the out value, so it is put back to the default.
            if (SqlErrorId.kSuccess != m_dbConnection.SqlReadString(strWrite, out retValue))
            {
                retValue = defaultValue;
            }
            return retValue;
        }

        /// <summary>
        /// Write a boolean preference to the BSM IM preferences database.
        /// </summary>
        private void WritePrefBool(Prefs whichPref, string userName, bool value)
        {
            WritePrefString(whichPref, userName, value.ToString());
        }

        /// <summary>
        /// Write an integer preference to the BSM IM preferences database.
        /// </summary>
        private void WritePrefInt(Prefs whichPref, string userName, int value)
        {
            WritePrefString(whichPref, userName, value.ToString());
        }

        /// <summary>
        /// Write a string preference to the BSM IM preferences database.
        /// </summary>
        private void WritePrefString(Prefs whichPref, string userName, string value)
        {
            string strWrite = string.Format(kWriteSQL, whichPref.ToString(), EscapeSqlLiteral(userName), EscapeSqlLiteral(value));
            m_dbConnection.SqlWrite(strWrite);
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so the value fits inside a quoted SQL literal; for example,
            // it's becomes it''s. A null value stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        private enum Prefs
        {
            /// <summary>
            /// The names of these members, not their numbers, are stored as prefs_name.
            /// </summary>
            EnableNotifications = 1,
            EnableUserNotifications,
            EnableMsgNotifications
        }

        private enum TriStateBool
        {
            /// <summary>
            /// Marks a cached preference that has not yet been loaded from the database.
            /// </summary>
            Uninitialized = -1, // The init value of member database name flags
            False = 0,
            True = 1
        }

        private string m_userName;

        private TriStateBool m_showNotifications = TriStateBool.Uninitialized;
        private TriStateBool m_showUserNotifications = TriStateBool.Uninitialized;
        private TriStateBool m_showMsgNotifications = TriStateBool.Uninitialized;

        private DBConnection m_dbConnection;

        private static QBMsgPrefs s_instance;

        private const bool kDefaultTrue = true;
        private const bool kDefaultFalse = false;

        // Define app setting constant just for clean readability of settings.
        private const string kAppSettingUser = "Company Pref";

        /// <summary>
        /// Creates the table only when it is missing. The primary key on (prefs_name,
        /// prefs_user_name) allows one row per preference per user.
        /// </summary>
        private const string kCreatePrefsTableSQL = 
            "IF (NOT EXISTS (SELECT 1 FROM systable WHERE table_name = 'QBIM_Prefs')) THEN CREATE TABLE QBAdminGroup.QBIM_Prefs (  prefs_name      varchar(256) NOT NULL,  prefs_user_name varchar(256) NOT NULL,  prefs_value     varchar(256) NOT NULL,  PRIMARY KEY (prefs_name,prefs_user_name)); GRANT ALL ON QBAdminGroup.QBIM_Prefs TO QBAdminGroup FROM QBAdminGroup; GRANT SELECT,INSERT,DELETE,UPDATE ON QBAdminGroup.QBIM_Prefs TO QBUserGroup FROM QBAdminGroup; END IF;";
        private const string kReadSQL =
            "SELECT prefs_value FROM QBIM_Prefs WHERE prefs_name='{0}' AND prefs_user_name='{1}';";
        /// <summary>
        /// ON EXISTING UPDATE makes the insert replace the value when that name and user already
        /// have a row, so repeated writes do not fail on the key.
        /// </summary>
        private const string kWriteSQL =
            "INSERT INTO QBIM_Prefs (prefs_name,prefs_user_name,prefs_value) ON EXISTING UPDATE VALUES ('{0}','{1}','{2}');";
    }
}
