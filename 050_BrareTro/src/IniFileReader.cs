using System;
using System.IO;
using ManagedCommon.Utils;

namespace BrareTro
{
    /// <summary>Reads the host's INI settings; without a file name, qbw.ini in the host's data folder.</summary>
    public class IniFileReader : IIniFileReader
    {
        public uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName = null)
        {
            // With no data folder the path is just "qbw.ini", which is resolved against the
            // current directory.
            string file = lpFileName ?? Path.Combine(new ProxyToQb().GetDataFolder() ?? string.Empty, "qbw.ini");
            if (!File.Exists(file))
            {
                // Negative defaults wrap in the cast, so -1 becomes 4294967295.
                return (uint)nDefault;
            }
            string section = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Section and key names are compared ignoring case. The first matching key
                    // wins.
                    section = line.Substring(1, line.Length - 2);
                }
                else if (string.Equals(section, lpAppName, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                {
                    // Split at the first '=' only, so a value may itself contain '='.
                    string[] pair = line.Split(new[] { '=' }, 2);
                    uint value;
                    if (string.Equals(pair[0].Trim(), lpKeyName, StringComparison.OrdinalIgnoreCase))
                    {
                        // A present value that is not an unsigned number gives 0, not the default.
                        // For example, "abc" or "-5" returns 0.
                        return uint.TryParse(pair[1].Trim(), out value) ? value : 0;
                    }
                }
            }
            return (uint)nDefault;
        }
    }
}
