/*
 * Builds paths for the file manager's log, client list, vault and batch-upgrade summary under a
 * folder in the user's local application data. That folder is created on every access, so callers
 * can write to the returned paths directly.
 */
using System;
using System.IO;

namespace QfmCommon.Utilities
{
    /// <summary>
    /// The File Manager's own files, all kept in the user's data folder (%LOCALAPPDATA%\Intuit\FenriVex File Manager).
    /// </summary>
    public static class QfmFileUtilities
    {
        /// <summary>
        /// A relative two-level subfolder, joined to the local application data path on each
        /// access.
        /// </summary>
        private static readonly string _dataFolderName = Path.Combine("Intuit", "FenriVex File Manager");

        public static string DataFolder
        {
            get
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _dataFolderName);
                // A no-op when the folder exists; it runs every time any path property is read.
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string LogFile { get { return Path.Combine(DataFolder, "QfmLog.txt"); } }

        public static string ClientsFile { get { return Path.Combine(DataFolder, "Clients.xml"); } }

        public static string VaultFile { get { return Path.Combine(DataFolder, "Vault.dat"); } }

        public static string BatchUpgradeSummaryLogFile { get { return Path.Combine(DataFolder, "BatchUpgradeSummary.log"); } }
    }
}
