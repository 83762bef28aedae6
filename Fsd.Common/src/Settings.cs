// Where the product keeps its settings and files: the preference store (an INI file, FSD_PREFERENCES or
// <application data>/Fsd/Preferences.ini), template locations and the document list of a statement book.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Fsd.Common
{
    public static partial class Preferences
    {
        /// <summary>The section holding this version's settings.</summary>
        public const string VersionSection = "Version1";

        private static string FileName
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("FSD_PREFERENCES");
                return string.IsNullOrEmpty(file)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fsd", "Preferences.ini")
                    : file;
            }
        }

        public static string ReadString(string section, string key, string defaultValue)
        {
            if (!File.Exists(FileName))
            {
                return defaultValue;
            }
            bool inSection = false;
            foreach (string line in File.ReadAllLines(FileName).Select(l => l.Trim()))
            {
                int eq = line.IndexOf('=');
                if (line.StartsWith("["))
                {
                    inSection = string.Equals(line.Trim('[', ']', ' '), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return defaultValue;
        }

        /// <summary>A stored "True"/"False" (any case), else the default text read the same way.</summary>
        public static bool ReadBool(string section, string key, string defaultValue)
        {
            bool value;
            return bool.TryParse(ReadString(section, key, defaultValue), out value) ? value : bool.TryParse(defaultValue, out value) && value;
        }
    }

    public static partial class FilePath
    {
        /// <summary>The folder of the templates that come with the product: preference TemplateFolder, else Templates beside this library.</summary>
        public static string DefaultTemplateFolder
        {
            get
            {
                return Preferences.ReadString(Preferences.VersionSection, "TemplateFolder",
                    Path.Combine(Path.GetDirectoryName(typeof(FilePath).Assembly.Location), "Templates"));
            }
        }

        /// <summary>The full path of a template: in the location given, else in the default template folder; null without a name.</summary>
        public static string GetTemplateFileLocation(string templateFileName, string templateLocation)
        {
            if (string.IsNullOrEmpty(templateFileName))
            {
                return null;
            }
            if (Path.IsPathRooted(templateFileName))
            {
                return templateFileName;
            }
            return Path.Combine(string.IsNullOrEmpty(templateLocation) ? DefaultTemplateFolder : templateLocation, templateFileName);
        }
    }

    public static partial class DocumentActions
    {
        /// <summary>Copies a document template (from the template folders) into the statement's folder and lists it once
        /// by its name, as the statement's documents are kept beside the statement; false when there is no such template.</summary>
        public static bool AddTemplateToDocumentList(Collection<string> documents, string documentFileName, string folderPath)
        {
            string template = new[] { FilePath.DefaultTemplateFolder, FilePath.CustomTemplateFolderLocation(false) }
                .Select(folder => Path.Combine(folder, documentFileName)).FirstOrDefault(File.Exists);
            if (template == null || documents.Contains(documentFileName) || !AddDocument(template, folderPath, null))
            {
                return false;
            }
            documents.Add(documentFileName);
            return true;
        }
    }
}
