using System;
using ManagedCommon.Utils.SharedMemory;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService
{
    /// <summary>
    /// The Web Connector's end of the channel the host's bridge writes its commands to: the named shared memory
    /// "QBWCSharedMemory" with the signals "QBWCSharedMemoryQBDT" (set here: ready, or the reply is in memory)
    /// and "QBWCSharedMemoryWC" (set by the bridge: a request is in memory). Replies are written encrypted,
    /// as the bridge reads them.
    /// </summary>
    public class QBMessaging : IDisposable
    {
        public const string SharedMemoryName = "QBWCSharedMemory";
        public const string SignalNameQBDT = "QBWCSharedMemoryQBDT";
        public const string SignalNameWC = "QBWCSharedMemoryWC";
        public const int SharedMemorySize = 8192;

        private readonly QBSharedMemory memory;

        public QBMessaging(int memorySize = SharedMemorySize)
        {
            memory = new QBSharedMemory(SharedMemoryName, SharedMemoryName, SignalNameQBDT, SignalNameWC, memorySize);
        }

        /// <summary>
        /// Opens the memory and tells the bridge the channel is ready.
        /// </summary>
        public bool Open()
        {
            if (!memory.Open())
            {
                return false;
            }
            memory.ResetDestinationSignal();
            memory.SignalSource();
            return true;
        }

        /// <summary>
        /// The next request, or null when none came within the timeout.
        /// </summary>
        public string WaitForRequest(TimeSpan timeout)
        {
            if (!memory.WaitForDestinationSignal(timeout))
            {
                return null;
            }
            memory.ResetDestinationSignal();
            return memory.RetrieveFromMemory(QBSharedMemory.DataSecurity.None);
        }

        public void Reply(string json)
        {
            memory.PutInMemory(json, QBSharedMemory.DataSecurity.Encrypted);
            memory.SignalSource();
        }

        public void Dispose()
        {
            memory.ResetSourceSignal();
            memory.Close();
        }
    }
}
