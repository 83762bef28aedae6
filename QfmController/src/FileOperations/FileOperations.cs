/*
 * Gives file-type icons for client files and tells which version of the host program is installed.
 * The icon lookup is keyed by a file's extension. The version is read fresh from the host's
 * settings on each access, turned into a major number by QBFileInfo.MajorOf, and compared with a
 * fixed minimum.
 */
using System.Collections.Generic;
using System.Drawing;
using QfmCommon.Utilities;
using QfmController.ControllerInterface;
using QfmModel;

namespace QfmController.FileOperations
{
    public class QBFileImageController : IFileImageController
    {
        public Dictionary<string, Bitmap> ImageDictionary { get; set; }

        public Image IconForFileType(ClientFile file)
        {
            Bitmap image;
            // The key is ClientFile.Extension, which is upper-case with its dot (".QBW"), so the
            // dictionary's keys need that form unless it compares ignoring case; no dictionary or
            // no entry gives null.
            return ImageDictionary != null && ImageDictionary.TryGetValue(file.Extension, out image) ? image : null;
        }
    }

    /// <summary>
    /// The installed FenriVex, as the host's settings tell it (QBHOST_INI, [Host] Version / MajorVersion).
    /// </summary>
    public static class QBLauncher
    {
        /// <summary>
        /// The oldest FenriVex release the File Manager works with (2022).
        /// </summary>
        public const int MinimumSupportedMajorVersion = 32;

        public static string InstalledVersion
        {
            get
            {
                // The settings file is read again on every get, so a change to it shows on the
                // next access.
                var host = IniFile.ReadSection(System.Environment.GetEnvironmentVariable("QBHOST_INI"), "Host");
                string version, major;
                // A non-empty Version wins; an empty one falls through to MajorVersion, and when
                // neither key is there the result is empty.
                if (host.TryGetValue("Version", out version) && version.Length > 0) return version;
                return host.TryGetValue("MajorVersion", out major) ? major : string.Empty;
            }
        }

        public static int InstalledMajorVersion
        {
            // Only the text before the first dot counts: "32.0.5" gives 32, and an empty or
            // non-numeric version gives 0.
            get { return QfmExternalCommunication.QBFileInfo.MajorOf(InstalledVersion); }
        }

        public static bool IsValidVersionOfFenriVexInstalled()
        {
            // With no version found the major number is 0, so this check fails.
            return InstalledMajorVersion >= MinimumSupportedMajorVersion;
        }
    }
}
