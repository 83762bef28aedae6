using System.Collections.Generic;
using System.Globalization;
using QfmCommon.Utilities;

namespace QfmExternalCommunication
{
    /// <summary>
    /// What the host tells about a company file: its version and company facts (closing date, tax form, report
    /// basis, fiscal year, 1099, sales tax, payroll service). The host program is not here; its answers are read
    /// from the file's own [Company] section (the company files handled here are plain INI text), and written back
    /// there when the host would change them (upgrade).
    /// </summary>
    public class QBFileInfo
    {
        public const string Section = "Company";
        public const int Version2022 = 32;

        private readonly Dictionary<string, string> _values;

        public QBFileInfo(string path)
        {
            _values = IniFile.ReadSection(path, Section);
        }

        public string this[string key]
        {
            get
            {
                string value;
                return _values.TryGetValue(key, out value) ? value : string.Empty;
            }
        }

        public int MajorRelease
        {
            get { return MajorOf(this["Version"]); }
        }

        public static int MajorOf(string version)
        {
            int major;
            version = version ?? string.Empty;
            var dot = version.IndexOf('.');
            return int.TryParse(dot < 0 ? version : version.Substring(0, dot), NumberStyles.Integer, CultureInfo.InvariantCulture, out major) ? major : 0;
        }

        public static bool IsVersion2022(int majorRelease)
        {
            return majorRelease == Version2022;
        }

        public static void WriteVersion(string path, string version)
        {
            IniFile.Write(path, Section, "Version", version);
        }
    }
}
