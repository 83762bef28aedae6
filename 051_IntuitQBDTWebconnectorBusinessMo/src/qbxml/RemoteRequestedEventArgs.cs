using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;

namespace Intuit.QBDT.Webconnector.qbxml
{
    /// <summary>A qbXML request to process for an app.</summary>
    public class RemoteProcessRequestedEventArgs : BaseEventArgs
    {
        public string AppId { get; set; }
        public string Payload { get; set; }
    }

    /// <summary>An app registration request.</summary>
    public class RemoteRegistrationRequestedEventArgs : BaseEventArgs
    {
        public string Payload { get; set; }
    }

    /// <summary>A request for the connection status of the apps.</summary>
    public class RemoteStatusRequestedEventArgs : BaseEventArgs
    {
    }
}
