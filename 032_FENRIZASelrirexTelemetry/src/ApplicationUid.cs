/*
 * Gives the application one persistent identifier shared by every process on the machine. GetUid
 * returns the cached value if it has one. Otherwise it takes a machine-wide named mutex, reads the
 * identifier file from the version-independent persist folder, and writes a new uppercase GUID
 * there only if the read yields nothing. Holding the mutex across read-then-create keeps two
 * processes from writing different identifiers. The file location comes from the IApplicationInfo
 * resolved through Factory, so that must be registered before the first call.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace FENRIZA.Selrirex.Telemetry
{
    public class ApplicationUid : IApplicationUidProvider
    {
        /// <summary>
        /// The fixed name makes every instance, in every process on the machine, contend for the
        /// same OS mutex.
        /// </summary>
        private static readonly string uidCreationMutexName = "E3FF2352-B122-48D3-AF88-0BC95738FC8F";
        /// <summary>
        /// This is public and writable, and it sets the identifier file name: "Selrirex" gives
        /// "Selrirex.UID".
        /// </summary>
        public static string AppName = "Selrirex";
        private String uid;
        private Mutex uidCreationMutex;

        public string GetUid()
        {
            // Only a non-empty value short-circuits; an empty result from a failed attempt makes
            // the next call read and create again.
            if (!string.IsNullOrEmpty(uid))
            {
                return uid;
            }

            try
            {
                // Blocks until any other thread or process holding the same named mutex releases
                // it.
                uidCreationMutex.WaitOne();
                uid = ReadPersistedUid();
                if (String.IsNullOrEmpty(uid))
                {
                    uid = CreateAndPersistUid();
                }
            }
            finally
            {
                uidCreationMutex.ReleaseMutex();
            }
            return uid;
        }

        public void EnsureAvailable()
        {
            GetUid();
        }
        private static String CreateAndPersistUid()
        {
            String uid = String.Empty;
            try
            {
                // Format "D" gives 36 characters: 32 hex digits in hyphen-separated groups,
                // uppercased on the next line.
                string newUid = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
                newUid = newUid.ToUpperInvariant();
                string path = GetUidPersistFilename();
                File.WriteAllText(path, newUid);
                uid = newUid;
            }
            catch (Exception ex)
            {
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("ApplicationUid", "Error while creating and persisting Uid {0}", ex.ToString());
            }
            // Empty when the write failed, because uid is only assigned after the file has been
            // written.
            return uid;
        }

        private static String ReadPersistedUid()
        {
            String persistedUid = String.Empty;
            String uidFile = GetUidPersistFilename();
            if (File.Exists(uidFile))
            {
                try
                {
                    persistedUid = File.ReadAllText(uidFile);
                }
                catch (Exception ex)
                {
                    ILogger logger = Factory.GetInstance<ILogger>();
                    logger.LogError("ApplicationUid", "Error while reading Uid {0}", ex.ToString());
                }
            }
            // The file text is returned unmodified, so any surrounding whitespace becomes part of
            // the identifier. A missing or unreadable file yields empty, which makes GetUid create
            // a new one.
            return persistedUid;
        }

        private static String GetUidPersistFilename()
        {
            IApplicationInfo applicationInfo = Factory.GetInstance<IApplicationInfo>();
            string uidFile = Path.Combine(applicationInfo.PersistPathVersionIndependent, AppName + ".UID");
            return uidFile;
        }

        public ApplicationUid()
        {
            uidCreationMutex = new Mutex(false, uidCreationMutexName);
        }
    }
}
