// The preference keys the add-in reads, the product's file kinds, file access checks and the recent-reports list.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Fsd.Common;

namespace Fsd.UI
{
    /// <summary>The preference keys and their defaults (the statement model reads the UIPrefs ones under the same keys).</summary>
    public static class PreferenceInfo
    {
        public const string CultureKey = "Culture";
        public const string DefaultStylesheetFileNameKey = "DefaultStylesheet";
        public const string DefaultStylesheetFileName = "Default.xml";
        /// <summary>
        /// The account-notice defaults here and the style-changes default further down have no key
        /// constant in this class; only their default text is kept.
        /// </summary>
        public const string ShowAccountsMovedDefault = "True";
        public const string ShowAccountsChangedDefault = "True";
        public const string ShowAccountsDeletedDefault = "True";
        public const string ShowIncompatibleAccountsDefault = "True";
        public const string ShowBasisChangedMessageKey = "ShowBasisChangedMessage";
        public const string ShowBasisChangedMessageDefault = "True";
        public const string ShowDifferentBasisUsedMessageKey = "ShowDifferentBasisUsedMessage";
        public const string ShowDifferentBasisUsedMessageDefault = "True";
        public const string ShowStyleChangesNotSavedWarningDefault = "True";
        public const string UIPrefsApplyNetworkPermissionsKey = "ApplyNetworkPermissions";
        /// <summary>
        /// Every value in this class is a string, defaults included, so a reader parses it: the
        /// Boolean defaults are "True"/"False" text and the divide-by default is the text "1".
        /// </summary>
        public const string UIPrefsApplyNetworkPermissionsDefault = "False";
        public const string UIPrefsDisplayColumnHeaderKey = "DisplayColumnHeaderOnEachPage";
        public const string UIPrefsDisplayColumnHeaderDefault = "True";
        public const string UIPrefsDisplayDecimalKey = "DisplayDecimals";
        public const string UIPrefsDisplayDecimalDefault = "True";
        public const string UIPrefsDisplayDesignerWarningKey = "DisplayDesignerWarning";
        public const string UIPrefsDisplayDesignerWarningDefault = "True";
        public const string UIPrefsDisplayInactiveAccountsKey = "DisplayInactiveAccounts";
        public const string UIPrefsDisplayInactiveAccountsDefault = "False";
        public const string UIPrefsDisplayZeroValueKey = "DisplayZeroBalanceRows";
        public const string UIPrefsDisplayZeroValueDefault = "True";
        public const string UIPrefsDisplayZeroesKey = "DisplayZeroes";
        public const string UIPrefsDisplayZeroesDefault = "ZeroDecimal";
        public const string UIPrefsDivideByKey = "DivideBy";
        public const string UIPrefsDivideByDefault = "1";
        public const string UIPrefsNegativeNumberKey = "NegativeNumberFormat";
        public const string UIPrefsNegativeNumberDefault = "MinusSignAndCurrency";
        public const string UIPrefsUseSmartUnderlinesKey = "UseSmartUnderlines";
        public const string UIPrefsUseSmartUnderlinesDefault = "True";
    }

    /// <summary>
    /// Maps each file kind to its extension and to an open/save dialog filter, and recognises Word
    /// documents and templates by their extension.
    /// </summary>
    public static class FileTypeHelper
    {
        public enum FileType { Excel, PDF, Report, Statement, Stylesheet, Template, Vsto, WordTemplate }

        public const string WordTemplate2003Extension = ".dot";
        public const string ISWReportFilter = "Statement Writer reports (*.xls)|*.xls";

        /// <summary>
        /// Excel and Report both fall to the default and get ".xls". Stylesheet and Template share
        /// ".xml", so the extension alone cannot tell those two apart. Vsto's ".vsto.xls" is a
        /// double extension, and Path.GetExtension on such a name returns only ".xls".
        /// </summary>
        public static string GetFileTypeExtension(FileType type)
        {
            switch (type)
            {
                case FileType.PDF: return ".pdf";
                case FileType.Statement: return ".qsm";
                case FileType.Stylesheet: return ".xml";
                case FileType.Template: return ".xml";
                case FileType.Vsto: return ".vsto.xls";
                case FileType.WordTemplate: return WordTemplate2003Extension;
                default: return ".xls";
            }
        }

        /// <summary>
        /// Builds the filter from the enum name and its extension: Statement gives "Statement files
        /// (*.qsm)|*.qsm", where the part before the bar is the text shown and the part after it is
        /// the pattern.
        /// </summary>
        public static string GetFileTypeFilterText(FileType type)
        {
            string extension = GetFileTypeExtension(type);
            return type + " files (*" + extension + ")|*" + extension;
        }

        public static bool IsFileWordDocument(string fileName)
        {
            // A null name becomes empty, so the extension is empty and the result is false;
            // lowering the case makes "Report.DOCX" match as well.
            string extension = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
            return extension == ".doc" || extension == ".docx";
        }

        public static bool IsFileWordTemplate(string fileName)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
            // Accepts the 2003 ".dot" and the later ".dotx"; the new-statement form uses this to
            // skip files it cannot read as XML templates.
            return extension == WordTemplate2003Extension || extension == ".dotx";
        }
    }

    /// <summary>
    /// IsFileAccessible returns five of these values: Ok, FileNotExisting, FileReadOnly, NoAccess
    /// and FileLocked.
    /// </summary>
    public enum FileAccessStatus { Ok, Success, FileNotExisting, FileLocked, FileReadOnly, NoAccess, AccessFailure, OpenExclusiveByAnotherUser, RequiredPermissionsNeeded }

    public static class FileCreator
    {
        public enum ExternalApps { AppExcel, Acrobat }

        /// <summary>The environment variable that names the company a newly launched workbook is for.</summary>
        public const string IswEnvironmentVariable = "ISW_COMPANY";

        /// <summary>
        /// The checks run in order: existence, then the read-only attribute, then an exclusive
        /// read-write open that the using block releases at once. A read-only file is reported as
        /// FileReadOnly without trying the open. UnauthorizedAccessException maps to NoAccess, and
        /// any other IOException, such as a sharing violation while another process holds the file,
        /// maps to FileLocked.
        /// </summary>
        public static FileAccessStatus IsFileAccessible(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return FileAccessStatus.FileNotExisting;
            }
            if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) != 0)
            {
                return FileAccessStatus.FileReadOnly;
            }
            try
            {
                // FileShare.None makes the open fail while any other handle is open on the file,
                // which is how a lock is detected.
                using (File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return FileAccessStatus.Ok;
                }
            }
            catch (UnauthorizedAccessException)
            {
                return FileAccessStatus.NoAccess;
            }
            catch (IOException)
            {
                return FileAccessStatus.FileLocked;
            }
        }

        public static bool IsFileLocked(string fileName)
        {
            // True only for FileLocked; a missing, read-only or inaccessible file gives false.
            return IsFileAccessible(fileName) == FileAccessStatus.FileLocked;
        }

        /// <summary>A statement workbook converted from an older version carries the backup infix in its name.</summary>
        public static bool IsConvertedFile(string fileName)
        {
            // The match is on the name without its extension and is case-sensitive:
            // "Budget_backup.xls" counts, but "Budget_Backup.xls" does not. A null name is treated
            // as empty and gives false.
            return Path.GetFileNameWithoutExtension(fileName ?? string.Empty).Contains("_backup");
        }

        /// <summary>Copies the starter workbook to a new file in the company's statement folder; returns its name.</summary>
        public static string CreateEmptyFsdWorkbook(string companyName, string fileName)
        {
            // The company's folder is created even when a full target name is passed;
            // CreateDirectory does nothing if the folder already exists.
            string folder = FilePath.GetDefaultClientStatementFolder(companyName);
            Directory.CreateDirectory(folder);
            // Without a name, the new file is "Statement", then a 14-digit local timestamp from
            // year to second, then ".xls", so two calls in the same second produce the same name.
            string target = string.IsNullOrEmpty(fileName)
                ? Path.Combine(folder, "Statement" + DateTime.Now.ToString("yyyyMMddHHmmss") + FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Excel))
                : fileName;
            // Copying with overwrite set to true replaces any file already at the target.
            File.Copy(FilePath.StarterWorkBookFile, target, true);
            return target;
        }

        /// <summary>Opens a new statement workbook for the company the host has open.</summary>
        public static void CreateNewStatementFile()
        {
            // The company name is also handed to LaunchAppWithFile, so the started process gets it
            // in ISW_COMPANY.
            string company = Fsd.Common.QBAccess.QBDataAccess.GetClientCompanyInfo().CompanyName;
            LaunchAppWithFile(ExternalApps.AppExcel, CreateEmptyFsdWorkbook(company, string.Empty), company);
        }

        public static void LaunchAppWithFile(ExternalApps app, string fileName)
        {
            // Passing null leaves the company environment variable unset.
            LaunchAppWithFile(app, fileName, null);
        }

        /// <summary>Opens the file in the program registered for it (preference ExcelPath / AcrobatPath when set).</summary>
        public static void LaunchAppWithFile(ExternalApps app, string fileName, string companyName)
        {
            var start = new ProcessStartInfo { UseShellExecute = false };
            // When no path preference is stored, the default returned is the file name itself, and
            // that file is then started directly.
            start.FileName = Preferences.ReadString(Preferences.VersionSection, app == ExternalApps.AppExcel ? "ExcelPath" : "AcrobatPath", fileName, true);
            // The arguments are emptied when the file is itself the program; otherwise the file is
            // quoted so that a path with spaces arrives as one argument.
            start.Arguments = start.FileName == fileName ? string.Empty : "\"" + fileName + "\"";
            if (companyName != null)
            {
                // ProcessStartInfo.EnvironmentVariables takes effect only when UseShellExecute is
                // false, as the start info sets it.
                start.EnvironmentVariables[IswEnvironmentVariable] = companyName;
            }
            Process.Start(start);
        }
    }

    /// <summary>The recently opened reports (preference section RecentReports: file=company).</summary>
    public static class RecentlyOpenedReports
    {
        public static void AddNewReport(string fileName, string companyName)
        {
            // The file name is the preference key and the company is the value.
            Preferences.WriteString("RecentReports", fileName, companyName);
        }
    }
}

namespace Fsd.UI
{
    public static class TemplateHelper
    {
        /// <summary>The custom template's file name for a template name: the name without characters a file name cannot hold.</summary>
        public static string GetCustomTemplateFileName(string templateName)
        {
            // Null becomes empty. Trimming runs after the removal, so spaces left at either end
            // once characters are removed are dropped too.
            return FilePath.RemoveInvalidCharsFromFileName(templateName ?? string.Empty).Trim();
        }
    }
}
