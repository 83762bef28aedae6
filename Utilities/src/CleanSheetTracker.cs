/*
 * Collects the figures of one repair run in public fields that callers fill in, then appends them
 * as one text section to a tracking file kept in the same folder as the tool's log. The
 * constructor seeds only the installed-product count. Every other field starts at zero, false or
 * empty text (SelfService at one) until the caller sets it. The caller should set these fields
 * before calling UpdateTrackingData, which reads them all by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Utilities
{
    /// <summary>
    /// The figures of one run of the tool (what was checked, found, fixed, recovered and uploaded). UpdateTrackingData
    /// records them, one "[time]" section of Name=value lines, in QBFileDrTracking.log beside the tool's log.
    /// </summary>
    public class CleanSheetTracker
    {
        public CleanSheetTracker(QBProducts products)
        {
            // A null product list is recorded as zero installed products rather than failing.
            InstalledProducts = products == null ? 0 : products.NumberOfQBVersions;
        }

        /// <summary>
        /// Resolved on every read from Logger.LogFile, so changing the log location moves the
        /// tracking file too. GetFullPath first turns a bare log file name into a path, so
        /// GetDirectoryName does not return an empty folder.
        /// </summary>
        public static string TrackingFile =>
            Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Logger.LogFile)), "QBFileDrTracking.log");

        public int InstalledProducts;
        public string ToolVersion = "";
        public int QFDMode;
        public string FileName = "";
        public decimal FileSize;
        public int FileMajorVersion;
        public int FileMinorVersion;
        public string FileFlavour = "";
        public int ProblemFound;
        public int ProblemFixed;
        public int FixAttempted;
        public string Result = "";
        public int AdrFound;
        public int AdrUsed;
        public int ADRMajorVersion;
        public int ADRMinorVersion;
        public string ADRFlavour = "";
        public int SupportValid;
        public string LicenseNo = "";
        public int SelfService = 1;
        public int UploadClicked;
        public int UploadSucceeded;
        public string UploadIncompleteReason = "";
        public double AverageUploadSpeed;
        public int NDTChecked;
        public bool NDTUserResponse;
        public string NDTResult = "";
        public int NDTProblemFound;
        public int NDTFixAttempted;
        public int NDTProblemFixed;
        public int NetworkConnectivity;
        public int ReverseIPLookup;
        public string HostingMode = "";
        public string WindowsFirewall = "";
        public int WindowsFirewallBlocking;
        public int WindowsFirewallFixed;
        public string ThirdPartyFirewall = "";
        public string PortFinderService = "";
        public int PortFinderServiceBefore;
        public int PortFinderServiceAfter;
        public int DBServiceReachable;
        public int DBServiceReachableAfter;
        public string FileOpenStatus = "";
        public int FileDirWritable;
        public int FileDirWritableAfter;
        public int FolderShared;
        public int FolderShareClicked;
        public int FolderShareSuceeded;

        public void UpdateTrackingData()
        {
            StringBuilder text = new StringBuilder("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]" + Environment.NewLine);
            // Reflection picks up each public instance field, so a new public field is written
            // without further code. Properties and private fields are not written.
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Values go through Append(object), so a bool prints as True or False and a null
                // string field prints as just "Name=".
                text.Append(field.Name).Append('=').Append(field.GetValue(this)).Append(Environment.NewLine);
            }
            // An exception from the append reaches the caller, and then the log line below is not
            // written.
            File.AppendAllText(TrackingFile, text.ToString());
            Logger.WriteToFileInfo("Tracking data recorded in " + TrackingFile);
        }
    }
}
