/*
 * Extension helpers that open and close a request-processor session from connection data and set
 * up an owner-scoped AppLock data extension in the company file. They also convert between stored
 * app data and connection data. Lock setup formats qbXML from QBQueryResource templates with the
 * owner id wrapped in braces. It sends that XML through an ISession and reads status or
 * data-extension elements from the XML reply. A failed add throws OperationFailedException, and
 * malformed reply XML surfaces as the exception from XElement.Parse.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions;
using Intuit.QBDT.Webconnector.QBConnector.SessionManagement;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Intuit.QBDT.Webconnector.QBConnector
{
	public static class QBExtension
    {
        private const string StatusOK = "Status OK";

        /// <summary>
        /// Preferences and auth flags are applied after OpenConnection and before BeginSession. The
        /// returned ticket is what later ProcessRequest and Disconnect calls need.
        /// </summary>
        public static string Connect(this IQBProxy proxy, QBConnectionData data)
        {
            proxy.OpenConnection(data.AppId, data.AppName);
            proxy.SetPersonalDataPreference(data.PersonalDataPrefType);
            proxy.SetUnAttendedModePreference(data.UnattendeModePrefType);
            proxy.SetAuthFlags((int)data.AuthFlags);
            return proxy.BeginSession(data.CompanyFilepath, data.FileMode);
        }

        /// <summary>
        /// Ends the ticket's session before closing the connection, the reverse order of Connect.
        /// </summary>
        public static void Disconnect(this IQBProxy proxy, string ticket)
        {
            proxy.Endsession(ticket);
            proxy.CloseConnection();
        }

        /// <summary>
        /// Each step runs only when its query says the item is missing, so repeated calls add
        /// nothing twice. The extension definition comes first, then the AppLock value for this
        /// owner. Either add throws OperationFailedException unless its reply reports Status OK.
        /// </summary>
        public static void InitializeLock(this ISession connector)
        {
            if(!IsLockExtensionAvailable(connector))
            {
                string response = connector.ProcessRequest(string.Format(QBQueryResource.LockAddExtRequest, GetFormatedOwnerId(connector.OwnerId)));
                response.ValidateAddExtentions();
            }

            if(!IsLockInitialized(connector))
            {
                string response = connector.ProcessRequest(string.Format(QBQueryResource.LockAddRequest, GetFormatedOwnerId(connector.OwnerId)));
                response.ValidateLockInitialization();
            }
        }

        /// <summary>
        /// True only when some DataExtRet under CompanyRet has both an OwnerID equal to the braced
        /// owner id and the name AppLock. A reply without CompanyRet gives false.
        /// </summary>
        public static bool IsLockInitialized(this ISession connector)
        {
            string response = connector.ProcessRequest(string.Format(QBQueryResource.LockAvailableRequest, GetFormatedOwnerId(connector.OwnerId)));
            XElement qbxmlMsgsRs = XElement.Parse(response);
            XElement dataExtQueryRs = qbxmlMsgsRs.Element("QBXMLMsgsRs")?.Element("CompanyQueryRs")?.Element("CompanyRet");

            if (dataExtQueryRs != null)
            {
                var dataextRetList = dataExtQueryRs.Elements("DataExtRet").ToList();
                foreach(var ext in dataextRetList)
                {
                    XElement ownerId = ext.Element("OwnerID");
                    XElement dataExtName = ext.Element("DataExtName");
                    if(ownerId != null && ownerId.Value.Equals(GetFormatedOwnerId(connector.OwnerId)) && dataExtName != null && dataExtName.Value.Equals("AppLock"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Example: "abc" becomes "{abc}", and a null owner id becomes "{}".
        /// </summary>
        public static string GetFormatedOwnerId(this string ownerId)
        {
            return "{" + ownerId + "}";
        }

        /// <summary>
        /// Unknown or missing preference strings fall back to the optional or do-not-care defaults.
        /// An auth value of zero or less becomes all three flags.
        /// </summary>
        public static QBConnectionData ToQBConnetionData(this QBAppData data)
        {
            QBConnectionData connectionData = new QBConnectionData(data.AppId, data.AppName, data.AuthFlags.ToAuthFlag(), data.OwnerId);

            connectionData.SetFileMode(data.FileMode);
            connectionData.SetPersonalDataPrefType(data.PersonalDataPrefType);
            connectionData.SetUnattendeModePrefType(data.UnattendeModePrefType);

            return connectionData;
        }

        /// <summary>
        /// Enum names are stored with ToString, and the string setters read them back
        /// case-insensitively, so qbFileOpenMultiUser survives a round trip. AppId loses every
        /// occurrence of the text passed to Replace, not only a leading one.
        /// </summary>
        public static QBAppData ToQBAppData(this QBConnectionData data)
        {
            return new QBAppData
            {
                AppId = data.AppId.Replace("INTUIT_WC3_", ""),
                AppName = data.AppName,
                OwnerId = data.OwnerId,
                FileMode = data.FileMode.ToString(),
                AuthFlags = (int)data.AuthFlags,
                PersonalDataPrefType = data.PersonalDataPrefType.ToString(),
                UnattendeModePrefType = data.UnattendeModePrefType.ToString()
            };
        }

        #region private methods

        private static bool IsLockExtensionAvailable(this ISession connector)
        {
            string response = connector.ProcessRequest(string.Format(QBQueryResource.LockExtQueryRequest, GetFormatedOwnerId(connector.OwnerId)));
            XElement qbxmlMsgsRs = XElement.Parse(response);
            XElement dataExtQueryRs = qbxmlMsgsRs.Element("QBXMLMsgsRs")?.Element("DataExtDefQueryRs");

            // The == true comparison turns a missing element, attribute or value (null) into
            // false.
            return dataExtQueryRs?.Attribute("statusMessage")?.Value?.Equals(StatusOK,StringComparison.OrdinalIgnoreCase) == true;
        }

        private static void ValidateLockInitialization(this string response)
        {
            XElement dataExtAddRs = XElement.Parse(response).Element("QBXMLMsgsRs")?.Element("DataExtAddRs");
            string value = dataExtAddRs?.Attribute("statusMessage")?.Value;
            // A missing attribute counts as failure, as does any status other than Status OK
            // compared case-insensitively.
            if (value == null || !value.Equals(StatusOK, StringComparison.OrdinalIgnoreCase))
            {
                throw new OperationFailedException("Failed to initialize lock extension");
            }
        }

        private static void ValidateAddExtentions(this string reponse)
        {
            XElement dataExtDefAddRs = XElement.Parse(reponse).Element("QBXMLMsgsRs")?.Element("DataExtDefAddRs");
            string value = dataExtDefAddRs?.Attribute("statusMessage")?.Value;
            if (value == null || !value.Equals(StatusOK, StringComparison.OrdinalIgnoreCase))
            {
                throw new OperationFailedException("Failed to create lock extension");
            }
        }

        /// <summary>
        /// Example: 0 or -1 gives 14, meaning Pro, Premier and Enterprise together. A positive
        /// value such as 6 is cast straight through as Pro plus Premier, even though no named
        /// member equals 6.
        /// </summary>
        public static AuthFlag ToAuthFlag(this int authflg)
        {
            if (authflg <= 0)
            {
                return AuthFlag.Enterprise | AuthFlag.Premier | AuthFlag.Pro;
            }
            else
            {
                return (AuthFlag)authflg;
            }
        }

        #endregion

    }
}
