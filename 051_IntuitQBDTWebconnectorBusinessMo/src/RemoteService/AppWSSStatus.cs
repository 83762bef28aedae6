/*
 * Read-only records of app status: each AppWSSStatus carries an app id, status, message and host
 * name that only its constructors set, and AppWSSStatusResponse groups a list of them under one
 * realm id.
 */
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
   // Class helper for app status
    internal class AppWSSStatus
    {
        public AppWSSStatus(string appId, string status, string message)
        {
            AppId = appId;
            Status = status;
            Message = message;
            // Without a host name the property holds an empty string rather than null, so readers
            // need no null check.
            HostName = "";
        }
        public AppWSSStatus(string appId, string status, string message, string hostname)
        {
            AppId = appId;
            Status = status;
            Message = message;
            HostName = hostname;
        }
        public string AppId { get; private set; }
        public string Status { get; private set; }
        public string Message { get; private set; }
        public string HostName { get; private set; }
    }

    // Constructs the app status response
    internal class AppWSSStatusResponse
    {
        public string RealmId { get; private set; }
        public System.Collections.Generic.List<AppWSSStatus> AppStatus { get;  private set; }

        public AppWSSStatusResponse(string realmId, System.Collections.Generic.List<AppWSSStatus> appStatus)
        {
            // The list is kept by reference, not copied, so later changes the caller makes to it
            // show through AppStatus.
            AppStatus = appStatus;
            RealmId = realmId;
        }
    }
}
