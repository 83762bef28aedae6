using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace ManagedCommon.Utils.SharedMemory
{
    /// <summary>
    /// A named block of memory shared between two processes, with a lock and two signals: the source
    /// signal (set by the side that owns the block when it is ready or has answered) and the destination
    /// signal (set by the side that wrote a request). The block is a memory-mapped file of that name in
    /// the temp folder; the lock and both signals are words at its start, so every process that opens
    /// the same name sees the same lock and signals.
    /// </summary>
    public class QBSharedMemory
    {
        [Flags]
        public enum DataSecurity : uint
        {
            None = 0,
            /// <summary>The content is protected for the current user (ProtectedData).</summary>
            Encrypted = 1
        }

        // Header words: lock owner (process id, 0 = free), source signal, destination signal, data length.
        private const int LockOffset = 0;
        private const int SourceOffset = 4;
        private const int DestinationOffset = 8;
        private const int LengthOffset = 12;
        private const int HeaderSize = 16;
        private const int PollMilliseconds = 5;

        private readonly string name;
        private readonly int size;

        private MemoryMappedFile file;
        private MemoryMappedViewAccessor view;

        public QBSharedMemory(string name, string lockName, string sourceSignalName, string destinationSignalName, int size)
        {
            // The lock and the two signals live in the block's header, so their names need no object of their own.
            this.name = name;
            this.size = size;
        }

        /// <summary>Creates the block, or attaches to it when another process made it already.</summary>
        public bool Open()
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".shm");
            FileStream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            if (stream.Length < HeaderSize + size)
            {
                stream.SetLength(HeaderSize + size);
            }
            file = MemoryMappedFile.CreateFromFile(stream, null, 0, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
            view = file.CreateViewAccessor(0, HeaderSize + size);
            return true;
        }

        public void Close()
        {
            if (view != null)
            {
                view.Dispose();
                view = null;
            }
            if (file != null)
            {
                file.Dispose();
                file = null;
            }
        }

        /// <summary>
        /// Takes the lock for this process; false when it stays taken past the timeout. A lock left by a
        /// process that has ended is taken over, as an abandoned mutex is.
        /// </summary>
        public bool Lock(TimeSpan timeout)
        {
            int self = System.Diagnostics.Process.GetCurrentProcess().Id;
            return WaitFor(() =>
            {
                int owner = CompareExchange(LockOffset, self, 0);
                return owner == 0 || (owner != self && !IsRunning(owner) && CompareExchange(LockOffset, self, owner) == owner);
            }, timeout);
        }

        public void Unlock()
        {
            view.Write(LockOffset, 0);
            Flush();
        }

        public bool WaitForSourceSignal(TimeSpan timeout) { return WaitFor(() => view.ReadInt32(SourceOffset) != 0, timeout); }

        public bool WaitForDestinationSignal(TimeSpan timeout) { return WaitFor(() => view.ReadInt32(DestinationOffset) != 0, timeout); }

        public void SignalSource() { SetWord(SourceOffset, 1); }

        public void SignalDestination() { SetWord(DestinationOffset, 1); }

        public void ResetSourceSignal() { SetWord(SourceOffset, 0); }

        public void ResetDestinationSignal() { SetWord(DestinationOffset, 0); }

        public void PutInMemory(string content, DataSecurity dataSecurity = DataSecurity.None)
        {
            byte[] data = Encoding.UTF8.GetBytes(content ?? string.Empty);
            if ((dataSecurity & DataSecurity.Encrypted) != 0)
            {
                data = ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser);
            }
            if (data.Length > size)
            {
                throw new InvalidOperationException(string.Format("{0} bytes do not fit in shared memory {1} of {2} bytes", data.Length, name, size));
            }
            view.WriteArray(HeaderSize, data, 0, data.Length);
            view.Write(LengthOffset, data.Length);
            Flush();
        }

        public string RetrieveFromMemory(DataSecurity dataSecurity)
        {
            int length = view.ReadInt32(LengthOffset);
            byte[] data = new byte[length];
            view.ReadArray(HeaderSize, data, 0, length);
            if ((dataSecurity & DataSecurity.Encrypted) != 0)
            {
                data = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
            }
            return Encoding.UTF8.GetString(data);
        }

        private void SetWord(int offset, int value)
        {
            view.Write(offset, value);
            Flush();
        }

        private void Flush()
        {
            view.Flush();
        }

        private unsafe int CompareExchange(int offset, int value, int comparand)
        {
            byte* start = null;
            view.SafeMemoryMappedViewHandle.AcquirePointer(ref start);
            try
            {
                return Interlocked.CompareExchange(ref *(int*)(start + view.PointerOffset + offset), value, comparand);
            }
            finally
            {
                view.SafeMemoryMappedViewHandle.ReleasePointer();
            }
        }

        private static bool IsRunning(int processId)
        {
            try
            {
                return !System.Diagnostics.Process.GetProcessById(processId).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static bool WaitFor(Func<bool> condition, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (!condition())
            {
                if (DateTime.UtcNow >= end)
                {
                    return false;
                }
                Thread.Sleep(PollMilliseconds);
            }
            return true;
        }
    }
}
