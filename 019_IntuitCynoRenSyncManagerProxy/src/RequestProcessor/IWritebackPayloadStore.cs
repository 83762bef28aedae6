using System.Linq;

namespace Intuit.CynoRen.SyncManagerProxy.RequestProcessor
{
    /// <summary>
    /// Temporary store for write-back payloads, addressed by ids from CreateNewPayloadId.
    /// </summary>
    internal interface IWritebackPayloadStore
    {
        //
        // Summary:
        //     Saves the payload in the store.
        //
        // Parameters:
        //   payloadId:
        //     The unique identifier to associate with the payload.
        //
        //   payload:
        //     The Payload to store.
        void SetPayload(int payloadId, byte[] payload);

        //
        // Summary:
        //     Determine if the payload exists in the store.
        //
        // Parameters:
        //   payloadId:
        //     Unique identifier for the payload.
        //
        // Returns:
        //     True if the payload is contained in the store. False otherwise.
        bool HasPayload(int payloadId);

        //
        // Summary:
        //     Get the payload.
        //
        // Parameters:
        //   payloadId:
        //     Unique identifier for the payload.
        //
        // Returns:
        //     The payload.
        byte[] GetPayload(int payloadId);

        //
        // Summary:
        //     Clear the payload from the store.
        //
        // Parameters:
        //   payloadId:
        //     Unique identifier for the payload.
        void ClearPayload(int payloadId);

        //
        // Summary:
        //     Creates a new payload id.
        //
        // Returns:
        //     The unique Id for the payload.
        int CreateNewPayloadId();
    }
}
