/*
 * Holds shared COM constants and two static flags. These include the interface IDs of IDispatch
 * and three persistence interfaces, the INTERFACESAFE bit flags, two HRESULT codes, a GUID struct
 * layout and two native declarations. Main sets both flags to true.
 */
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ExcelPayrollDataSourceManaged
{
    internal static class baseSafeCtl
    {
        public const string IID_IDispatch = "{00020400-0000-0000-C000-000000000046}";
        public const string IID_IPersistStorage = "{0000010A-0000-0000-C000-000000000046}";
        public const string IID_IPersistStream = "{00000109-0000-0000-C000-000000000046}";
        public const string IID_IPersistPropertyBag = "{37D84F60-42CB-11CE-8135-00AA004BB851}";
        /// <summary>
        /// These are bit flags; combined with | they make 3.
        /// </summary>
        public const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 1;
        public const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 2;
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        public const int E_FAIL = unchecked((int)0x80004005);
        public const short MAX_GUIDLEN = 40;
        /// <summary>
        /// Both flags start false and stay false until Main runs.
        /// </summary>
        public static bool m_fSafeForScripting;
        public static bool m_fSafeForInitializing;
        /// <summary>
        /// Matches the 16-byte GUID layout; VBFixedArray(7) gives an upper bound of 7, so Data4
        /// holds 8 bytes, and it stays null until Initialize runs.
        /// </summary>
        public struct udtGUID
        {
            public int Data1;
            public short Data2;
            public short Data3;
            [VBFixedArray(7)] public byte[] Data4;

            public void Initialize()
            {
                Data4 = new byte[8];
            }
        }

        [DllImport("kernel32", EntryPoint = "RtlMoveMemory", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void CopyMemory(ref int pDest, ref byte pSource, int ByteLen);
        [DllImport("ole32.dll", EntryPoint = "StringFromGUID2", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int StringFromGUID2([MarshalAs(UnmanagedType.AnsiBStr)] ref string rguid, int lpstrClsId, short cbMax);

        public static void Main()
        {
            m_fSafeForScripting = true;
            m_fSafeForInitializing = true;
        }
    }
}
