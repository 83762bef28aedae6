/*
 * Reads and writes program settings kept in Windows INI files, through the kernel32 profile-string
 * functions wrapped by GetValue and WriteValue. Most settings live in the current-year INI, and
 * its path is found in two steps. First, EngineFolder (the entry assembly's directory) is combined
 * with a year-suffixed ProPrd file name to give the product file. Then that file's SKU/INIFile
 * value, combined with EngineFolder again, names the current-year INI. Several paths are cached in
 * static fields after the first successful lookup. When isThrdPrty is set, many getters skip the
 * files and return fixed values.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.IO;
using System.Windows;

namespace Intuit.Applications.ProSeries.Utils
{
	public static class INI
    {
		/// <summary>
		/// Product variant derived from the SKU ID in the ProPrd file. Unknown covers any
		/// unmatched, missing or unreadable ID.
		/// </summary>
		public enum ProSeriesFlavor
		{
			Core,
			Basic,
			Unknown
		}

        /// <summary>
        /// Used both as the StringBuilder capacity and as the buffer size passed to
        /// GetPrivateProfileString. Longer values therefore come back truncated to 254 characters
        /// plus the terminating null.
        /// </summary>
        public const int kMaxStringLength = 255;

        // section names
        public const string kSecOnline = "OnLine";
		public const string kSecUpdates = "Updates";
		public const string kSecNetworking = "Networking";
		public const string kSecUninstallInfo = "UninstallInfo";
		public const string kSecGlobalOptions = "GlobalOptions";
		public const string kSecEFiling = "EFiling";
		public const string kSecEngineOptions = "EngineOptions";
		public const string kSecDebug = "Debug";
		public const string kSecPrintDialogs = "PrintDialogs";
		public const string kPreferences = "Preferences";

		/// <summary>
		/// Public and mutable, so set it before the first lookup. Path caches already filled from
		/// real files are not cleared when it changes. Getters check it on every call, so uncached
		/// values react at once.
		/// </summary>
		public static bool isThrdPrty = false;  // TPF - mungeing to use without the engine.
		// "CYProPrdList.ini
		private static string _ProPrdListFileName = null;
		private static string _CYProPrdListINI = null;
		public static string CYProPrdListINI
		{
			get 
			{
				// Only a successful result is cached. After a failure the field stays null, and
				// the next access retries.
				if (_CYProPrdListINI != null) return _CYProPrdListINI;
				try
				{
					// Path.Combine throws when EngineFolder is null, which sends control to the
					// catch. Example: engine folder C:\App and TaxYearShort "21" give
					// C:\App\ProPrdList21.ini.
					return _CYProPrdListINI = Path.Combine(EngineFolder, ProPrdListFileName);
				}
				catch
				{
					// In third-party mode the caller receives fixed placeholder text instead of a
					// path, and no message box appears.
					if (isThrdPrty) { return "CYPRoPrdList dne. Third Party is on."; }  // dummy data.

					System.Windows.MessageBox.Show("ProSeries got an error when trying to look up a program setting. You should try reinstalling ProSeries before continuing.");
				}
				return null;
			}
		}
		private static string ProPrdListFileName
		{
			get
			{
				if (_ProPrdListFileName == null)
				{
					// Built once from TaxYearShort, for example "ProPrdList21.ini". No folder is
					// part of this name.
					_ProPrdListFileName = string.Format("ProPrdList{0}.ini", TaxYearShort);
				}
				return _ProPrdListFileName;
			}
		}

		// ProPrd file name
		private static string _ProPrdFile = null;
		private static string ProPrdFile
		{
			get
			{
				if (_ProPrdFile == null)
				{
					// If EngineFolder is null, Path.Combine throws and nothing is cached. Both
					// callers, CurrentYearINI and Flavor, read this property inside their own try
					// blocks.
					_ProPrdFile = Path.Combine(EngineFolder, string.Format("ProPrd{0}.ini", TaxYearShort));
				}
				return _ProPrdFile;
			}
		}

		// "CurrentYear.INI"
		private static string _CYINI = null;
		public static  string CurrentYearINI
        {
			get
			{
				if (_CYINI != null) return _CYINI;
				try
				{
					// GetValue returns null when SKU/INIFile is missing or blank, so Path.Combine
					// throws and the catch runs. A found name such as ProWin21.INI becomes
					// EngineFolder\ProWin21.INI.
					return _CYINI = Path.Combine(EngineFolder, GetValue(ProPrdFile, "SKU", "INIFile", ""));
				}
				catch
				{
					// Third-party mode falls back to a bare year-suffixed file name with no
					// folder.
					if (isThrdPrty) { return string.Format("ProWin{0}.INI", TaxYearShort); } // dummy data.					
					
					System.Windows.MessageBox.Show("ProSeries got an error when trying to look up a program setting. You should try reinstalling ProSeries before continuing.");
				}
				return null;
			}
        }

		// "Admin"
		private const string ADMIN_KEY = "Admin";
		public static string Admin
        {
            get
            {
                // Returns null, not an empty string, when the key is absent, because GetValue maps
                // blank results to null.
                return GetValue(CurrentYearINI, kPreferences, ADMIN_KEY, "");
            }
        }

		// ProSeries Flavor
		private static ProSeriesFlavor _Flavor = ProSeriesFlavor.Unknown;
		public static ProSeriesFlavor Flavor
        {
            get
            {
				// Third-party mode reports Core before any cache or file lookup happens.
				if (isThrdPrty) { return ProSeriesFlavor.Core; } // TPF shortcircut.

				if (_Flavor != ProSeriesFlavor.Unknown) return _Flavor;	// return cached value.
                try
                {
					// Reads SKU/ID once per comparison. A missing key gives null, which matches
					// neither literal and falls through to Unknown.
					if (GetValue(ProPrdFile, "SKU", "ID", "") == "ProSeries") return ProSeriesFlavor.Core;
					if (GetValue(ProPrdFile, "SKU", "ID", "") == "ProSimple") return ProSeriesFlavor.Basic;
					return ProSeriesFlavor.Unknown;
                }
                catch
                {
					if (isThrdPrty) return ProSeriesFlavor.Core;

					System.Windows.MessageBox.Show("ProSeries got an error when trying to look up a program setting. You should try reinstalling ProSeries before continuing.");
                }
                return ProSeriesFlavor.Unknown;
            }
        }

		// IsBasic
		public static bool IsBasic
		{
			get
			{
				// Unknown counts as not Basic, so a failed flavor lookup makes this false.
				if (INI.Flavor == ProSeriesFlavor.Basic) return true;
				return false; // anything but Basic is consider "Core".
			}
		}

		private static string _KeyPerfLoggingEnabled = "PerfLoggingEnabled";
		public static string PerfLoggingEnabled
		{
			get
			{
				if (isThrdPrty) { return "1"; }	// TPF shortcircut.
				// Returned as text. It is "0" when the key is absent, because GetValue passes that
				// default through, and "1" in third-party mode.
				return GetValue(CurrentYearINI, INI.kSecDebug, _KeyPerfLoggingEnabled, "0");
			}
		}

		// "CurrYearDirectory"
		private const string _Key_CurrYearDirectory = "CurrYearDirectory";
		public static string DataFolder
        {
            get
            {
				// Third-party mode yields a relative folder name built from the year, such as
				// "21Data".
				if (isThrdPrty) { return string.Format("{0}Data", TaxYearShort); }	// TPF shortcircut.
				return GetValue(CurrentYearINI, kSecGlobalOptions, _Key_CurrYearDirectory, "");
			}
            set
            {
                // Writes in every mode, including third-party, to whatever CurrentYearINI resolves
                // to. Passing null removes the key, as WritePrivateProfileString does for a null
                // value.
                WriteValue(CurrentYearINI, kSecGlobalOptions, _Key_CurrYearDirectory, value);
            }
        }

		// "DatabaseType"
		private const string _KeyDatabaseType = "DatabaseType";
		public static DatabaseType DatabaseType
        {
            get
            {
                DatabaseType dt = DatabaseType.eStarkdefault;
                // A missing key gives "0". A blank value becomes null and, like any unlisted text,
                // lands in the default case. Example: "2" gives eAvengerDisabled.
                switch (GetValue(CurrentYearINI, kSecGlobalOptions, _KeyDatabaseType, "0"))
                {
                    case "0":
                        dt = DatabaseType.eStarkdefault;
                        break;
                    case "1":
                        dt = DatabaseType.eAvengerThrottled;
                        break;
                    case "2":
                        dt = DatabaseType.eAvengerDisabled;
                        break;
                    default:
                        dt = DatabaseType.eStarkdefault;
                        break;
                }
                return dt;
            }
        }

		// "DataMigrated"
		private const string _KeyDataMigrated = "DataMigrated";
		public static DataMigrated DataMigrated
		{
			get
			{
				DataMigrated dm = DataMigrated.eNotMigrated;
				// Same mapping scheme as DatabaseType: "1" is eMigrating, and anything unlisted or
				// blank means eNotMigrated.
				switch (GetValue(CurrentYearINI, kSecGlobalOptions, _KeyDataMigrated, "0"))
				{
					case "0":
						dm = DataMigrated.eNotMigrated;
						break;
					case "1":
						dm = DataMigrated.eMigrating;
						break;
					case "2":
						dm = DataMigrated.eMigrated;
						break;
					default:
						dm = DataMigrated.eNotMigrated;
						break;
				}
				return dm;
			}
		}

		// "WorkStationName"
		private const string _KeyWorkStationName = "WorkStationName";
		public static string WorkStationName
        {
            get
            {
                try
                {
                    // The catch covers only exceptions. A missing or blank key still returns null
                    // from GetValue, not an empty string.
                    return GetValue(CurrentYearINI, kSecNetworking, _KeyWorkStationName, "");
                }
                catch
                {
                    return "";
                }
            }
        }

		// "DataDepot"
		private const string _KeyDataDepotPath = "DataDepot";
		public static string DataDepotPath
        {
            get
            {
                try
                {
                    // Same null-versus-empty behavior as WorkStationName.
                    return GetValue(CurrentYearINI, kSecNetworking, _KeyDataDepotPath, "");
                }
                catch
                {
                    return "";
                }
            }
        }

		// "WorkStationID"
		private const string _KeyWorkStationID = "WorkStationID";
		public static string WorkStationID
        {
            get
            {
                try
                {
                    return GetValue(CurrentYearINI, kSecNetworking, _KeyWorkStationID, "");
                }
                catch
                {
                    return "";
                }
            }
        }

		// "TelemetryClsUrl"
		private const string _KeyTelemtryClsUrl = "TelemetryClsUrl";
		public static string TelemetryClsUrl
        {
            get
            {
                // No third-party short-circuit here. The URL is read from the file on every
                // access.
                return GetValue(CurrentYearINI, kSecOnline, _KeyTelemtryClsUrl, "");
            }
        }

		// "ESignatureWidgetUrl"
		private const string _KeyESignatureWidgetUrl = "ESignatureWidgetUrl";
		public static string ESignatureWidgetUrl
        {
            get
            {
                return GetValue(CurrentYearINI, kSecOnline, _KeyESignatureWidgetUrl, "");
            }
        }

		// "ESignatureWebRequestUrl"
		private const string _KeyESignatureWebRequestUrl = "ESignatureWebRequestUrl";
		public static string ESignatureWebRequestUrl
        {
            get
            {
                return GetValue(CurrentYearINI, kSecOnline, _KeyESignatureWebRequestUrl, "");
            }
        }

		// "ESigDir"
		private const string _KeyESigDir = "ESigDir";
		public static string ESigDir
        {
            get
            {
                return GetValue(CurrentYearINI, kSecEFiling, _KeyESigDir, "");
            }
        }

		// "EventBusUrl"
		private const string _KeyEventBusUrl = "EventBusUrl";
		public static string EventBusUrl
        {
            get
            {
                return GetValue(CurrentYearINI, kSecOnline, _KeyEventBusUrl, "");
            }
        }

		// "HomeBaseDir"
		private const string HOMEBASE_KEY = "HomeBaseDir";
		public static string HomeBaseFolder
        {
            get
            {
                if (isThrdPrty) { return "HomeBase"; }	// TPF shortcircut.
				// Read on each call and not cached. Third-party mode returns a fixed relative
				// folder name instead.
				return GetValue(CurrentYearINI, kSecUninstallInfo, HOMEBASE_KEY, "");
            }
            set
            {
                WriteValue(CurrentYearINI, kSecUninstallInfo, HOMEBASE_KEY, value);
            }
        }

		// "HardwareCollected"
		private const string HARDWARE_COLLECTED_KEY = "HardwareCollected";
		public static int HardwareCollected
        {
            get
            {
                if (isThrdPrty) { return 0; }	// TPF shortcircut.
				int result = 0;
                // Parsed with the invariant culture. A missing key gives "0", while a blank or
                // non-numeric value (null or "abc") fails parsing and also yields 0.
                if (int.TryParse(GetValue(CurrentYearINI, kSecGlobalOptions, HARDWARE_COLLECTED_KEY, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return result;
                return 0;
            }
            set
            {
                // Written in decimal form, so 3 becomes "3". The setter has no third-party check.
                WriteValue(CurrentYearINI, kSecGlobalOptions, HARDWARE_COLLECTED_KEY, value.ToString());
            }

        }

        // "ConversionDirectory"
        private const string CONVERSIONDIR_KEY = "ConversionDirectory";
		public static string ConversionDirectory
        {
            get
            {
                // Third-party mode yields a year-prefixed name such as "21EFILE".
                if (isThrdPrty) { return string.Format("{0}EFILE", TaxYearShort); }	// TPF shortcircut.
				return GetValue(CurrentYearINI, kSecEFiling, CONVERSIONDIR_KEY, "");
            }
            set
            {
                WriteValue(CurrentYearINI, kSecEFiling, CONVERSIONDIR_KEY, value);
            }
        }
        /// <summary>
        /// "CommonFilesFolder"
        /// </summary>
        private const string COMMONFILES_KEY = "CommonFiles";
		private static string _CommonFilesFolder = null;
        public static string CommonFilesFolder
        {
            get
            {
                if (isThrdPrty) { return "Common"; }	// TPF shortcircut.
				// A null lookup result is not remembered, so a missing key is re-read on the next
				// access. A found value is kept in the static field from then on.
				if (_CommonFilesFolder == null)
                {
                    _CommonFilesFolder = GetValue(CurrentYearINI, kSecUninstallInfo, COMMONFILES_KEY, "");
                }
                return _CommonFilesFolder;
            }
        }
        /// <summary>
        /// "PDFFileDirectory"
        /// </summary>
        private const string PDFFILEDIRECTORY_KEY = "PDFFileDirectory";
		private static string _PDFFileDirectory = null;
        public static string PDFFileDirectory
        {
            get
            {
                // Third-party mode returns the key name itself as the folder.
                if (isThrdPrty) { return PDFFILEDIRECTORY_KEY; }	// TPF shortcircut.
				if (_PDFFileDirectory == null)
                {
                    _PDFFileDirectory = GetValue(CurrentYearINI, kSecGlobalOptions, PDFFILEDIRECTORY_KEY, "");
                }
                return _PDFFileDirectory;
            }
        }
        /// <summary>
        /// "SignaturePadDebug"
        /// </summary>
        private const string SIGNATUREPADDEBUG_KEY = "SignaturePadDebug";
		public static bool SignaturePadDebug
        {
            get
            {
                if (isThrdPrty) { return false; }	// TPF shortcircut.
				// Only the exact text "1" enables it, and a missing key reads as "0".
				return string.Equals(GetValue(CurrentYearINI, kSecDebug, SIGNATUREPADDEBUG_KEY, "0"), "1") == true ? true : false;
            }
        }
        /// <summary>
        /// "HomeBaseFilterMode"
        /// </summary>
        private const string HOMEBASEFILTERMODE_KEY = "HomeBaseFilterMode";
		public static bool IsHomeBaseFilterMode
        {
            get
            {
                if (isThrdPrty) { return true; }	// TPF shortcircut.
				// Defaults to on: a missing key reads as "1". Any other value, including "0" or
				// "yes", means off.
				return string.Equals(GetValue(CurrentYearINI, kSecGlobalOptions, HOMEBASEFILTERMODE_KEY, "1"), "1") == true ? true : false;
            }
            set
            {
                // In third-party mode the assignment is dropped, so the getter keeps reporting
                // true.
                if (isThrdPrty) { return; }	// TPF shortcircut.
				WriteValue(CurrentYearINI, kSecGlobalOptions, HOMEBASEFILTERMODE_KEY, value == true ? "1" : "0");
            }
        }
        /// <summary>
        /// "FormPath1"
        /// From Engine\PROWIN19.INI
        /// [EngineOptions]
        /// 
        /// </summary>
        private const string FORMPATH_KEY = "FormPath1";
		public static string FormPathFolder
        {
            get
            {
                if (isThrdPrty) { return "FormPath" ; }	// TPF shortcircut.
				return GetValue(CurrentYearINI, kSecEngineOptions, FORMPATH_KEY, ""); 
            }
			set
			{
				WriteValue(CurrentYearINI, kSecEngineOptions, FORMPATH_KEY, value); 
			}
		}

		/// <summary>
		/// Constructed from files from data in CommonFilesFolder
		/// </summary>
		public static string EFileIniPath
        {
            get
            {
                // CommonFilesFolder must resolve to a non-null value, or Path.Combine throws here
                // with no catch around it. Third-party mode yields Common\EFile.ini.
                return Path.Combine(CommonFilesFolder, INI.EFILE_INI);
            }
        }
        private const string EFILE_INI = "EFile.ini";

        public static string BankProductIniPath
        {
            get
            {
                // Same precondition on CommonFilesFolder as EFileIniPath.
                return Path.Combine(CommonFilesFolder, INI.BANKPRODUCT_INI);
            }
        }
        private const string BANKPRODUCT_INI = "BankProd.ini";

        public static string OlacIniPath
        {
            get
            {
                return Path.Combine(CommonFilesFolder, INI.OLAC_INI);
            }
        }
        private const string OLAC_INI = "Olac.ini";

        /// <summary>
        /// Existing INI data, please.
        /// </summary>
        public static string AppDataPath
        {
            get
            {
                // Read on every access, with no third-party short-circuit.
                return GetValue(CurrentYearINI, kSecUninstallInfo, "AppData", "");
            }
        }
        public static string EngineDir
        {
            get
            {
                return GetValue(CurrentYearINI, kSecUninstallInfo, "EngineDir", "");
            }
        }

		public static string EngineFolder
		{
			get
			{
				try
				{
					// GetEntryAssembly returns null when there is no managed entry point, for
					// example when the process was started from unmanaged code.
					Assembly currentAssembly = Assembly.GetEntryAssembly();
					if (currentAssembly != null)
					{
						return Path.GetDirectoryName(currentAssembly.Location);
					}
					else
					{
						// Without an entry assembly, only third-party mode falls back to the
						// working directory. Otherwise null is returned and no message box
						// appears.
						if (isThrdPrty) { return Directory.GetCurrentDirectory(); }
					}
				}
				catch
				{
					System.Windows.MessageBox.Show("ProSeries got an error when trying to determine the program location. You should try reinstalling ProSeries before continuing.");
				}
				return null;
			}
		}

        public static string TaxYearShort
        {
            get
            {
                try
                {
                    // Fixed year suffix used to build the ProPrd and ProPrdList file names and the
                    // third-party fallbacks.
                    return "21";
                }
                catch
                {
                    System.Windows.MessageBox.Show("ProSeries got an error when trying to determine the current tax year. You should try reinstalling ProSeries before continuing.");
                }
                return null;
            }
        }

		public static string TaxYearLong
		{
			get
			{
				try
				{
					return "2021";
				}
				catch
				{
					System.Windows.MessageBox.Show("ProSeries got an error when trying to determine the current tax year. You should try reinstalling ProSeries before continuing.");
				}
				return null;
			}
		}

		#region "General INI handling

		// BG Updater Task Creation Count
		private const string BGUpdaterTaskCountKey = "BGUpdaterTaskCount";
        public static int BGUpdaterTaskCreateCount
        {
            get
            {
                if (isThrdPrty) { return 0; }	// TPF shortcircut.
				int result = 0;
                // Parsed the same way as HardwareCollected, so any unparsable value counts as 0.
                if (int.TryParse(GetValue(CurrentYearINI, kSecGlobalOptions, BGUpdaterTaskCountKey, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return result;
                return 0;
            }
            set
            {
                WriteValue(CurrentYearINI, kSecGlobalOptions, BGUpdaterTaskCountKey, value.ToString());
            }
        }

        /// <summary>
        /// Yank experimentation web service url
        /// </summary>
        private const string ExperimentationUrlKey = "ExperimentationUrl";
        public static string ExperimentationUrl
        {
            get
            {
                // Third-party mode returns an empty string, whereas a missing key in normal mode
                // returns null.
                if (isThrdPrty) { return ""; }	// TPF shortcircut.
				return GetValue(CurrentYearINI, kSecOnline, ExperimentationUrlKey, "");
            }
        }

		/// <summary>
		/// Return configured setting for email clients
		/// </summary>
		private const string Use64BitEmailClient_Key = "Use64BitEmailClient";
		public static bool Use64BitEmailClient
		{
			get
			{
				if (isThrdPrty) { return true; }	// TPF shortcircut.
				// Defaults to true when the key is absent. Only the text "1" counts as true.
				return string.Equals(GetValue(CurrentYearINI, kSecGlobalOptions, Use64BitEmailClient_Key, "1"), "1") == true ? true : false;
			}
		}

		#endregion

		#region "Work Horse Framework"

		[DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern long GetPrivateProfileString(string section, string key, string defval, StringBuilder val, int size, string filePath);

        /// <summary>
        /// Asks kernel32 for the section/key in the given file; if the key is missing, defaultValue
        /// is copied into the buffer instead. The result is then trimmed, and anything empty after
        /// trimming becomes null, so an empty defaultValue means callers see null. Example: a
        /// stored " C:\Data " returns "C:\Data", and a missing key with default "0" returns "0".
        /// The native return count is ignored.
        /// </summary>
        public static string GetValue(string file, string section, string key, string defaultValue = "")
        {
			StringBuilder temp = new StringBuilder(kMaxStringLength);
            GetPrivateProfileString(section, key, defaultValue, temp, kMaxStringLength, file);
			if (temp.ToString().Trim().Length > 0) return temp.ToString().Trim();
			return null;
        }

        public static void WriteValue(string file, string section, string key, string value)
        {
            // Creates the section or key as needed, and a null value removes the key. The native
            // result is not checked.
            WritePrivateProfileString(section, key, value, file);
        }

		#endregion
	}
}
