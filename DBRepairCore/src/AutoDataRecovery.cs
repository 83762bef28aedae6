using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Utilities;

namespace DBRepairCore
{
    /// <summary>
    /// Auto Data Recovery: the program keeps a recent copy of each company file, "&lt;folder&gt;/AutoDataRecovery/
    /// &lt;file name&gt;.adr". RecoverCompanyFile opens that copy in an installed program (QBProducts); when none can,
    /// MakeADRCopyAsMainCompanyFile puts the copy in place of the company file and keeps the damaged file as
    /// "&lt;file&gt;.original" for support.
    /// </summary>
    public class AutoDataRecovery
    {
        public enum ADRInvocationStatus
        {
            AdrInvokeSuccess,
            AdrFindAppSuccess,
            AdrFindAppFailed,
            AdrFileNotFound
        }

        public const string ADRFolderName = "AutoDataRecovery";
        private readonly string m_companyFile;

        public AutoDataRecovery(string companyFile)
        {
            m_companyFile = companyFile;
        }

        public string ADRCopyPath =>
            Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_companyFile)), ADRFolderName, Path.GetFileName(m_companyFile) + ".adr");

        public string OriginalCopyPath => m_companyFile + ".original";

        public bool ADRFound { get; private set; }
        public bool ADRInvokeSuccess { get; private set; }
        public DateTime ADRCopyCreationTime { get; private set; }
        public uint AdrCopyMajorVer { get; private set; }
        public uint AdrCopyRelease { get; private set; }
        public string AdrCopyFlavour { get; private set; } = "";
        public string AdrCopyStratum { get; private set; } = "";

        public bool CheckForADRFile()
        {
            ADRFound = File.Exists(ADRCopyPath);
            if (ADRFound)
            {
                ADRCopyCreationTime = File.GetLastWriteTime(ADRCopyPath);
                GetADRCopyQBVersionInfo();
                Logger.WriteToFileInfo("ADR copy found: " + ADRCopyPath + " of " + ADRCopyCreationTime);
            }
            return ADRFound;
        }

        /// <summary>Version of the ADR copy from its header: "FenriVex 2014" gives 24 (year - 1990), "R5" gives 5.</summary>
        public void GetADRCopyQBVersionInfo()
        {
            CompanyFileHeader header = CompanyFileHeader.Read(ADRCopyPath);
            if (header == null)
            {
                return;
            }
            string version = header["ProductVersion"];
            uint year;
            if (version.Length > 4 && uint.TryParse(version.Substring(version.Length - 4), out year) && year > 1990)
            {
                AdrCopyMajorVer = year - 1990;
            }
            uint release;
            if (header["Release"].StartsWith("R") && uint.TryParse(header["Release"].Substring(1), out release))
            {
                AdrCopyRelease = release;
            }
            AdrCopyFlavour = header["Flavour"];
            AdrCopyStratum = header["Edition"];
        }

        /// <summary>Opens the ADR copy in the first installed program.</summary>
        public ADRInvocationStatus RecoverCompanyFile()
        {
            if (!CheckForADRFile())
            {
                return ADRInvocationStatus.AdrFileNotFound;
            }
            string exe = new QBProducts(null).Installed.FirstOrDefault();
            if (exe == null)
            {
                Logger.WriteToFileInfo("No installed program opens the ADR copy.");
                return ADRInvocationStatus.AdrFindAppFailed;
            }
            try
            {
                Process.Start(exe, "\"" + ADRCopyPath + "\"");
                ADRInvokeSuccess = true;
                return ADRInvocationStatus.AdrInvokeSuccess;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("ADR invocation failed: " + ex.Message);
                return ADRInvocationStatus.AdrFindAppSuccess;
            }
        }

        /// <summary>The ADR copy becomes the company file; the damaged file is kept as .original.</summary>
        public bool MakeADRCopyAsMainCompanyFile()
        {
            try
            {
                if (File.Exists(m_companyFile))
                {
                    File.Copy(m_companyFile, OriginalCopyPath, true);
                }
                File.Copy(ADRCopyPath, m_companyFile, true);
                Logger.WriteToFileInfo("ADR copy " + ADRCopyPath + " is now the company file " + m_companyFile);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logger.WriteToLog("ADR copy not made the company file: " + ex.Message);
                return false;
            }
        }

        /// <summary>Before an upload after a recovery: the damaged original is the file support needs.</summary>
        public bool GetBackOriginalFileForUpload()
        {
            if (File.Exists(OriginalCopyPath))
            {
                return true;
            }
            return File.Exists(m_companyFile);
        }
    }
}
