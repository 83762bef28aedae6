using System;
using System.IO;
using System.Globalization;
using System.Threading;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// UID is the persistent ID of the facts enginer
    /// The UID is persisted to a file so that it stays the same across restarts
    /// </summary>
    public class FactsEngineUid
    {
        private static FactsEngineUid instance = null;
        private static Mutex createMutex = new Mutex();
        private static readonly string uidCreationMutexName = "B8BD2E9C-8093-4BD6-A68A-A5108A2A4958";
        private Mutex uidCreationMutex;
        private string uid; 

        public static FactsEngineUid Instance
        {
            get
            {
                // Double-checked creation. The process-local mutex keeps two threads from building
                // two instances.
                if (instance == null)
                {
                    try
                    {
                        createMutex.WaitOne();
                        if (instance == null)
                        {
                            instance = new FactsEngineUid();
                        }
                    }
                    finally
                    {
                        createMutex.ReleaseMutex();
                    }
                }
                return instance;
            }
        }


        /// <summary>
        /// This method ensures that a ID is always available
        /// If no UID found, attempts to create a UID
        /// If fails to create a UID, no UID available
        /// </summary>
        /// <returns>UID as string if UID available, else empty string</returns>
        public string GetUid()
        {
            // The fast path returns without taking the lock once a uid is known. An empty result
            // is retried on every call.
            if (!string.IsNullOrEmpty(uid))
            {
                return uid;
            }

            try
            {
                // The named mutex keeps processes on this machine from each creating a different
                // uid. The file is read again inside the lock so that a uid written by another
                // process is picked up.
                this.uidCreationMutex.WaitOne();
                uid = ReadPersistedUid();
                if (string.IsNullOrEmpty(uid))
                {
                    uid = CreateAndPersistUid();
                }
            }
            finally
            {
                this.uidCreationMutex.ReleaseMutex();
            }

            return uid;
        }

        /// <summary>
        /// Ensures that UID is created if not already available
        /// So that no further tasks need to be performed to enable facts engine on this machine
        /// </summary>
        public void EnsureAvailable()
        {
            this.GetUid();
        }

        private static string CreateAndPersistUid()
        {
            string uid = string.Empty;
            try
            {
                // The "D" format is the hyphenated 36-character form, stored upper case.
                string newUid = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
                newUid = newUid.ToUpperInvariant();
                // The uid is only kept if the write succeeds. On failure the empty string is
                // returned, and the next call tries again.
                File.WriteAllText(GetUidPersistFilename(), newUid);
                uid = newUid;
            }
            catch (Exception e)
            {
                Factory.GetInstance<ILogger>().LogError("FactsEngineUid", string.Format("Unable to persist uid; Error:{0}", e.ToString()));
            }

            return uid;
        }

        private static string ReadPersistedUid()
        {
            string uid = string.Empty;
            string uidPersistFileName = GetUidPersistFilename();
            if (File.Exists(uidPersistFileName))
            {
                try
                {
                    uid = File.ReadAllText(uidPersistFileName);
                }
                catch (Exception e)
                {
                    Factory.GetInstance<ILogger>().LogError("FactsEngineUid", string.Format("Unable to read persisted uid; Error:{0}", e.ToString()));
                }
            }

            return uid;
        }

        private static string GetUidPersistFilename()
        {
            // Needs an initialized EventUploaderContext. Otherwise CurrentContext throws, and the
            // read and create helpers do not catch that.
            return Path.Combine(EventUploaderContext.CurrentContext.FolderForPersistence, "FactsEngine.UID");
        }

        private FactsEngineUid()
        {
            this.uidCreationMutex = new Mutex(false, uidCreationMutexName);
        }
    }
}
