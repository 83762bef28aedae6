using System;
using System.IO;
using System.Text;
using System.Threading;
using Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService;
using Block = ManagedCommon.Utils.SharedMemory.QBSharedMemory;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging.SharedMemory
{
    /// <summary>
    /// A named shared memory segment with a mutex and a data-transfer-complete event, both sides
    /// opening it by the same names. The block, its lock and its signal are ManagedCommon's
    /// QBSharedMemory: the mutex is its lock and the event its source signal.
    /// </summary>
    public class Segment : IDisposable
    {
        [Flags]
        public enum DataSecurity : uint
        {
            /// <summary>
            /// Wipe the block after reading it.
            /// </summary>
            ClearMemory = 1
        };

        // Lock and WaitForDataTransferCompleteSignal wait without a time limit.
        private static readonly TimeSpan kWaitForever = TimeSpan.FromMilliseconds(int.MaxValue);

        private Block m_block;

        /// <summary>
        /// Create and Attach both open the block by name, creating it when nobody has yet.
        /// Throws SharedMemoryException when it cannot be opened.
        /// </summary>
        public Segment(string name, string mutexName, string eventName, SharedMemoryCreationFlag creationFlag, int size)
        {
            m_block = new Block(name, mutexName, eventName, null, size);
            try
            {
                m_block.Open();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new SharedMemoryException(string.Format("Cannot open shared memory {0}: {1}", name, e.Message));
            }
        }

        public void Lock()
        {
            m_block.Lock(kWaitForever);
        }

        public void Unlock()
        {
            m_block.Unlock();
        }

        public void WaitForDataTransferCompleteSignal()
        {
            m_block.WaitForSourceSignal(kWaitForever);
        }

        public void SignalDataTransferComplete()
        {
            m_block.SignalSource();
        }

        public void ResetDataTransferCompleteSignal()
        {
            m_block.ResetSourceSignal();
        }

        public void SetDataAsString(string data)
        {
            m_block.PutInMemory(data);
        }

        public string GetDataAsString(DataSecurity dataSecurity)
        {
            string data = m_block.RetrieveFromMemory(Block.DataSecurity.None);
            if ((dataSecurity & DataSecurity.ClearMemory) != 0)
            {
                m_block.PutInMemory(new string('\0', Encoding.UTF8.GetByteCount(data)));
                m_block.PutInMemory(string.Empty);
            }
            return data;
        }

        public void Dispose()
        {
            m_block.Close();
        }
    }
}
