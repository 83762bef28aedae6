using System;
using System.IO;
using System.Linq;
using ManagedCommon.Utils;
using NetworkRepairCore;

namespace Intuit.SYBEVAN.DataHelper.CFScan
{
    /// <summary>
    /// Finds the company files in a folder (and its subfolders when asked) and writes beside each one its .ND file,
    /// which tells a client on the network where the database server that hosts the file answers.
    /// </summary>
    public class CFFinder
    {
        public static readonly string[] qbFileTypes = new string[] { "qbw", "qba" };

        private const string ndExtension = ".ND";
        private const string ndFormat = "[NetConnect]\r\nServerHost={0}\r\nServerPort={1}\r\nFilePath={2}\r\n";

        private readonly string path;
        private readonly string[] types;
        private readonly bool recurse;

        /// <param name="path">folder to scan; empty for the data folder</param>
        /// <param name="types">company file extensions, without the dot</param>
        public CFFinder(string path, string[] types, bool recurse)
        {
            this.path = string.IsNullOrEmpty(path) ? HostSettings.Read("Host", "DataFolder") : path;
            this.types = types;
            this.recurse = recurse;
        }

        /// <summary>Number of .ND files written by the last scan.</summary>
        public int FilesFound { get; private set; }

        /// <summary>Scans once; false when the folder does not exist.</summary>
        public bool StartScanning()
        {
            FilesFound = 0;
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return false;
            }
            SUMConfig.RefreshSUMPolicy();
            SearchOption option = recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string file in Directory.GetFiles(path, "*", option))
            {
                string extension = Path.GetExtension(file).TrimStart('.');
                if (types.Any(t => t.Equals(extension, StringComparison.OrdinalIgnoreCase)))
                {
                    File.WriteAllText(file + ndExtension, string.Format(ndFormat, SUMConfig.Host, SUMConfig.Port, Path.GetFullPath(file)));
                    FilesFound++;
                }
            }
            return true;
        }
    }
}
