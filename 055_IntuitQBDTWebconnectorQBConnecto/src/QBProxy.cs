/*
 * Thin pass-through from IQBProxy to a single RequestProcessor2 created with the proxy, so every
 * call on one proxy shares one connection. Sessions are identified by the ticket BeginSession
 * returns.
 */
using Interop.QBXMLRP2;

namespace Intuit.QBDT.Webconnector.QBConnector
{
	public sealed partial class QBProxy : IQBProxy
    {
        RequestProcessor2 rp;
        public QBProxy()
        {
            rp = new RequestProcessor2();
        }
        public string BeginSession(string companyFileName, QBFileMode mode)
        {
            return rp.BeginSession(companyFileName, mode);
        }

        public void CloseConnection()
        {
            rp.CloseConnection();
        }

        public void Endsession(string ticket)
        {
                rp.EndSession(ticket);
        }

        public string GetCurrentCompanyFile(string ticket)
        {
            return rp.GetCurrentCompanyFileName(ticket);
        }

        public void OpenConnection(string appId, string appName)
        {
            rp.OpenConnection(appId, appName);
        }

        /// <summary>
        /// Returns the processor's qbXML reply unchanged; the ticket comes from BeginSession on
        /// this same processor.
        /// </summary>
        public string ProcessRequest(string ticket, string queryData)
        {
            string response = rp.ProcessRequest(ticket, queryData);
            return response;
        }

        /// <summary>
        /// If the processor's AuthPreferences is not an AuthPreferences, including when it is null,
        /// the setting is skipped without error. The other two preference setters behave the same
        /// way.
        /// </summary>
        public void SetAuthFlags(int authFlag)
        {
            if (rp.AuthPreferences is AuthPreferences prefs)
            {
                prefs.PutAuthFlags(authFlag);
            }
        }

        public void SetPersonalDataPreference(QBXMLRPPersonalDataPrefType type)
        {
            if (rp.AuthPreferences is AuthPreferences prefs)
            {
                prefs.PutPersonalDataPref(type);
            }
        }

        public void SetUnAttendedModePreference(QBXMLRPUnattendedModePrefType type)
        {
            if (rp.AuthPreferences is AuthPreferences prefs)
            {
                prefs.PutUnattendedModePref(type);
            }
        }
    }
}
