/*
 * Wraps Windows registry calls and a VB settings helper, and exposes a COM-visible, scriptable
 * XMLFile object whose safety options are reported through IObjectSafety. GetXMLFileAsString
 * builds a fixed payroll query for one calendar year and hands it to GetXMLFile, which writes the
 * result to a temporary file. It then reads that file back into a single string and deletes it.
 * The registry helpers open a key, do one read or write, and close the handle. They pass handles
 * as plain ints and ignore most return codes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;



namespace ExcelPayrollDataSourceManaged
{
	internal sealed partial class RegAccess
	{
		
		public const int REG_SZ = 1;
		
		public const int REG_DWORD = 4;
		
		/// <summary>
		/// The predefined root keys are the unsigned handle values from 0x80000000 upward, stored
		/// as negative signed ints so they fit the int parameters of the imports below.
		/// </summary>
		public const int HKEY_CLASSES_ROOT = -2147483648;
		
		public const int HKEY_CURRENT_USER = -2147483647;
		
		public const int HKEY_LOCAL_MACHINE = -2147483646;
		
		public const int HKEY_USERS = -2147483645;
		
		/// <summary>
		/// These codes are not compared against any result anywhere in this class.
		/// </summary>
		public const short ERROR_NONE = 0;
		
		public const short ERROR_BADDB = 1;
		
		public const short ERROR_BADKEY = 2;
		
		public const short ERROR_CANTOPEN = 3;
		
		public const short ERROR_CANTREAD = 4;
		
		public const short ERROR_CANTWRITE = 5;
		
		public const short ERROR_OUTOFMEMORY = 6;
		
		public const short ERROR_ARENA_TRASHED = 7;
		
		public const short ERROR_ACCESS_DENIED = 8;
		
		public const short ERROR_INVALID_PARAMETERS = 87;
		
		public const short ERROR_NO_MORE_ITEMS = 259;
		
		public const int KEY_QUERY_VALUE = 0x1;
		
		public const int KEY_SET_VALUE = 0x2;
		
		public const int KEY_ALL_ACCESS = 0x3F;
		
		public const short REG_OPTION_NON_VOLATILE = 0;
		
		[DllImport("advapi32.dll", EntryPoint = "RegCloseKey", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RegCloseKey(int hKey);

		[DllImport("advapi32.dll", EntryPoint = "RegCreateKeyExA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RegCreateKeyEx(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSubKey, int Reserved, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpClass, int dwOptions, int samDesired, int lpSecurityAttributes, ref int phkResult, ref int lpdwDisposition);
		
		[DllImport("advapi32.dll", EntryPoint = "RegOpenKeyExA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RegOpenKeyEx(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSubKey, int ulOptions, int samDesired, ref int phkResult);
		
		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RegQueryValueExString(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName, int lpReserved, ref int lpType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpData, ref int lpcbData);
		
		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RegQueryValueExLong(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName, int lpReserved, ref int lpType, ref int lpData, ref int lpcbData);
		
		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RegQueryValueExNULL(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName, int lpReserved, ref int lpType, int lpData, ref int lpcbData);
		
		[DllImport("advapi32.dll", EntryPoint = "RegSetValueExA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RegSetValueExString(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName, int Reserved, int dwType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValue, int cbData);
		
		[DllImport("advapi32.dll", EntryPoint = "RegSetValueExA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RegSetValueExLong(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName, int Reserved, int dwType, ref int lpValue, int cbData);
		
		/// <summary>
		/// Creates (or opens, if it already exists) the subkey under the given root, then closes
		/// the new handle at once, so only the key's existence remains. A null class string is
		/// passed for lpClass, and the call's status is stored but not returned.
		/// </summary>
		public static void CreateNewKey(ref string sNewKeyName, ref int lPredefinedKey)
		{
            int lRetVal = default(int);
            int hNewKey = default(int);
            string tmpStr = null;
            lRetVal = RegAccess.RegCreateKeyEx(lPredefinedKey, ref sNewKeyName, Convert.ToInt32(0), ref tmpStr, 0, RegAccess.KEY_ALL_ACCESS, 0, ref hNewKey, ref lRetVal);
            RegAccess.RegCloseKey(hNewKey);
		}
		
		/// <summary>
		/// The base key is always HKEY_CURRENT_USER, whatever root the caller has in mind. The
		/// handle from RegOpenKeyEx is used without checking the open's result, and then closed
		/// after the single write.
		/// </summary>
		public static void SetKeyValue(ref string sKeyName, ref string sValueName, ref object vValueSetting, ref int lValueType)
		{
            int hKey = default(int);

            RegAccess.RegOpenKeyEx(RegAccess.HKEY_CURRENT_USER, ref sKeyName, 0, RegAccess.KEY_SET_VALUE, ref hKey);
            RegAccess.SetValueEx(hKey, ref sValueName, ref lValueType, ref vValueSetting);
            RegAccess.RegCloseKey(hKey);
		}
		
		/// <summary>
		/// Only REG_SZ and REG_DWORD are written. Any other type skips the switch and returns 0
		/// with nothing stored.
		/// </summary>
		public static int SetValueEx(int hKey, ref string sValueName, ref int lType, ref object vValue)
		{
			int tempSetValueEx = 0;
			string sData = null;
			int lData = 0;
			switch (lType)
			{
				case RegAccess.REG_SZ: 
					// The string is sent with an explicit NUL terminator, and its length counts
					// that terminator. For example, "abc" is sent as 4 ANSI bytes.
					sData = Conversions.ToString(Operators.ConcatenateObject(vValue, "\0"));
					tempSetValueEx = RegAccess.RegSetValueExString(hKey, ref sValueName, 0, lType, ref sData, Strings.Len(sData));
					break;
				case RegAccess.REG_DWORD: 
					lData = Conversions.ToInteger(vValue);
					// A DWORD is always written as exactly 4 bytes.
					tempSetValueEx = RegAccess.RegSetValueExLong(hKey, ref sValueName, 0, lType, ref lData, 4);
					break;
			}
			return tempSetValueEx;
		}
		
		public static string QueryValue(int hBaseKey, ref string sKeyName, ref string sValueName)
		{
			string tempQueryValue = null;
			// Returns the value of input sValueName in Registry Key sKeyName

			int hKey = 0;
			// The key is opened with query rights only. The read itself is delegated to
			// QueryValueEx in the other part of this partial class, and the handle is closed
			// before the value is converted to a string.
			RegAccess.RegOpenKeyEx(hBaseKey, ref sKeyName, 0, RegAccess.KEY_QUERY_VALUE, ref hKey);

			object vValue = null;
			RegAccess.QueryValueEx(hKey, sValueName, ref vValue);

			RegAccess.RegCloseKey(hKey);

			tempQueryValue = Conversions.ToString(vValue);
			return tempQueryValue;
		}
	}
	
	internal sealed class utilCode
	{
		/// <summary>
		/// Always returns 0. A null or empty value is stored as an empty string through
		/// Interaction.SaveSetting, which writes under the Visual Basic program-settings area of
		/// the current user's registry.
		/// </summary>
		public static int _SaveSetting(ref string key1, ref string key2, ref string key3, ref string key4)
		{
			int tempSaveSetting = 0;
			if (!String.IsNullOrEmpty(key4))
			{
				Interaction.SaveSetting(key1, key2, key3, key4);
			}
			else
			{
				Interaction.SaveSetting(key1, key2, key3, "");
			}
			return tempSaveSetting;
		}
	}
	
	[Guid("645EB5EF-FA06-40D7-924A-AE8E83F7A5D8")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComClass(XMLFile.ClassId, XMLFile.InterfaceId, XMLFile.EventsId)]
	public partial class XMLFile : XMLFile._XMLFile, IObjectSafetyTLB.IObjectSafety
	{
		/// <summary>
		/// These three GUIDs register the COM class, its dispatch interface and its events
		/// interface. ClassId must match the Guid attribute on the class.
		/// </summary>
		public const string ClassId = "645EB5EF-FA06-40D7-924A-AE8E83F7A5D8";
		
		public const string InterfaceId = "a3864afb-e7c8-4b4c-8794-34189829d228";
		
		public const string EventsId = "6d3eeb54-d731-4c75-a021-686822ac4aa2";
		
		private string STRDEBUG;
		
		private const short SW_MINIMIZE = 6;
		
		[AccessedThroughProperty("evXLBridge")]
		private AXLBridge.Handler _evXLBridge;
		
		[DllImport("kernel32", EntryPoint = "Sleep", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
		private static extern void Sleep(int dwMilliseconds);
		
		[DllImport("shell32.dll", EntryPoint = "ShellExecuteA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
		private static extern int ShellExecute(int hwnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, int nShowCmd);
		
		[DllImport("user32", EntryPoint = "GetDesktopWindow", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
		private static extern int GetDesktopWindow();
		
		[DllImport("kernel32.dll", EntryPoint = "GetTempFileNameA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
		private static extern int GetTempFileName([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPath, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpPrefixString, int wUnique, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpTempFileName);
		
		[DllImport("kernel32", EntryPoint = "GetTempPathA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
		private static extern int GetTempPath(int nBufferLength, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpBuffer);
		
		/// <summary>
		/// Must run before any safety query, because the IObjectSafety methods read flags set by
		/// baseSafeCtl.
		/// </summary>
		public XMLFile()
		{
			// The component's start (its Sub Main) marks it safe for scripting and initializing.
			baseSafeCtl.Main();
		}
		
		private AXLBridge.Handler evXLBridge
		{
			get
			{
				return _evXLBridge;
			}
			// The setter is synchronized, so concurrent assignments to the handler are serialized.
			// The getter takes no lock.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_evXLBridge = value;
			}
		}
		
		/// <summary>
		/// Uses 1-based positions and scans from ulTabPos up to the next NUL character or the end
		/// of the string. The token is everything in between. If the token has the form ="text",
		/// the wrapper is stripped. The return value is the start of the next token, or 0 when the
		/// scan ran off the end.
		/// </summary>
		private int ParseNextToken(int ulTabPos, ref string szInputString, ref string szOutputToken)
		{
			int position = ulTabPos;
			while (position <= Strings.Len(szInputString) && Strings.Mid(szInputString, position, 1) != "\0")
			{
				position = checked(position + 1);
			}
			// For example, with input "a", NUL, "bc" and start 1, the scan stops at position 2, so
			// the token is "a" and the method returns 3. A call from 3 runs to position 5, so the
			// token is "bc" and it returns 0.
			szOutputToken = Strings.Mid(szInputString, ulTabPos, checked(position - ulTabPos));
			if (Strings.Left(szOutputToken, 2) == "=\"" && Strings.Right(szOutputToken, 1) == "\"")
			{
				// Drops the first two characters and the last one. For example, ="abc" (length 6)
				// becomes Mid(token, 3, 3), which is "abc".
				szOutputToken = Strings.Mid(szOutputToken, 3, checked(Strings.Len(szOutputToken) - 3));
			}
			if (position <= Strings.Len(szInputString))
			{
				return checked(position + 1);
			}
			return 0;
		}
		
		public string GetXMLFileAsString(ref string year_Renamed)
		{
			// A new GUID in the name keeps concurrent calls from sharing one temporary file.
			string outputFileName = Path.GetTempPath() + "QPW" + Guid.NewGuid().ToString() + ".tmp";
			// The range covers the whole year from January 1 to December 31. Conversions.ToDate
			// parses the year/month/day text with the current culture's rules, so an input that is
			// not a year throws here.
			DateTime lowDate = Conversions.ToDate(year_Renamed + "/1/1");
			DateTime highDate = Conversions.ToDate(year_Renamed + "/12/31");
			string queryType = "qbPayrollWorld";
			string subtotalType = "summaryRows";
			string fieldList = "Trans ID, Detail ID, Is Source, Date, Through Date, Last Modified, Pay Period Start, Pay Period End, Type, Document Number, Cleared, Name, Name Type, Salutation1, Street 1, Street 2, City, State, ZIP, Federal Filing Status, Federal Allowances, Federal Extra, State Filing Status, State Allowances, State Extra, Accrued Sick, Accrued Vacation, Payroll Item, Account, Payroll MajorMinor, Detail Name, Sales Item, Description, Rate";
			string sumFieldList = "Quantity, Hours, ISTT, Wagebase, Amount, Debit, Credit";
			string transactionSubset = "allPayrollDetail";
			string postingStatus = "qbPostingEither";
			string transactionDetailLevel = "";
			string nameFilter = "";
			string nameTypeFilter = "";
			string nameTypeFilterLevel = "";
			string summarySort = "True";
			string dowStart = "";
			string accountFilter = "";
			string sourceAccountFilter = "";
			string modDateFrom = "";
			string modDateTo = "";
			// Every filter is left empty, so the query spans all payroll detail rows in the year,
			// whether posted or not. The named columns are returned, and the sum fields are
			// totalled in summary rows.
			GetXMLFile(ref lowDate, ref highDate, ref outputFileName, ref queryType, ref subtotalType, ref fieldList, ref sumFieldList, ref transactionSubset, ref postingStatus, ref transactionDetailLevel, ref nameFilter, ref nameTypeFilter, ref nameTypeFilterLevel, ref summarySort, ref dowStart, ref accountFilter, ref sourceAccountFilter, ref modDateFrom, ref modDateTo);
			
			string fileContents = null;
			int fileNumber = FileSystem.FreeFile();
			FileSystem.FileOpen(fileNumber, outputFileName, OpenMode.Input, OpenAccess.Default, OpenShare.Default, -1);
			while (!FileSystem.EOF(fileNumber))
			{
				// LineInput strips line endings, so the lines are joined with no separators. An
				// empty file leaves fileContents null.
				fileContents += FileSystem.LineInput(fileNumber);
			}
			FileSystem.FileClose(fileNumber);
			// The temporary file is deleted only after a successful read. An exception before this
			// point leaves the file on disk.
			FileSystem.Kill(outputFileName);
			return fileContents;
		}
		
		void IObjectSafetyTLB.IObjectSafety.GetInterfaceSafetyOptions(ref Guid riid, ref int pdwSupportedOptions, ref int pdwEnabledOptions)
		{
			Guid interfaceGuid = riid;
			// Reports both standard IObjectSafety bits as supported: 1 is safe for untrusted
			// callers (scripting) and 2 is safe for untrusted data (initialization).
			pdwSupportedOptions = 3;
			// With an empty riid, the enabled options are left as the caller passed them.
			if (interfaceGuid != Guid.Empty)
			{
				string iid = Strings.UCase(interfaceGuid.ToString("B"));
				// IDispatch
				if (iid == "{00020400-0000-0000-C000-000000000046}")
				{
					pdwEnabledOptions = baseSafeCtl.m_fSafeForScripting ? 1 : 0;
				}
				// IPersistStorage, IPersistStream, IPersistPropertyBag
				else if (iid == "{0000010A-0000-0000-C000-000000000046}" || iid == "{00000109-0000-0000-C000-000000000046}" || iid == "{37D84F60-42CB-11CE-8135-00AA004BB851}")
				{
					pdwEnabledOptions = baseSafeCtl.m_fSafeForInitializing ? 2 : 0;
				}
				else
				{
					// Raises E_NOINTERFACE for any interface other than IDispatch or the three
					// persistence interfaces.
					Information.Err().Raise(-2147467262);
				}
			}
		}
		
		void IObjectSafetyTLB.IObjectSafety.SetInterfaceSafetyOptions(ref Guid riid, int dwOptionsSetMask, int dwEnabledOptions)
		{
			Guid interfaceGuid = riid;
			if (interfaceGuid != Guid.Empty)
			{
				string iid = Strings.UCase(interfaceGuid.ToString("B"));
				// IDispatch
				if (iid == "{00020400-0000-0000-C000-000000000046}")
				{
					// The masked options must be exactly 1. For example, mask 3 with enabled 3
					// gives 3, which fails with E_FAIL even though scripting safety is included.
					if ((dwEnabledOptions & dwOptionsSetMask) != 1)
					{
						Information.Err().Raise(-2147467259);
						return;
					}
					if (!baseSafeCtl.m_fSafeForScripting)
					{
						Information.Err().Raise(-2147467259);
					}
				}
				// IPersistStorage, IPersistStream, IPersistPropertyBag
				else if (iid == "{0000010A-0000-0000-C000-000000000046}" || iid == "{00000109-0000-0000-C000-000000000046}" || iid == "{37D84F60-42CB-11CE-8135-00AA004BB851}")
				{
					// Here the masked options must be exactly 2, so asking for scripting safety on
					// a persistence interface is rejected.
					if ((dwEnabledOptions & dwOptionsSetMask) != 2)
					{
						Information.Err().Raise(-2147467259);
						return;
					}
					if (!baseSafeCtl.m_fSafeForInitializing)
					{
						Information.Err().Raise(-2147467259);
					}
				}
				else
				{
					Information.Err().Raise(-2147467262);
				}
			}
		}
		
		/// <summary>
		/// The DispIds fix the late-bound member numbers that script callers use. Changing them
		/// breaks existing callers.
		/// </summary>
		[Guid("a3864afb-e7c8-4b4c-8794-34189829d228")]
		[ComVisible(true)]
		public interface _XMLFile
		{
			[DispId(1)]
			string getXMLForTaxLaws(ref string taxLawS);
			
			[DispId(2)]
			string getXMLFromXLTable(ref string fieldName, ref string sztoken);
			
			[DispId(3)]
			void GetXMLFile(ref DateTime lowDate, ref DateTime highDate, ref string optputFileName, ref string qbQueryType, ref string qbQuerySubtotalType, ref string fieldList, ref string sumFieldList, ref string qbTransactionSubset, ref string qbPostingStatus, ref string qbTransactionDetailLevel, ref string qbNameFilter, ref string qbNameTypeFilter, ref string qbNameTypeFilterLevel, ref string qbSummarySort, ref string qbDOWStart, ref string qbAccountFilter, ref string qbSourceAccountFilter, ref string qbModDateFrom, ref string qbModDateTo);
			
			[DispId(4)]
			string GetXMLFileAsString(ref string year_Renamed);
		}
	}
}

namespace IObjectSafetyTLB
{
	/// <summary>
	/// TypeIdentifier makes this local definition type-equivalent to the standard IObjectSafety
	/// interface, matched by its GUID. The method order must follow that interface's vtable.
	/// </summary>
	[Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
	[ComImport]
	public interface IObjectSafety
	{
		void GetInterfaceSafetyOptions([In] ref Guid riid, [In] ref int pdwSupportedOptions, [In] ref int pdwEnabledOptions);
		void SetInterfaceSafetyOptions([In] ref Guid riid, [In] int dwOptionsSetMask, [In] int dwEnabledOptions);
	}
}
