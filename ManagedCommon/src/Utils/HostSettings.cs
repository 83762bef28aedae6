using System;
using System.IO;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// Reads the host's settings: the INI file named by QBHOST_INI (the same file the host stand-ins
    /// answer from), read anew on each call.
    /// </summary>
    public static class HostSettings
    {
        /// <summary>The value of key in section, or null when the file, the section or the key is missing.</summary>
        public static string Read(string section, string key)
        {
            string path = Environment.GetEnvironmentVariable("QBHOST_INI");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                {
                    continue;
                }
                if (line[0] == '[')
                {
                    int close = line.IndexOf(']');
                    string name = close > 0 ? line.Substring(1, close - 1) : line.Substring(1);
                    inSection = string.Equals(name.Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (inSection && eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return null;
        }
    }
}
