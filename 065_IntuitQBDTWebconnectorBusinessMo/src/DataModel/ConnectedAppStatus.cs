/*
 * Plain data shapes that report per-realm connection state: token expiry details, whether any app
 * failed to connect, and one status entry per app with its host name.
 */
using System.Collections;
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel
{
    public class ConnectedAppStatus
    {
        public string RealmId { get; set; }

        public AuthStatus authStatus { get; set; }

        /// <summary>
        /// A summary flag kept alongside AppStatuses; nothing here derives it from those entries.
        /// </summary>
        public bool AnyAppUnableToConnect { get; set; }

        public IEnumerable<WCAppstatus> AppStatuses { get; set; }
    }

    public class AuthStatus
    {
        public bool IsTokenExpired { get; set; }

        public int DaysToTokenExpire { get; set; }
    }

    public class WCAppstatus
    {
        public string AppId { get; set; }
        public string Status { get; set; }

        public string Message { get; set; }
        public string HostName { get; set; }
    }

    public class RealmAppStatus
    {
        public string RealmId { get; set; }
        public WCAppstatus[] AppStatus { get; set; }
    }
}
