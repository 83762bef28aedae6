using System.IO;

namespace Intuit.CynoRen.SyncManagerProxy.Common
{
    /// <summary>
    /// Reads a payload out in chunks, from its start to its end.
    /// </summary>
    internal class PayloadSplitter
    {
        private readonly MemoryStream payload;

        public PayloadSplitter(byte[] payload)
        {
            this.payload = new MemoryStream(payload, false);
        }

        /// <summary>Fills the buffer with the next bytes; returns how many, 0 at the end.</summary>
        public int ReadChunk(byte[] buffer)
        {
            return payload.Read(buffer, 0, buffer.Length);
        }

        public void Close()
        {
            payload.Dispose();
        }
    }
}
