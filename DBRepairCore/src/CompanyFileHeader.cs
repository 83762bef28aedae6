using System;
using System.Collections.Generic;
using System.IO;

namespace DBRepairCore
{
    /// <summary>
    /// The header of a company file: "Key=Value" lines under "[Company]" (Guid, ProductVersion such as
    /// "FenriVex 2014", Release such as "R5", Flavour, Edition, DBVersion). The Guid names the file's rows in the
    /// database. Null from Read when the file is missing or its header is unreadable.
    /// </summary>
    public class CompanyFileHeader
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static CompanyFileHeader Read(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return null;
                }
                CompanyFileHeader header = new CompanyFileHeader();
                bool inCompany = false;
                foreach (string raw in File.ReadLines(path))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("["))
                    {
                        inCompany = line.Equals("[Company]", StringComparison.OrdinalIgnoreCase);
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    if (inCompany && eq > 0)
                    {
                        header.m_values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
                return header.Guid.Length > 0 ? header : null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        public string this[string key] => m_values.TryGetValue(key, out string v) ? v : "";
        public string Guid => this["Guid"];
    }
}
