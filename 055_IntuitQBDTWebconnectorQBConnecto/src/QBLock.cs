/*
 * Holds an application lock on a company file, stored as the AppLock data-extension value whose
 * first colon-separated part is LOCKED or something else. Creating the object first queries that
 * value. When it is not locked by this machine, it writes LOCKED with this machine's name and
 * checks the value in the reply. Failure throws QBFileLockException. Dispose writes UNLOCKED only
 * if this instance holds the lock, so the lock lasts from construction to disposal.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions;
using Intuit.QBDT.Webconnector.Logger;
using Intuit.QBDT.Webconnector.QBConnector.SessionManagement;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Intuit.QBDT.Webconnector.QBConnector
{
	public class QBLock : IQBLock
    {
        private const string LockedKey = "LOCKED";
        private const string UnLockedKey = "UNLOCKED";

        public bool Locked { get; private set; }

        public ISession QbConnection { get; private set; }

        public QBLock(ISession connection)
        {
            QbConnection = connection;
            Lock();
        }

        /// <summary>
        /// Locked is cleared only after the unlock request returns, so a second Dispose sends
        /// nothing; the unlock reply is not inspected.
        /// </summary>
        public void Dispose()
        {
            if (Locked)
            {
                QbConnection.ProcessRequest(GetUnLockRequest());
                Locked = false;
            }
        }

        #region Private Methods

        private void Lock()
        {
            // A lock already held by this machine is reused without writing; a lock held by
            // another machine throws from IsLockedByMe before any write.
            Locked = IsLockedByMe();

            if (!Locked)
            {
                string response = QbConnection.ProcessRequest(GetLockRequest());
                // The value read back from the modify reply decides success; a null value counts
                // as not locked and leads to the throw below.
                string status = GetModLockStatus(response);
                if (IsLockedByMe(status))
                {
                    Locked = true;
                }
                else
                {
                    throw new QBFileLockException("Failed to lock the Qb file for this transcation");
                }
            }
        }

        private bool IsLockedByMe()
        {
            string result = GetLockStatus();
            return IsLockedByMe(result);
        }

        /// <summary>
        /// Examples on machine PC1: "LOCKED:PC1" or plain "LOCKED" give true, "LOCKED:PC2" throws
        /// QBFileLockException, and "UNLOCKED:" or null give false.
        /// </summary>
        private bool IsLockedByMe(string queryResult)
        {
            bool bLocked = false;
            string[] result = queryResult?.Split(':');

            if (result != null && result[0] == LockedKey)
            {
                if (result.Length > 1 && result[1] != Environment.MachineName)
                {
                    throw new QBFileLockException($"Same QB file is locked from another system by same app {QbConnection.AppName}");
                }

                bLocked = true;
            }

            return bLocked;
        }

        /// <summary>
        /// Returns the DataExtValue of the first DataExtRet named AppLock, matched by name only. It
        /// returns null when the reply has no CompanyRet or no such entry.
        /// </summary>
        private string GetLockStatus()
        {
            Log.Debug("Executing lock query");

            string response = QbConnection.ProcessRequest(GetLockQuery());
            XElement qbxmlMsgsRs = XElement.Parse(response);
            XElement companyQueryRs = qbxmlMsgsRs.Element("QBXMLMsgsRs")?.Element("CompanyQueryRs")?.Element("CompanyRet");

            if (companyQueryRs != null)
            {
                var dataextRetList = companyQueryRs.Elements("DataExtRet").ToList();
                foreach (var ext in dataextRetList)
                {
                    XElement dataExtName = ext.Element("DataExtName");
                    if (dataExtName != null && dataExtName.Value.Equals("AppLock"))
                    {
                        return ext.Element("DataExtValue")?.Value;
                    }
                }
            }

            return null;
        }

        private string GetLockQuery()
        {
            return string.Format(QBQueryResource.LockQuery, QBExtension.GetFormatedOwnerId(QbConnection.OwnerId));
        }

        private string GetModLockStatus(string status)
        {
            XElement qbxmlMsgsRs = XElement.Parse(status);
            XElement dataExtAddRs = qbxmlMsgsRs.Element("QBXMLMsgsRs")?.Element("DataExtModRs")?.Element("DataExtRet")?.Element("DataExtValue");
            return dataExtAddRs?.Value;
        }

        private string GetLockRequest()
        {
            return string.Format(QBQueryResource.LockRequest, QBExtension.GetFormatedOwnerId(QbConnection.OwnerId), LockedKey, Environment.MachineName);
        }

        /// <summary>
        /// Uses the same template as locking, with UNLOCKED and an empty machine name in place of
        /// LOCKED and this machine's name.
        /// </summary>
        private string GetUnLockRequest()
        {
            return string.Format(QBQueryResource.LockRequest, QBExtension.GetFormatedOwnerId(QbConnection.OwnerId), UnLockedKey, string.Empty);
        }

        #endregion
    }
}
