/*
 * Carries the settings needed to open a company-file session: application identity, owner id, file
 * path, auth flags and three preference enums. The string setters turn names, in any letter case,
 * into the interop enums. On null or unknown text they fall back to the optional or do-not-care
 * value. The extension methods use these setters to rebuild this object from stored app data.
 */
using System;
using Interop.QBXMLRP2;

namespace Intuit.QBDT.Webconnector.QBConnector
{
    /// <summary>
    /// Values are distinct bits, so they can be combined: Pro, Premier and Enterprise together give
    /// 14, which ToAuthFlag returns for a zero or negative input.
    /// </summary>
    public enum AuthFlag
    {
        Pro = 2,
        Premier = 4,
        Enterprise = 8
    }
    public class QBConnectionData
    {
        public string AppId { get; set; }
        public string AppName { get; set; }
        public string RealmId { get; set; }
        public string CompanyFilepath { get; set; }
        public QBXMLRPUnattendedModePrefType UnattendeModePrefType { get; set; } = QBXMLRPUnattendedModePrefType.umpOptional;
        public QBXMLRPPersonalDataPrefType PersonalDataPrefType { get; set; } = QBXMLRPPersonalDataPrefType.pdpOptional;
        public QBFileMode FileMode { get; set; } = QBFileMode.qbFileOpenDoNotCare;
        public AuthFlag AuthFlags { get; set; }
        public string OwnerId { get; set; }

        /// <summary>
        /// Company path and realm id start as empty strings rather than null, so a session key
        /// built from AppId and RealmId is just the AppId until a realm is set.
        /// </summary>
        public QBConnectionData(string appId, string appName, AuthFlag authFlags,string ownerId)
        {
            AppId = appId;
            AppName = appName;
            CompanyFilepath = "";
            AuthFlags = authFlags;
            OwnerId = ownerId;
            RealmId = "";
        }

        public void SetUnattendeModePrefType(string type)
        {
            // ToLower makes the match case-insensitive, and a null type falls to default; for
            // example "UMPREQUIRED" gives required, while null or "x" gives optional. The other
            // two setters follow the same pattern.
            switch (type?.ToLower())
            {
                case "umprequired":
                    UnattendeModePrefType = QBXMLRPUnattendedModePrefType.umpRequired;
                    break;
                case "umpoptional":
                default:
                    UnattendeModePrefType =  QBXMLRPUnattendedModePrefType.umpOptional;
                    break;
            }
        }

        public void SetPersonalDataPrefType(string type)
        {
            switch (type?.ToLower())
            {
                case "pdprequired":
                    PersonalDataPrefType = QBXMLRPPersonalDataPrefType.pdpRequired;
                    break;
                case "pdpnotneeded":
                    PersonalDataPrefType = QBXMLRPPersonalDataPrefType.pdpNotNeeded;
                    break;
                case "pdpoptional":
                default:
                    PersonalDataPrefType = QBXMLRPPersonalDataPrefType.pdpOptional;
                    break;
            }
        }

        public void SetFileMode(string mode)
        {
            switch (mode?.ToLower())
            {
                case "qbfileopensingleuser":
                    FileMode = QBFileMode.qbFileOpenSingleUser;
                    break;
                case "qbfileopenmultiuser":
                    FileMode = QBFileMode.qbFileOpenMultiUser;
                    break;
                case "qbfileopendonotcare":
                default:
                    FileMode = QBFileMode.qbFileOpenDoNotCare;
                    break;
            }
        }
    }
}
