/*
 * Defines the command protocol: ServiceConstants holds the command names, ServiceCommand pairs one
 * name with an untyped payload, and each request class is the payload shape for the command of the
 * same name. ServiceResponse starts in a failed state, with StatusError and "Failed to handle
 * Request", so a handler that returns it without setting fields reports failure.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel
{
    public class ServiceConstants
    {
        public const string CreateWssConnectionRequest = "CreateWssConnectionRequest";
        public const string SubscribeAppRequest = "SubscribeAppRequest";
        public const string UnSubscribeAppRequest = "UnSubscribeAppRequest";
        public const string QueryWssConnectionRequest = "QueryWssConnectionRequest";
        public const string TerminateWssConnectionRequest = "TerminateWssConnectionRequest";
        public const string ReconnectWssConnectionRequest = "ReconnectWssConnectionRequest";
        /// <summary>
        /// The string value "ConnectionAlive" differs from the constant's name, so matching must
        /// use the constant and not its name.
        /// </summary>
        public const string IsConnectionAlive = "ConnectionAlive";
        public const string UnsupportedCommand = "Unsupported Command";
    }

    public class ServiceCommand
    {
        public string Command { get; set; }
        /// <summary>
        /// Typed as object, so a receiver must convert it to the request class that matches
        /// Command.
        /// </summary>
        public object Payload { get; set; }
    }

    public class CreateWssConnectionRequest
    {
        public string RealmId { get; set; }
        public string CompanyFilepath { get; set; }
        public string IdSlot { get; set; }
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

    public class TerminateWssConnectionRequest
    {
        public string RealmId { get; set; }
        public string IdSlot { get; set; }
        public bool Remove { get; set; }
    }

    public class ReconnectWssConnectionRequest
    {
        public string RealmId { get; set; }
        public Application AppInfo { get; set; }
        public string IdSlot { get; set; }
    }

    public class ServiceResponse
    {
        /// <summary>
        /// Defaults to 0 while StatusCode defaults to an error, so the two fields must be set
        /// together to report success consistently.
        /// </summary>
        public int HResult
        {
            get;set;
        }

        /// <summary>
        /// Default value : ResponseStatusCodes.StatusError
        /// </summary>
        public ResponseStatusCodes StatusCode
        {
            get; set;
        } = ResponseStatusCodes.StatusError;

        /// <summary>
        /// Default value : "Failed to handle Request"
        /// </summary>
        public string Message
        {
            get;set;
        } = "Failed to handle Request";
    }
}
