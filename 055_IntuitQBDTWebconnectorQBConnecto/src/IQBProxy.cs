/*
 * Describes a ticket-based connection to the company-file request processor. A caller opens a
 * connection, sets preferences, and begins a session that yields a ticket. It then sends requests
 * with that ticket, ends the session and closes the connection.
 */
using Interop.QBXMLRP2;

namespace Intuit.QBDT.Webconnector.QBConnector
{
    public interface IQBProxy
    {
        void OpenConnection(string appId, string appName);

        string BeginSession(string companyFileName, QBFileMode mode);

        string GetCurrentCompanyFile(string ticket);

        string ProcessRequest(string ticket, string queryData);

        void Endsession(string ticket);

        void CloseConnection();

        string GetMaxVersion(string ticket);

        void SetAuthFlags(int authFlag);

        void SetPersonalDataPreference(QBXMLRPPersonalDataPrefType type);

        void SetUnAttendedModePreference(QBXMLRPUnattendedModePrefType type);
    }
}
