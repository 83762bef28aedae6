/*
 * Saves and restores resume data for one company file at a time, in a shared log of tab-separated
 * lines keyed by file name. Reading happens when FileName is set, so LogFile must be set first. A
 * saved line applies only while the file's size and last-write time still match it. WriteData and
 * DeleteFromFile rewrite the whole log and keep every other file's line through OtherLines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utilities;

namespace FDTFileUpload
{
    /// <summary>
    /// The state of an interrupted upload, kept in LogFile (one tab-separated line per company file) so a later
    /// run can resume it. Setting FileName loads the saved state of that file when the file is unchanged since.
    /// </summary>
    public class UploadDataState
    {
        private string m_fileName;

        public string LogFile { get; set; }
        public long FileSize { get; set; }
        public long FileOffset { get; set; }
        public string SessionID { get; set; } = "";
        public DateTime LastModifiedDate { get; set; }
        public DateTime LastUploadTime { get; set; }
        public CustomerData CustomerData { get; set; }

        public string FileName
        {
            get { return m_fileName; }
            set
            {
                m_fileName = value;
                ReadData();
            }
        }

        public void WriteData()
        {
            CustomerData c = CustomerData ?? new CustomerData();
            // Writes eleven fields in the order ReadData expects: name, size, last-write ticks,
            // offset, session, last-upload ticks, first name, last name, phone, email, case id.
            // LastModifiedDate must hold the file's last-write time, or a later run will not match
            // the line.
            string line = string.Join("\t", m_fileName, FileSize, LastModifiedDate.Ticks, FileOffset, SessionID,
                LastUploadTime.Ticks, c.FirstName, c.LastName, c.PhoneNumber, c.EmailID, c.CaseID);
            // This file's line replaces any older one and goes to the end of the log.
            File.WriteAllLines(LogFile, OtherLines().Concat(new[] { line }));
        }

        /// <summary>Removes this file's saved state and starts over at offset 0.</summary>
        public void DeleteFromFile()
        {
            // Offset and session are reset in memory even when no log exists; the other values
            // stay as they are.
            FileOffset = 0;
            SessionID = "";
            if (File.Exists(LogFile))
            {
                File.WriteAllLines(LogFile, OtherLines());
            }
        }

        private IEnumerable<string> OtherLines()
        {
            if (LogFile == null || !File.Exists(LogFile))
            {
                return new string[0];
            }
            // ReadAllLines reads the whole log into memory before the caller rewrites the same
            // file.
            return File.ReadAllLines(LogFile).Where(l => l.Split('\t')[0] != m_fileName).ToList();
        }

        private void ReadData()
        {
            try
            {
                if (LogFile == null || !File.Exists(LogFile) || !File.Exists(m_fileName))
                {
                    return;
                }
                FileInfo info = new FileInfo(m_fileName);
                foreach (string line in File.ReadAllLines(LogFile))
                {
                    string[] f = line.Split('\t');
                    // A line with the wrong field count, another file's name, or a changed size or
                    // write time is skipped, leaving the properties unchanged. If several lines
                    // match, the last one wins.
                    if (f.Length == 11 && f[0] == m_fileName && long.Parse(f[1]) == info.Length
                        && long.Parse(f[2]) == info.LastWriteTime.Ticks)
                    {
                        FileSize = info.Length;
                        LastModifiedDate = info.LastWriteTime;
                        FileOffset = long.Parse(f[3]);
                        SessionID = f[4];
                        LastUploadTime = new DateTime(long.Parse(f[5]));
                        CustomerData = new CustomerData { FirstName = f[6], LastName = f[7], PhoneNumber = f[8], EmailID = f[9], CaseID = f[10] };
                    }
                }
            }
            catch (Exception ex)
            {
                // A field that fails to parse ends the read, but values taken from earlier
                // matching lines stay.
                Logger.WriteToLog("Saved upload state not read: " + ex.Message);
            }
        }
    }

    /// <summary>What support needs to know of the uploaded company file.</summary>
    public class FileMetaData
    {
        public string FileName { get; set; } = "";
        public long FileSize { get; set; }
        public string FileVersion { get; set; } = "";
        public string ReleaseNumber { get; set; } = "";
        public string QBFlavour { get; set; } = "";
        public string DBVersion { get; set; } = "";
        public string FileGUID { get; set; } = "";
        public string ErrorString { get; set; } = "";
    }
}
