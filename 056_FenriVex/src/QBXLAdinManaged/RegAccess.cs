/*
 * Wraps the Win32 registry functions in advapi32 through their ANSI entry points, with key handles
 * held as int. Each helper opens or creates one key, works on it and closes the handle before
 * returning. SetKeyValue and QueryValue pass the opened handle to SetValueEx and QueryValueEx
 * respectively, and SetValueEx chooses the import overload by the value type.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;

namespace QBXLAdinManaged
{
    internal static partial class RegAccess
    {
        /// <summary>
        /// Value types passed as dwType. They equal the Win32 REG_SZ and REG_DWORD codes and pick
        /// the branch in SetValueEx.
        /// </summary>
        public const int REG_SZ = 1;
        public const int REG_DWORD = 4;

        /// <summary>
        /// Root key handles have the high bit set, so unchecked casts store them as negative ints.
        /// For example, 0x80000001 becomes -2147483647.
        /// </summary>
        public const int HKEY_CLASSES_ROOT = unchecked((int)0x80000000);
        public const int HKEY_CURRENT_USER = unchecked((int)0x80000001);
        public const int HKEY_LOCAL_MACHINE = unchecked((int)0x80000002);
        public const int HKEY_USERS = unchecked((int)0x80000003);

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

        /// <summary>
        /// Bit masks passed as samDesired when a key is opened or created.
        /// </summary>
        public const int KEY_QUERY_VALUE = 0x1;
        public const int KEY_SET_VALUE = 0x2;
        public const int KEY_ALL_ACCESS = 0x3F;
        public const short REG_OPTION_NON_VOLATILE = 0;

        [DllImport("advapi32.dll", EntryPoint = "RegCloseKey", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RegCloseKey(int hKey);

        /// <summary>
        /// VBByRefStr passes each string by reference as an ANSI buffer, so text the API writes
        /// back reaches the caller's variable.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegCreateKeyExA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RegCreateKeyEx(int hKey,
                                                [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSubKey,
                                                int Reserved,
                                                [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpClass,
                                                int dwOptions,
                                                int samDesired,
                                                int lpSecurityAttributes,
                                                ref int phkResult,
                                                ref int lpdwDisposition);

        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyExA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RegOpenKeyEx(int hKey,
                                              [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSubKey,
                                              int ulOptions,
                                              int samDesired,
                                              ref int phkResult);

        /// <summary>
        /// Three imports share RegQueryValueExA and differ only in lpData: a string buffer here, an
        /// int for DWORD data next, and a by-value int after that.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RegQueryValueExString(int hKey,
                                                       [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName,
                                                       int lpReserved,
                                                       ref int lpType,
                                                       [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpData,
                                                       ref int lpcbData);

        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RegQueryValueExLong(int hKey,
                                                     [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName,
                                                     int lpReserved,
                                                     ref int lpType,
                                                     ref int lpData,
                                                     ref int lpcbData);

        /// <summary>
        /// When lpData is 0, a null pointer, the call fills only lpType and the data size in bytes
        /// in lpcbData, which lets a caller size a buffer first.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RegQueryValueExNULL(int hKey,
                                                     [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName,
                                                     int lpReserved,
                                                     ref int lpType,
                                                     int lpData,
                                                     ref int lpcbData);

        [DllImport("advapi32.dll", EntryPoint = "RegSetValueExA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RegSetValueExString(int hKey,
                                                     [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName,
                                                     int Reserved,
                                                     int dwType,
                                                     [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValue,
                                                     int cbData);

        [DllImport("advapi32.dll", EntryPoint = "RegSetValueExA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RegSetValueExLong(int hKey,
                                                   [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName,
                                                   int Reserved,
                                                   int dwType,
                                                   ref int lpValue,
                                                   int cbData);

        public static void CreateNewKey(ref string sNewKeyName, ref int lPredefinedKey)
        {
            int hNewKey = 0;
            int lRetVal = 0;
            string lpClass = null;

            // lRetVal receives the disposition and is then overwritten by the return code, and
            // neither value is used. A null class and options 0 create a non-volatile key, or open
            // the key if it already exists.
            lRetVal = RegCreateKeyEx(lPredefinedKey, ref sNewKeyName, 0, ref lpClass, 0, KEY_ALL_ACCESS, 0, ref hNewKey, ref lRetVal);
            // The key is closed at once, so the only effect of this method is that the key exists.
            RegCloseKey(hNewKey);
        }

        /// <summary>
        /// Always opens sKeyName under HKEY_CURRENT_USER and never creates it, so the key must
        /// already exist. Callers get no status back.
        /// </summary>
        public static void SetKeyValue(ref string sKeyName, ref string sValueName, ref object vValueSetting, ref int lValueType)
        {
            int lRetVal = 0;

            // lRetVal holds the opened key handle here. If the open fails, it stays 0, and that 0
            // goes to the set and close calls.
            RegOpenKeyEx(HKEY_CURRENT_USER, ref sKeyName, 0, KEY_SET_VALUE, ref lRetVal);
            SetValueEx(lRetVal, ref sValueName, ref lValueType, ref vValueSetting);
            RegCloseKey(lRetVal);
        }

        /// <summary>
        /// Returns the API result, which is 0 on success. Only REG_SZ and REG_DWORD are written;
        /// any other lType writes nothing and returns 0.
        /// </summary>
        public static int SetValueEx(int hKey, ref string sValueName, ref int lType, ref object vValue)
        {
            int lValue;
            string sValue;
            int lRetVal = 0;

            switch (lType)
            {
                case REG_SZ:
                    // The appended NUL is stored with the data. For example, for abc the buffer is
                    // four characters long and cbData is 4.
                    sValue = Conversions.ToString(vValue) + "\0";
                    lRetVal = RegSetValueExString(hKey, ref sValueName, 0, lType, ref sValue, sValue.Length);
                    break;
                case REG_DWORD:
                    // Conversions.ToInteger throws InvalidCastException for text it cannot
                    // convert, before any registry call is made.
                    lValue = Conversions.ToInteger(vValue);
                    lRetVal = RegSetValueExLong(hKey, ref sValueName, 0, lType, ref lValue, 4);
                    break;
            }

            return lRetVal;
        }

        /// <summary>
        /// Opens the key for reading under the caller's root, passes the handle and an object
        /// buffer to QueryValueEx, closes the key, and returns the buffer as a string.
        /// </summary>
        public static string QueryValue(int hBaseKey, ref string sKeyName, ref string sValueName)
        {
            object sBuffer = null;
            int lResults = 0;

            // lResults is the key handle, and it stays 0 when the key cannot be opened.
            RegOpenKeyEx(hBaseKey, ref sKeyName, 0, KEY_QUERY_VALUE, ref lResults);
            QueryValueEx(lResults, sValueName, ref sBuffer);
            RegCloseKey(lResults);

            return Conversions.ToString(sBuffer);
        }
    }
}
