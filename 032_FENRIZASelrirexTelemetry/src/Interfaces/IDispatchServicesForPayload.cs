using System.Collections.Generic;

namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// Names of the cloud logging services a payload type is sent to.
    /// </summary>
    public interface IDispatchServicesForPayload
    {
        IList<string> ServicesForPayloadType(string payloadTypeIdentifier);
    }
}
