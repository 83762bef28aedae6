/*
 * Tells kinds of host files apart by their extension, taking the extension texts from QBResource.
 * Every test compares ignoring case, so ".qbw" and ".QBW" match alike, and a null extension
 * matches nothing. IsKnownExtension is the union of the three groups, and Client uses it to decide
 * which files to list.
 */
using System;
using QfmExternalCommunication.Properties;

namespace QfmExternalCommunication
{
    /// <summary>
    /// Kinds of company files by extension: company (.QBW), accountant's copy (.QBA), accountant's transfer
    /// (.QBX, .QBY) and backup/portable (.QBB, .QBM).
    /// </summary>
    public static class ExternalFileInfo
    {
        public static string AccountantCopyExtension { get { return QBResource.QbaExt; } }

        public static bool IsCompanyFileExtension(string extension)
        {
            return Is(extension, QBResource.QbwExt);
        }

        public static bool IsAccountantFileExtension(string extension)
        {
            // The accountant group takes in the transfer extensions too.
            return Is(extension, QBResource.QbaExt) || IsAccountantsTransferFileExtension(extension);
        }

        public static bool IsAccountantsTransferFileExtension(string extension)
        {
            return Is(extension, QBResource.QbxExt) || Is(extension, QBResource.QbyExt);
        }

        public static bool IsBackupFileExtension(string extension)
        {
            return Is(extension, QBResource.QbbExt) || Is(extension, QBResource.QbmExt);
        }

        public static bool IsKnownExtension(string extension)
        {
            return IsCompanyFileExtension(extension) || IsAccountantFileExtension(extension) || IsBackupFileExtension(extension);
        }

        private static bool Is(string extension, string expected)
        {
            // Ordinal ignore-case comparison, so no culture rules apply to the letters.
            return string.Equals(extension, expected, StringComparison.OrdinalIgnoreCase);
        }
    }
}
