/*
 * Describes one host file, with its file-system facts and the host's facts read from the file's
 * [Company] section through QBFileInfo. The constructor does all the reading once. Afterwards the
 * properties return these stored values, except FullPath, which is worked out on each call.
 */
using System;
using System.IO;
using QfmExternalCommunication;

namespace QfmModel
{
    /// <summary>
    /// One company, accountant's copy or backup file of a client, with the file system's and the host's facts about it.
    /// </summary>
    public class ClientFile
    {
        /// <summary>
        /// Read once in the constructor, so Version and the company facts show the file as it was
        /// then; a changed file needs a new ClientFile, as Client.RefreshFiles makes.
        /// </summary>
        private readonly QBFileInfo _info;

        public ClientFile(string filePath)
        {
            FilePath = filePath;
            var file = new FileInfo(filePath);
            // Upper-cased with its dot, such as ".QBW", so lookups by extension must use that
            // form.
            Extension = file.Extension.ToUpperInvariant();
            if (file.Exists)
            {
                // For a missing file the dates stay at DateTime.MinValue and the size at 0.
                Created = file.CreationTime;
                LastModified = file.LastWriteTime;
                LastAccessed = file.LastAccessTime;
                // Bytes to megabytes with two decimals: 1,500,000 bytes give 1.43.
                FileSizeMB = Math.Round(file.Length / (1024.0 * 1024.0), 2);
            }
            _info = new QBFileInfo(filePath);
        }

        public string FilePath { get; private set; }
        /// <summary>
        /// A relative FilePath is resolved against the current directory on each call.
        /// </summary>
        public string FullPath { get { return Path.GetFullPath(FilePath); } }
        public string Name { get { return Path.GetFileNameWithoutExtension(FilePath); } }
        public string Extension { get; private set; }
        public string FileType { get { return Extension.TrimStart('.'); } }
        public DateTime Created { get; private set; }
        public DateTime LastModified { get; private set; }
        public DateTime LastAccessed { get; private set; }
        public double FileSizeMB { get; private set; }
        /// <summary>
        /// Missing keys read as empty strings, and MajorRelease then gives 0.
        /// </summary>
        public string Version { get { return _info["Version"]; } }
        public int MajorRelease { get { return _info.MajorRelease; } }
        public string ClosingDate { get { return _info["ClosingDate"]; } }
        public string TaxForm { get { return _info["TaxForm"]; } }
        public string TaxYearStarts { get { return _info["TaxYearStarts"]; } }
        public string ReportBasis { get { return _info["ReportBasis"]; } }
        public string FiscalYearStarts { get { return _info["FiscalYearStarts"]; } }
        public string Misc1099 { get { return _info["Misc1099"]; } }
        public string SalesTaxCollected { get { return _info["SalesTaxCollected"]; } }
        public string PayrollService { get { return _info["PayrollService"]; } }
    }
}
