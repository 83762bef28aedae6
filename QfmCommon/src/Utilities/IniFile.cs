/*
 * Reads one INI section into a case-insensitive dictionary, and sets a single key inside a
 * section, adding the section or key when missing. Both methods match section headers
 * case-insensitively after trimming, and Write reads and rewrites the whole file on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace QfmCommon.Utilities
{
    /// <summary>
    /// Reads and writes one section of an INI file (the host's settings file, the stand-in company files).
    /// </summary>
    public static class IniFile
    {
        public static Dictionary<string, string> ReadSection(string path, string section)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // A missing or unnamed file gives an empty dictionary rather than an error.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return values;
            }
            bool inSection = false;
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.StartsWith("[", StringComparison.Ordinal))
                {
                    // Every header switches the state, so a section repeated later resumes
                    // collecting, and its values overwrite earlier ones.
                    inSection = line.Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && line.IndexOf('=') > 0)
                {
                    var eq = line.IndexOf('=');
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return values;
        }

        public static void Write(string path, string section, string key, string value)
        {
            var lines = new List<string>(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
            // Only the first matching header is used; a new section goes at the end of the file.
            int start = lines.FindIndex(l => l.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                start = lines.Count - 1;
            }
            int i = start + 1;
            // Stops at the matching key line, at the next header, or at the end of the file.
            for (; i < lines.Count && !lines[i].TrimStart().StartsWith("[", StringComparison.Ordinal); i++)
            {
                var eq = lines[i].IndexOf('=');
                if (eq > 0 && lines[i].Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
            }
            // If the loop stopped on the key line, that line is replaced. Otherwise the key is
            // inserted at the end of the section: writing y=2 into [A] of "[A] x=1 [B]" puts y=2
            // just before [B].
            if (i < lines.Count && !lines[i].TrimStart().StartsWith("[", StringComparison.Ordinal))
            {
                lines[i] = key + "=" + value;
            }
            else
            {
                lines.Insert(i, key + "=" + value);
            }
            // Creates the file when it is missing, but the folder must already exist.
            File.WriteAllLines(path, lines);
        }
    }
}
