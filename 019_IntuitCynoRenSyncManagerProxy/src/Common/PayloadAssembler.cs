using System;
using System.IO;

namespace Intuit.CynoRen.SyncManagerProxy.Common
{
    /// <summary>
    /// Joins the chunks of a payload in the order they come; Close hands the whole payload to the callback.
    /// </summary>
    internal class PayloadAssembler
    {
        private readonly Action<byte[]> onPayloadAssembled;
        private readonly MemoryStream payload = new MemoryStream();

        public PayloadAssembler(Action<byte[]> onPayloadAssembled)
        {
            this.onPayloadAssembled = onPayloadAssembled;
        }

        /// <summary>Adds the first count bytes of the chunk.</summary>
        public void AddChunk(byte[] chunk, int count)
        {
            payload.Write(chunk, 0, count);
        }

        public void Close()
        {
            onPayloadAssembled(payload.ToArray());
            payload.Dispose();
        }
    }
}
