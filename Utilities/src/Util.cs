/*
 * Static helpers around the repair run. They back up the company file into a folder beside it,
 * open folders, files and links through the shell, and test whether a file is held open by another
 * program. There are also small checks for network, running process, installation, e-mail syntax
 * and status text. The backup and process helpers log a failure and return false instead of
 * throwing, so callers must test the result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace Utilities
{
    /// <summary>File, process and text helpers of the tool.</summary>
    public static class Util
    {
        public const string BackupFolderName = "QBFD_Backup";

        /// <summary>Copies the company file into QBFD_Backup beside it, named with the time of the copy.</summary>
        public static bool CreateCompanyFileBackup(string companyFile)
        {
            try
            {
                string folder = BackupFolder(companyFile);
                Directory.CreateDirectory(folder);
                // For example, Books.QBW becomes Books_ followed by a fourteen-digit
                // year-to-second stamp, then .QBW. Overwrite is on, so two backups within the same
                // second leave only the later copy.
                string target = Path.Combine(folder, Path.GetFileNameWithoutExtension(companyFile) + "_"
                    + DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetExtension(companyFile));
                File.Copy(companyFile, target, true);
                Logger.WriteToFileInfo("Backup of the company file made: " + target);
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Backup failed: " + ex);
                return false;
            }
        }

        public static string BackupFolder(string companyFile)
        {
            // GetFullPath comes first so a bare file name resolves against the current directory
            // instead of giving an empty folder name.
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(companyFile)), BackupFolderName);
        }

        public static void ViewBackupFolder(string companyFile)
        {
            StartProcess(BackupFolder(companyFile), null);
        }

        public static void ViewFile(string file)
        {
            StartProcess(file, null);
        }

        public static void OpenURL(string url)
        {
            StartProcess(url, null);
        }

        public static bool StartProcess(string file, string arguments)
        {
            try
            {
                // Non-null arguments are wrapped in double quotes so a path with spaces stays one
                // argument. Shell execution lets a folder, document or URL open with its
                // associated program.
                Process.Start(new ProcessStartInfo(file, arguments == null ? "" : "\"" + arguments + "\"") { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Could not start " + file + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>True when another program holds the file open (it cannot be opened for exclusive use).</summary>
        public static bool FileIsInUse(string file)
        {
            try
            {
                // ReadWrite with FileShare.None fails while any other handle is open on the file,
                // which is what marks it as in use.
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                // A missing file also raises an IOException, so File.Exists separates missing
                // (false) from locked (true).
                return File.Exists(file);
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>Whether the accounting program (QBW32) runs.</summary>
        public static bool IsQBRunning()
        {
            return Process.GetProcessesByName("QBW32").Length > 0;
        }

        /// <summary>The first installed program (QBProducts) that can open the file; its exe in fullExeName.</summary>
        public static bool IsMatchingInstallationFound(string companyFile, bool checkVersion, ref string fullExeName)
        {
            // With a null install path, only the products listed in the host settings are
            // considered, and the first existing one is taken.
            string exe = new QBProducts(null).Installed.FirstOrDefault();
            fullExeName = exe ?? "";
            return exe != null && File.Exists(companyFile);
        }

        public static bool IsValidEmailAddress(string address)
        {
            return Regex.IsMatch(address ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>The value after "tag=" in a status text of the form "TAG1=value;TAG2=value;", else "".</summary>
        public static string ParseStatusString(string status, string tag)
        {
            // For example, "ST=OK;ERR=5;" with tag "ERR" gives "5". The key is trimmed but the
            // value is not, the match is case-sensitive, and the first match wins.
            foreach (string field in (status ?? "").Split(';'))
            {
                int eq = field.IndexOf('=');
                if (eq > 0 && field.Substring(0, eq).Trim() == tag)
                {
                    return field.Substring(eq + 1);
                }
            }
            return "";
        }
    }
}
