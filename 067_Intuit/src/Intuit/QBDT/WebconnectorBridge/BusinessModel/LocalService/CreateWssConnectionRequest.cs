/*
 * Plain data classes that WebConnectorCommunicator fills in, wraps in a ServiceCommand and
 * serializes to JSON for the channel, plus the ServiceResponse the channel writes its answer into.
 * Each request class goes with one command string. The reconnect and transfer requests add nothing
 * to AppConnectionRequest, so they serialize with the same fields and differ only in the command
 * name sent with them. Any default set here is sent as-is when a caller leaves that field unset.
 */
using System;

namespace Intuit.QBDT.WebconnectorBridge.BusinessModel.LocalService
{
    public class Application
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; } = "";
        public string OwnerId { get; set; } = "";
        public string Uid { get; set; } = "";
        public int AuthFlags { get; set; }
        public string UnattendeModePrefType { get; set; } = "umpOptional";
        public string PersonalDataPrefType { get; set; } = "pdpOptional";
        public string FileMode { get; set; } = "qbFileOpenDoNotCare";
    }

    public class OAuthAndRealmData
    {
        public string RealmId { get; set; }
        public string FilePath { get; set; }
        public string OAuth2SourceSlot { get; set; }
    }

    public class ServiceCommand
    {
        public string Command { get; set; }
        /// <summary>
        /// Typed as object so any request class fits here; Newtonsoft.Json serializes it by its
        /// runtime type, so subclass fields are included.
        /// </summary>
        public Object Payload { get; set; }
    }

    public class CreateWssConnectionRequest
    {
        public string RealmId { get; set; }
        public string CompanyFilepath { get; set; }
        public string IdSlot { get; set; }
    }

    public class AppConnectionRequest
    {
        public string RealmId { get; set; } = "";
        public string CompanyFilepath { get; set; } = "";
        public string IdSlot { get; set; } = "";
        /// <summary>
        /// Created up front so callers can set AppInfo.Id and Name directly; SubscribeAppRequest
        /// has no such default and its AppInfo starts null.
        /// </summary>
        public Application AppInfo { get; set; } = new Application();
    }
   
    public class ReconnectWssConnectionRequest : AppConnectionRequest
    {
    }

    public class TransferAppRequest : AppConnectionRequest
    {
    }

    public class SubscribeAppRequest
    {
        public string RealmId { get; set; }
        public string IdSlot { get; set; }
        public Application AppInfo { get; set; }
    }

    public class UnSubscribeAppRequest
    {
        public string RealmId { get; set; }
        public string AppId { get; set; }
        public bool RemoveApp { get; set; }
    }

    public class QueryWssConnectionRequest
    {
        public string RealmId { get; set; }
        public bool IncludeAppStatus { get; set; }
    }

    public class ServiceResponse
    {
        /// <summary>
        /// These defaults describe a failure, so a response the channel never fills in reads as an
        /// error to callers.
        /// </summary>
        public ResponseStatusCodes StatusCode { get; set; } = ResponseStatusCodes.StatusError;
        public string Message { get; set; } = "Failed to handle Request";
        public int HResult { get; set; }
    }
}
