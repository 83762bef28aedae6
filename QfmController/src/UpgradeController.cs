using System;
using System.IO;
using QfmCommon.Utilities;
using QfmController.ControllerInterface;
using QfmController.FileOperations;
using QfmExternalCommunication;
using QfmExternalCommunication.Properties;
using QfmModel;

namespace QfmController
{
    /// <summary>
    /// Batch upgrade of company files to the installed FenriVex version.
    /// </summary>
    public class UpgradeController : IUpgradeController
    {
        /// <summary>
        /// The company files (.QBW) older than the installed version; of those, the ones given when any are given.
        /// </summary>
        public ClientFileCollection ListCheckedFiles(ClientCollection clients, ClientFileCollection initialFiles)
        {
            var files = new ClientFileCollection();
            foreach (var client in clients)
            {
                foreach (var file in client.ClientFiles)
                {
                    bool wanted = initialFiles == null || initialFiles.Count == 0 || initialFiles.Contains(file.FilePath);
                    if (wanted && QBUpgrader.NeedsUpgrade(file) && !files.Contains(file.FilePath))
                    {
                        files.Add(file);
                    }
                }
            }
            return files;
        }

        public string UpgradeFile(ClientFile file, string clientName)
        {
            var result = QBUpgrader.Instance.Upgrade(file);
            BatchUpgradeLogger.LogBatchUpgradeResult(clientName, file.FullPath, result);
            return result;
        }
    }

    /// <summary>
    /// Upgrades a company file. The host program that rewrites the file is not here: its stand-in sets the file's
    /// version to the installed one.
    /// </summary>
    public class QBUpgrader
    {
        private static readonly QBUpgrader _instance = new QBUpgrader();

        public static QBUpgrader Instance { get { return _instance; } }

        public static bool NeedsUpgrade(ClientFile file)
        {
            return ExternalFileInfo.IsCompanyFileExtension(file.Extension) && file.MajorRelease < QBLauncher.InstalledMajorVersion;
        }

        /// <summary>
        /// Pre-check of the batch upgrade: a network file not approved by the user. A refusal goes to the summary log.
        /// </summary>
        public string DetermineUnsupportedDriveMessage(string fullPath, string clientName, bool upgradeNetwork)
        {
            return BatchUpgradeLogger.LogPreCheckFailure(clientName, fullPath, !upgradeNetwork && QBUpgradeHelper.IsFilePathOnNetworkDrive(fullPath)
                ? string.Format("{0}: files on a network drive are upgraded only when you approve it.", clientName)
                : string.Empty);
        }

        public string Upgrade(ClientFile file)
        {
            if (!File.Exists(file.FullPath))
            {
                return "The file was not found.";
            }
            if (!NeedsUpgrade(file) || new QBFileInfo(file.FullPath).MajorRelease >= QBLauncher.InstalledMajorVersion)
            {
                return "The file does not need an upgrade.";
            }
            QfmLogger.LogMessage("upgrading " + file.FullPath + " to " + QBLauncher.InstalledVersion);
            QBFileInfo.WriteVersion(file.FullPath, QBLauncher.InstalledVersion);
            return QBResource.UpgradeSuccess;
        }
    }

    public static class QBUpgradeHelper
    {
        private const string _fenriVexProcessName = "qbw32";
        private const string _quickStartProcessName = "QBW32QuickStart";

        public static bool AreOtherFenriVexProcessesRunning()
        {
            return System.Diagnostics.Process.GetProcessesByName(_fenriVexProcessName).Length > 0;
        }

        public static void CloseQuickStartProcessesIfAny()
        {
            foreach (var process in System.Diagnostics.Process.GetProcessesByName(_quickStartProcessName))
            {
                process.CloseMainWindow();
            }
        }

        public static bool IsFilePathOnNetworkDrive(string path)
        {
            if (path.StartsWith(@"\\", StringComparison.Ordinal))
            {
                return true;
            }
            var root = Path.GetPathRoot(path);
            return !string.IsNullOrEmpty(root) && new DriveInfo(root).DriveType == DriveType.Network;
        }

        /// <summary>
        /// A file another program holds open, or one that is gone, cannot be upgraded: answers the message to show
        /// (also written to the summary log), else empty.
        /// </summary>
        public static string CheckIfQbwFileIsLockedForBatchUpdate(string path, string clientName)
        {
            try
            {
                using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return string.Empty;
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                return BatchUpgradeLogger.LogPreCheckFailure(clientName, path, string.Format("{0}: the file was not found.", clientName));
            }
            catch (IOException ex)
            {
                return BatchUpgradeLogger.LogPreCheckFailure(clientName, path, string.Format("{0}: the file is in use ({1}).", clientName, ex.Message));
            }
        }
    }

    /// <summary>
    /// The batch upgrade summary log (BatchUpgradeSummary.log in the data folder).
    /// </summary>
    public static class BatchUpgradeLogger
    {
        public static void LogBatchUpgradeTitleMessage()
        {
            File.AppendAllText(QfmFileUtilities.BatchUpgradeSummaryLogFile,
                string.Format("{0}Batch upgrade {1:yyyy-MM-dd HH:mm:ss}{0}", Environment.NewLine, DateTime.Now));
        }

        public static void LogBatchUpgradeResult(string clientName, string path, string result)
        {
            File.AppendAllText(QfmFileUtilities.BatchUpgradeSummaryLogFile,
                string.Format("{0}\t{1}\t{2}{3}", clientName, path, result, Environment.NewLine));
        }

        /// <summary>
        /// A pre-check's answer: a refusal (not empty) is logged as the file's result; the answer is handed back.
        /// </summary>
        public static string LogPreCheckFailure(string clientName, string path, string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                LogBatchUpgradeResult(clientName, path, message);
            }
            return message;
        }
    }

    /// <summary>
    /// The account check of the licence form goes to the licensing server, which is not here: the check always refuses.
    /// </summary>
    public static class QBAccessController
    {
        public static bool IsValidAccount(string firstName, string lastName, string email, string zipCode, string phoneNumber, string licenseNumber)
        {
            QfmLogger.LogErrorMessage("account check: the licensing server cannot be reached");
            return false;
        }

        public static bool IsValidToken(string token)
        {
            QfmLogger.LogErrorMessage("token check: the licensing server cannot be reached");
            return false;
        }
    }
}
