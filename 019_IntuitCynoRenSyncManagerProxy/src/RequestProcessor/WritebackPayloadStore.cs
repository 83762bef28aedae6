using System;
using System.Collections.Generic;
using System.Linq;

namespace Intuit.CynoRen.SyncManagerProxy.RequestProcessor
{
    /// <summary>
    /// Holds write-back payloads keyed by int id; a key with a null value means the id is reserved
    /// but no payload is set yet.
    /// </summary>
    internal class WritebackPayloadStore : IWritebackPayloadStore
    {
        /// <summary>
        /// Plain Dictionary with no locking, so concurrent callers must serialise access
        /// themselves.
        /// </summary>
        private Dictionary<int, byte[]> sessionToPayloadMap = new Dictionary<int, byte[]>();
        private Func<int> PayloadIdGenerator;
        private Random idGenerator;

        public WritebackPayloadStore()
            : this(null)
        {
        }

        /// <summary>
        /// A supplied generator lets tests force ids, including repeated ones, to exercise the
        /// retry loop.
        /// </summary>
        internal WritebackPayloadStore(Func<int> payloadIdGenerator)
        {
            if (payloadIdGenerator != null)
            {
                PayloadIdGenerator = payloadIdGenerator;
            }
            else
            {
                PayloadIdGenerator = GetNewPayloadIdDefault;
            }
        }

        //
        // Summary:
        //     Creates a new payload id.
        //
        // Returns:
        //     The unique Id for the payload.
        public int CreateNewPayloadId()
        {
            int retVal = PayloadIdGenerator();
            // Retries until an id not already in the map, whether reserved or filled; this never
            // ends if the generator only yields ids already taken.
            while (HasPayload(retVal))
            {
                retVal = PayloadIdGenerator();
            }

            // Reserve the payloadId so that no later call to CreateNewPayloadId returns this same id
            sessionToPayloadMap[retVal] = null;

            return retVal;
        }

        // Summary:
        //     Saves the payload in the store.
        //
        // Parameters:
        //   payloadId:
        //     The unique identifier to associate with the payload.
        //
        //   payload:
        //     The Payload to store.
        public void SetPayload(int payloadId, byte[] payload)
        {
            // Overwrites any existing payload, and accepts an id never returned by
            // CreateNewPayloadId.
            sessionToPayloadMap[payloadId] = payload;
        }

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
        public bool HasPayload(int payloadId)
        {
            // True for reserved ids too, even though GetPayload then returns null.
            return sessionToPayloadMap.ContainsKey(payloadId);
        }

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
        public byte[] GetPayload(int payloadId)
        {
            // Throws KeyNotFoundException for an unknown or cleared id; returns null for an id
            // reserved but not yet set.
            return sessionToPayloadMap[payloadId];
        }

        //
        // Summary:
        //     Clear the payload from the store.
        //
        // Parameters:
        //   payloadId:
        //     Unique identifier for the payload.
        public void ClearPayload(int payloadId)
        {
            // Removing an absent id is a no-op; once removed, the id can be handed out again.
            sessionToPayloadMap.Remove(payloadId);
        }


        private int GetNewPayloadIdDefault()
        {
            if (idGenerator == null)
            {
                // Seeded from the low 32 bits of the clock ticks; Next gives non-negative values
                // from 0 up to int.MaxValue - 1.
                idGenerator = new Random((int)DateTime.Now.Ticks);
            }
            return idGenerator.Next();
        }
    }
}
