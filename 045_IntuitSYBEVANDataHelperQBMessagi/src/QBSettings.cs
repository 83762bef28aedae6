/*
 * Process-wide singleton that loads the current user's connection string, admin flag and
 * permission bits from the host application. RetrieveQBSettings must succeed before
 * GetConnectionString, UserIsQBAdmin or UserHasPermission return anything but their defaults of
 * empty, false and no bits set.
 */
using System;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    public class QBSettings
    {
        private static QBSettings s_this = new QBSettings();
        private bool m_isAdmin;                 // determines if the user is present in the AdminGroup
        private uint m_permissions;             // user permissions, each bit is 1 for permission applied, 0 for not

        [Flags]
        public enum Permissions : uint
        {
            CanCloseCompanyFiles = 1
        }

        public static QBSettings GetInstance()
        {
            return s_this;
        }

        public bool RetrieveQBSettings()
        {
            bool bRetVal = false;
            try 
            {
                string xml = AppToQBCommunication.GetInstance().GetDataFromQB(
                    true,           // get connection string
                    true);          // get launch parameters
                // The inner try separates failures while parsing or decrypting from failures while
                // fetching the data; each is logged with its own message.
                try
                {
                    QBIMLaunchParameters parms = QBIMLaunchParameters.FromXMLString(xml);
                    // A decryption failure returns an empty string rather than throwing, so this
                    // method can still return true with an empty connection string.
                    m_connectionString = parms.GetDecryptedConnectionString();
                    m_isAdmin = parms.IsAdmin;
                    m_permissions = parms.Permissions;
                    bRetVal = true;
                }
                catch (Exception e)
                {
                    Logger.WriteToLog("Unable to retrieve QB settings from XML", e);
                    // Only the length of the XML is logged, not its contents.
                    Logger.WriteToLog("XML length: {0}", xml == null ? 0 : xml.Length);
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("Unable to retrieve QB settings from shared memory", e);
                Logger.WriteToLog(e.StackTrace);
            }
            return bRetVal;
        }

        internal string GetConnectionString()
        {
            return m_connectionString;
        }

        private string m_connectionString = string.Empty;

        public bool UserHasPermission(uint permissions)
        {
            bool bPermissionExist = false;
            // Every requested bit must be granted. For example, if the request is 1
            // (CanCloseCompanyFiles) and the granted bits are 0, then 1 & 0 = 0, which is not 1,
            // so the result is false. A request of 0 always passes.
            if ((permissions & m_permissions) == permissions)   // fancy way to check permissions
            {
                bPermissionExist = true;                        // if matching bits were applied
            }
            return bPermissionExist;                            
        }

        public bool UserIsQBAdmin()
        {
            return m_isAdmin;
        }

        private QBSettings()
        {
        }
    }
}
