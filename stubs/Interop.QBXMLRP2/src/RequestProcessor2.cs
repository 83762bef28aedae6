// Stand-in for the host's qbXML request processor (COM class RequestProcessor2 of Interop.QBXMLRP2). The host program
// is not here: OpenConnection names the application, BeginSession opens a company file on disk (the path given or,
// when it is empty, the file the host has open: key CompanyFile of [Host] in the INI file named by QBHOST_INI) and
// hands out a ticket, and ProcessRequest answers from the company's data (CompanyData). The qbXML versions the host
// speaks are key QBXMLVersions of the same section (comma separated). Failures raise COMException, as the COM object does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Interop.QBXMLRP2
{
    public class RequestProcessor2
    {
        internal const int E_FAIL = unchecked((int)0x80004005);

        private readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private string appName;

        public AuthPreferences AuthPreferences { get; } = new AuthPreferences();

        public void OpenConnection(string appID, string appName)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new COMException("An application name is required to open a connection", E_FAIL);
            }
            this.appName = appName;
        }

        public string BeginSession(string qbFileName, QBFileMode reqFileMode)
        {
            if (appName == null)
            {
                throw new COMException("BeginSession needs an open connection", E_FAIL);
            }
            string file = string.IsNullOrEmpty(qbFileName) ? HostSetting("CompanyFile") : qbFileName;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                throw new COMException($"Could not open the company file '{file}'", E_FAIL);
            }
            string ticket = Guid.NewGuid().ToString("B");
            sessions.Add(ticket, Path.GetFullPath(file));
            return ticket;
        }

        public string ProcessRequest(string ticket, string inputRequest)
        {
            return new CompanyData(GetCurrentCompanyFileName(ticket)).ProcessRequest(inputRequest);
        }

        public string GetCurrentCompanyFileName(string ticket)
        {
            if (ticket == null || !sessions.TryGetValue(ticket, out string file))
            {
                throw new COMException("The ticket does not name an open session", E_FAIL);
            }
            return file;
        }

        public object QBXMLVersionsForSession(string ticket)
        {
            GetCurrentCompanyFileName(ticket);
            return (HostSetting("QBXMLVersions") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).ToArray();
        }

        public void EndSession(string ticket)
        {
            GetCurrentCompanyFileName(ticket);
            sessions.Remove(ticket);
        }

        public void CloseConnection()
        {
            if (appName == null)
            {
                throw new COMException("The connection is not open", E_FAIL);
            }
            sessions.Clear();
            appName = null;
        }

        internal static string HostSetting(string key)
        {
            string ini = Environment.GetEnvironmentVariable("QBHOST_INI");
            if (string.IsNullOrEmpty(ini) || !File.Exists(ini))
            {
                return null;
            }
            bool inHost = false;
            foreach (string line in File.ReadAllLines(ini).Select(l => l.Trim()))
            {
                int eq = line.IndexOf('=');
                if (line.StartsWith("["))
                {
                    inHost = line.Trim('[', ']', ' ').Equals("Host", StringComparison.OrdinalIgnoreCase);
                }
                else if (inHost && eq > 0 && line.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim().Trim('"');
                }
            }
            return null;
        }
    }
}
