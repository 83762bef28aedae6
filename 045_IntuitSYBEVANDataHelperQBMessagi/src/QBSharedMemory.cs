using System;
using System.Text;
using Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService;
using Intuit.SYBEVAN.DataHelper.QBMessaging.SharedMemory;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    public class QBSharedMemory
    {
        [Flags]
        public enum DataSecurity : uint
        {
            ClearMemory = 1
        };

        /// <summary>
        /// Flag for uniqueness.
        /// </summary>
        private const string kSharedMemoryName = "QBIMSharedMemory";
        /// <summary>
        /// "Local\\" keeps the mutex and event in the current session's namespace, so both
        /// processes must run in the same session.
        /// </summary>
        private const string kSharedMemoryMutex = "Local\\{0}::Mutex";
        private const string kSharedMemorySignal = "Local\\{0}::Event";
        /// <summary>
        /// The BSMIM can store a maximum of 4K worth of characters in memory.
        /// </summary>
        private const int kSharedMemorySize = 4096;

        /// <summary>
        /// Do all our shared memory work...
        /// </summary>
        private Segment m_sharedMemory = null;

        public QBSharedMemory()
        {
        }

        /// <summary>
        /// Returns true if this is the first use of the shared memory, false if the segment is already allocated by someone else.
        /// </summary>
        public bool Open()
        {
            bool result = false;
            try
            {
                // Suffixing the segment name with the major version keeps different major versions
                // from sharing a segment. This means SetQBMajorVersion must be called first.
                string memoryId = kSharedMemoryName + QBInfo.GetInstance().QBMajorVersion;

                // Create a unique mutex to control access to the shared memory block
                StringBuilder lockName = new StringBuilder();
                lockName.AppendFormat(kSharedMemoryMutex, memoryId);

                // Create a unique signal to let one side know that the other has changed the content of the shared memory block
                StringBuilder dataReady = new StringBuilder();
                dataReady.AppendFormat(kSharedMemorySignal, memoryId);

                // If the memory exists, this will link to it, otherwise it will create it and then link to it
                m_sharedMemory = new Segment(memoryId,
                    lockName.ToString(), dataReady.ToString(), SharedMemoryCreationFlag.Attach, kSharedMemorySize);
                // Only SharedMemoryException is caught; any other exception propagates to the
                // caller.
                result = true;
            }
            catch (SharedMemoryException e)
            {
                Logger.WriteToLog("Shared Memory Exception: ", e);
                Logger.WriteToLog(e.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Close this application's view on the (one) shared memory segment.
        /// </summary>
        public void Close()
        {
            // Close does not set the field back to null, so IsOpen stays true after Close.
            if (IsOpen())
            {
                m_sharedMemory.Dispose();
            }
        }

        public bool IsOpen()
        {
            return (m_sharedMemory != null);
        }

        /// <summary>
        /// Grab the shared memory mutex for exclusive write to memory access.
        /// </summary>
        public void Lock()
        {
            // Every call below assumes Open succeeded; otherwise it throws NullReferenceException.
            m_sharedMemory.Lock();
        }

        /// <summary>
        /// Release the shared memory mutex for exclusive write to memory access.
        /// </summary>
        public void Unlock()
        {
            m_sharedMemory.Unlock();
        }

        /// <summary>
        /// Relinquish access, help wait until other side is done transferring.
        /// </summary>
        public void WaitForDataTransferCompleteSignal()
        {
            m_sharedMemory.WaitForDataTransferCompleteSignal();
        }

        /// <summary>
        /// Signal other side that the data has been consumed.
        /// </summary>
        public void SignalDataTransferComplete()
        {
            m_sharedMemory.SignalDataTransferComplete();
        }

        /// <summary>
        /// Reset to set up the signal the other side through shared memory.
        /// </summary>
        public void ResetDataTransferCompleteSignal()
        {
            m_sharedMemory.ResetDataTransferCompleteSignal();
        }

        /// <summary>
        /// actionId is not written to the segment; only the content is stored.
        /// </summary>
        public void PutInMemory(QBInterAppCmds.ActionsToQB actionId, string content)
        {
            m_sharedMemory.SetDataAsString(content);
        }

        public string RetrieveFromMemory(DataSecurity dataSecurity)
        {
            // The flag values must stay numerically the same as Segment.DataSecurity, because the
            // conversion is a plain cast.
            return m_sharedMemory.GetDataAsString((Segment.DataSecurity)dataSecurity);
        }
    }
}
