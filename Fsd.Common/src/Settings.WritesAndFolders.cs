// The rest of the preference store and file locations: writes, the change timestamp the open workbooks compare
// against, and the folders of stylesheets, custom templates and client statements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Fsd.Common
{
    public static partial class Preferences
    {
        private const string TimestampKey = "PreferencesTimestamp";

        /// <summary>The timestamp this process last saw; a newer one in the store means another window changed them.</summary>
        private static string _seenTimestamp;

        /// <summary>The stored value, or the default when the key is missing (or empty, when emptyMeansDefault).</summary>
        public static string ReadString(string section, string key, string defaultValue, bool emptyMeansDefault)
        {
            string value = ReadString(section, key, defaultValue);
            return emptyMeansDefault && string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public static void WriteBool(string section, string key, bool value)
        {
            WriteString(section, key, value.ToString());
        }

        public static void WriteString(string section, string key, string value)
        {
            var lines = File.Exists(FileName) ? File.ReadAllLines(FileName).ToList() : new List<string>();
            int start = lines.FindIndex(l => string.Equals(l.Trim().Trim('[', ']'), section, StringComparison.OrdinalIgnoreCase) && l.Trim().StartsWith("["));
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int end = lines.FindIndex(start + 1, l => l.Trim().StartsWith("["));
                end = end < 0 ? lines.Count : end;
                int at = lines.FindIndex(start + 1, end - start - 1, l => l.Contains("=") && string.Equals(l.Substring(0, l.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase));
                if (at < 0)
                {
                    lines.Insert(end, key + "=" + value);
                }
                else
                {
                    lines[at] = key + "=" + value;
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FileName)));
            File.WriteAllLines(FileName, lines);
        }

        /// <summary>Marks the preferences as changed now (this process has seen the change).</summary>
        public static void SetNewPreferencesTimestamp()
        {
            _seenTimestamp = DateTime.UtcNow.Ticks.ToString();
            WriteString(VersionSection, TimestampKey, _seenTimestamp);
        }

        public static bool PreferencesHaveChanged()
        {
            return ReadString(VersionSection, TimestampKey, string.Empty) != (_seenTimestamp ?? string.Empty);
        }

        public static void UpdatePreferencesTimestamp()
        {
            _seenTimestamp = ReadString(VersionSection, TimestampKey, string.Empty);
        }
    }

    public static partial class FilePath
    {
        /// <summary>The product's document folder: preference DocumentsFolder, else "Statement Writer" under My Documents.</summary>
        public static string MyQUATALORFiles
        {
            get
            {
                return Preferences.ReadString(Preferences.VersionSection, "DocumentsFolder",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Statement Writer"), true);
            }
        }

        public static string DefaultStyleSheetFolder { get { return Path.Combine(DefaultTemplateFolder, "Appearances"); } }

        public static string MyStylesheets { get { return Path.Combine(MyQUATALORFiles, "Appearances"); } }

        public static string CustomTemplateXmlFile { get { return Path.Combine(CustomTemplateFolderLocation(false), "CustomTemplates.xml"); } }

        /// <summary>The statement workbook new reports start from (preference StarterWorkbook, else Statement.xml among the templates).</summary>
        public static string StarterWorkBookFile
        {
            get { return Preferences.ReadString(Preferences.VersionSection, "StarterWorkbook", Path.Combine(DefaultTemplateFolder, "Statement.xml"), true); }
        }

        /// <summary>The deployment manifests of the two customisation kinds (beside the templates).</summary>
        public static string ManifestFSDAssembly { get { return Path.Combine(DefaultTemplateFolder, "EvvoNex.dll.manifest"); } }

        public static string ManifestFsdVsto { get { return Path.Combine(DefaultTemplateFolder, "EvvoNex.vsto"); } }

        public static string CustomTemplateFolderLocation(bool shared)
        {
            return Path.Combine(MyQUATALORFiles, shared ? "Shared Templates" : "Templates");
        }

        /// <summary>The folder a client's statements are saved in: one folder per company under the documents folder.</summary>
        public static string GetDefaultClientStatementFolder(string clientName)
        {
            return Path.Combine(MyQUATALORFiles, RemoveInvalidCharsFromFileName(clientName ?? string.Empty));
        }

        public static string RemoveInvalidCharsFromFileName(string fileName)
        {
            return new string(fileName.Where(c => Array.IndexOf(Path.GetInvalidFileNameChars(), c) < 0).ToArray());
        }

        /// <summary>Makes the statement's folder; false when it cannot be made.</summary>
        public static bool CreateStatementFolder(string folder, string statementName)
        {
            try
            {
                Directory.CreateDirectory(Path.Combine(folder, RemoveInvalidCharsFromFileName(statementName)));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static bool DoesFolderHavePermissions(string folder)
        {
            try
            {
                string probe = Path.Combine(folder, Guid.NewGuid().ToString("N"));
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
