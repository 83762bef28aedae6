using System.Runtime.InteropServices;
using System.Text;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;

namespace Intuit.Applications.ProSeries.UtilsIni
{
    /// <summary>
    /// Reads and writes one value of a named INI file through the Win32 private-profile API.
    /// </summary>
    public class WinINI : IWinINI
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern long GetPrivateProfileString(string section, string key, string defval, StringBuilder val, int size, string filePath);

        public void WriteString(string section, string key, string value, string filepath)
        {
            WritePrivateProfileString(section, key, value, filepath);
        }

        public string GetString(string section, string key, string defaultVal, int maxLength, string filepath)
        {
            StringBuilder value = new StringBuilder(maxLength);
            GetPrivateProfileString(section, key, defaultVal, value, maxLength, filepath);
            return value.ToString();
        }
    }
}
