/*
 * Counts certain installed program entries in the local-machine registry and keeps that count in
 * an INI file under the user's local application data folder, so a later run can tell whether more
 * have been installed since. NewQFMinstalled creates the file through InitializeQfmSettingsFile
 * when it is missing. It then compares the stored count with a fresh count from
 * TotalNumberOfQFMinstanceLessThan2017 and rewrites the stored value whenever the two differ. Both
 * counting methods walk the same key layout: version subkeys, then belacct or accountant subkeys,
 * each with a Path value. The settings-file methods log exceptions through QfmLogger instead of
 * throwing.
 */
using Microsoft.Win32;
using QfmCommon.Utilities;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace FenriVexFileManager
{
    public class QFMInstanceFinderUtility
    {
        /// <summary>
        /// Win32 INI reader: copies at most nSize characters into lpReturnString and returns the
        /// number copied, so 0 means the key was absent or empty.
        /// </summary>
        [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, SetLastError = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,
            StringBuilder lpReturnString, int nSize, string lpFilename);

        /// <summary>
        /// Win32 INI writer, used to store the instance count as text under the
        /// TotalNumberOfQFMinstanceLessThan2017 section.
        /// </summary>
        [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, SetLastError = true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString,
            string lpFilename);

        private const string _fenriVexRegistryKey = @"Software\Intuit\FenriVex";
        /// <summary>
        /// Fallback root, tried only when the first key cannot be opened.
        /// </summary>
        private const string _fenriVexRegistryKey64 = @"Software\Wow6432Node\Intuit\FenriVex";
        /// <summary>
        /// Unanchored pattern: it matches any subkey name containing two digits, a dot and a digit,
        /// such as 26.0.
        /// </summary>
        private const string _versionRegistryKeyRegexFormat = "[0-9][0-9]\\.[0-9]";
        private const string qbPathKey = "Path";
        private const string qfbPathExe = "qbw32.exe";
        /// <summary>
        /// TotalNumberOfQFMinstanceLessThan2017 counts only version subkeys below this value: 26.0
        /// counts, 27.0 does not.
        /// </summary>
        private static int QBversionWithSecurityEnhancement = 27;
        private static string qfmSettingsFile = "QfmSettings.ini";
        private static string qfmLogQfmFolder = @"Intuit\FenriVex File Manager";

        // Method for accessing the QFM settings file and writes the information
        public static void InitializeQfmSettingsFile()
        {
            var totalQFMinstancesV27 = 0;
            // NewQFMinstalled builds the same LocalApplicationData, folder and file path, so the
            // two must stay in step.
            var filePath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), qfmLogQfmFolder);
            filePath = Path.Combine(filePath, qfmSettingsFile);
            try
            {
                totalQFMinstancesV27 = TotalNumberOfQFMinstanceLessThan2017();
                // Overwrites any stored count with the current one, so a NewQFMinstalled call
                // right after this sees no change and returns false.
                WritePrivateProfileString("TotalNumberOfQFMinstanceLessThan2017", "Instances", totalQFMinstancesV27.ToString(), filePath);
            }
            catch (Exception ex)
            {
                // Registry or write failures are logged and swallowed, which can leave the file
                // missing or without a value.
                QfmLogger.LogException(ex);
            }
        }

        // Method to return true if a new instance is installed
        public static bool NewQFMinstalled()
        {
            var result = false;
            // Number of Qbw32.exe from registry according to belacct* values
            var prevNumberOfQFMinstancesV27 = 0;
            // Number of Qbw32.exe from registry according to belacct* values
            var totalQFMinstancesV27 = 0;

            // Initialize QfmSettings.ini only if this file doesn't exist
            var filePath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), qfmLogQfmFolder);
            filePath = Path.Combine(filePath, qfmSettingsFile);
            // Creating the file first records the present count as the baseline for the comparison
            // below.
            if (!File.Exists(filePath))
            {
                InitializeQfmSettingsFile();
            }

            try
            {
                // Read the number of instances from the QfmSettings file
                var value = new StringBuilder(256);
                // The empty default makes retVal 0 when the section or key is absent.
                var retVal = GetPrivateProfileString("TotalNumberOfQFMinstanceLessThan2017", "Instances", string.Empty, value, 256, filePath);

                // With no stored value the method writes nothing and returns false.
                if (retVal > 0)
                {
                    // A non-numeric stored value throws FormatException; the catch below logs it
                    // and result stays false.
                    prevNumberOfQFMinstancesV27 = Convert.ToInt32(value.ToString());
                    totalQFMinstancesV27 = TotalNumberOfQFMinstanceLessThan2017();

                    // if more QFM instances have been installed
                    if (totalQFMinstancesV27 > prevNumberOfQFMinstancesV27)
                    {
                        // Example: stored 2, current 3, so 3 is written and true is returned; the
                        // next call compares 3 with 3 and returns false.
                        WritePrivateProfileString("TotalNumberOfQFMinstanceLessThan2017", "Instances", totalQFMinstancesV27.ToString(), filePath);
                        result = true;
                    }

                    // if QFM instances have been un-installed
                    if (totalQFMinstancesV27 < prevNumberOfQFMinstancesV27)
                    {
                        // Uninstalls only lower the baseline and never return true, so stored 3,
                        // then 2, then back to 3 reports a new install on the last call.
                        WritePrivateProfileString("TotalNumberOfQFMinstanceLessThan2017", "Instances", totalQFMinstancesV27.ToString(), filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                QfmLogger.LogException(ex);
            }
            return result;
        }

        // Counts the belacct/accountant registry entries of versions older than the one with
        // enhanced security whose Path value points to Qbw32.exe.
        public static int TotalNumberOfQFMinstanceLessThan2017()
        {
            var nCompletePathsFoundToManage = 0;
            var registryKey = _fenriVexRegistryKey;

            // registryKey records which root actually opened, so subkey paths below are built
            // under that same root.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(_fenriVexRegistryKey);

            if (key == null)
            {
                key = Registry.LocalMachine.OpenSubKey(_fenriVexRegistryKey64);
                registryKey = _fenriVexRegistryKey64;
                if (key == null)
                {
                    // Neither root exists, so the count is zero.
                    return nCompletePathsFoundToManage;
                }
            }

            foreach (var subkeyname in key.GetSubKeyNames())
            {
                if (Regex.IsMatch(subkeyname, _versionRegistryKeyRegexFormat))
                {
                    // Invariant culture keeps the dot as the decimal separator whatever the user's
                    // locale.
                    var version = Convert.ToDouble(subkeyname, CultureInfo.InvariantCulture);
                    if (version < QBversionWithSecurityEnhancement)
                    {
                        var qbRegistryKey = registryKey + '\\' + subkeyname;
                        var subkey = Registry.LocalMachine.OpenSubKey(qbRegistryKey);

                        foreach (var subkeyname2 in subkey.GetSubKeyNames())
                        {
                            // Case-sensitive name test; only subkeys containing belacct or
                            // accountant are inspected.
                            if (!subkeyname2.Contains("belacct") && !subkeyname2.Contains("accountant"))
                            {
                                continue;
                            }
                            var qbRegistryKey2 = qbRegistryKey + '\\' + subkeyname2;
                            var subkey2 = Registry.LocalMachine.OpenSubKey(qbRegistryKey2);
                            // A missing or non-string Path value becomes null through the as cast
                            // and is skipped.
                            var val = subkey2.GetValue(qbPathKey);
                            var path = val as string;
                            if (!string.IsNullOrEmpty(path))
                            {
                                // Lowercasing makes the match against the lowercase qfbPathExe
                                // case-insensitive, so a path ending in QBW32.EXE counts.
                                path = path.ToLower();
                                if (!string.IsNullOrEmpty(path) && path.Contains(qfbPathExe))
                                {
                                    nCompletePathsFoundToManage++;
                                }
                            }
                        }
                    }
                }
            }
            return nCompletePathsFoundToManage;
        }

        // Counts the belacct/accountant registry entries of all versions whose Path value
        // points to Qbw32.exe.
        public static int TotalNumberOfQFMinstance()
        {
            // Same walk as TotalNumberOfQFMinstanceLessThan2017 but with no version limit, so
            // every matching version subkey contributes.
            var nTotalInstancesOfQFM = 0;

            var registryKey = _fenriVexRegistryKey;
            var key = Registry.LocalMachine.OpenSubKey(_fenriVexRegistryKey);

            if (key == null)
            {
                key = Registry.LocalMachine.OpenSubKey(_fenriVexRegistryKey64);
                registryKey = _fenriVexRegistryKey64;
                if (key == null)
                {
                    return nTotalInstancesOfQFM;
                }
            }

            foreach (var subkeyname in key.GetSubKeyNames())
            {
                if (Regex.IsMatch(subkeyname, _versionRegistryKeyRegexFormat))
                {
                    var version = Convert.ToDouble(subkeyname);
                    {
                        var qbRegistryKey = registryKey + '\\' + subkeyname;
                        var subkey = Registry.LocalMachine.OpenSubKey(qbRegistryKey);

                        foreach (var subkeyname2 in subkey.GetSubKeyNames())
                        {
                            if (!subkeyname2.Contains("belacct") && !subkeyname2.Contains("accountant"))
                            {
                                continue;
                            }
                            var qbRegistryKey2 = qbRegistryKey + '\\' + subkeyname2;
                            var subkey2 = Registry.LocalMachine.OpenSubKey(qbRegistryKey2);
                            var val = subkey2.GetValue(qbPathKey);
                            var path = val as string;
                            if (!string.IsNullOrEmpty(path))
                            {
                                path = path.ToLower();
                                if (!string.IsNullOrEmpty(path) && path.Contains(qfbPathExe))
                                {
                                    nTotalInstancesOfQFM++;
                                }
                            }
                        }
                    }
                }
            }
            return nTotalInstancesOfQFM;
        }
    }
}
