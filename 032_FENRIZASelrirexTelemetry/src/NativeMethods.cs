/*
 * P/Invoke declarations for kernel32 functions that open a file handle, read its final path and
 * remote protocol information, and close it, together with the constants used with those calls.
 * NativeWrapped and FILE_REMOTE_PROTOCOL_INFORMATION build on these declarations.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace FENRIZA.Selrirex.Telemetry
{
    internal class NativeMethods
    {
        /// <summary>
        /// Bit values tested against FILE_REMOTE_PROTOCOL_INFORMATION.Flags.
        /// </summary>
        internal const uint REMOTE_PROTOCOL_FLAG_LOOPBACK = 1u;

        internal const uint REMOTE_PROTOCOL_FLAG_OFFLINE = 2u;

        /// <summary>
        /// Win32 error 234, returned when a supplied buffer is too small.
        /// </summary>
        internal const uint ERROR_MORE_DATA = 0xEA;

        /// <summary>
        /// Compared against the IntPtr returned by CreateFileW to detect a failed open.
        /// </summary>
        internal const long INVALID_HANDLE_VALUE = -1;

        internal const uint FILE_SHARE_READ = 0x00000001;
        internal const uint FILE_SHARE_WRITE = 0x00000002;

        internal const uint OPEN_EXISTING = 3;
        /// <summary>
        /// Lets CreateFileW open a handle to a directory as well as to a file.
        /// </summary>
        internal const uint FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;

        /// <summary>
        /// Returns the path length in characters, or 0 on failure. SetLastError lets callers read
        /// the cause with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetFinalPathNameByHandleW",
        CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int GetFinalPathNameByHandleW(IntPtr hFile, System.Text.StringBuilder filePath,
                                                            int fpLength, int flags);

        /// <summary>
        /// The second argument is the information class, and the struct is filled by reference.
        /// bufferSize must match the marshalled size of FILE_REMOTE_PROTOCOL_INFORMATION.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetFileInformationByHandleEx",
        CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int GetFileInformationByHandleEx(IntPtr hFile, int FileInformationClass_Remote_0x0D,
                                                     ref FILE_REMOTE_PROTOCOL_INFORMATION fileInformation, int bufferSize);

        [DllImport("kernel32.dll", EntryPoint = "CreateFileW", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateFileW([MarshalAs(UnmanagedType.LPWStr)] string lpFileName,
                                            uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes,
                                            uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);
        /// <summary>
        /// Releases a handle from CreateFileW and returns nonzero on success.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern int CloseHandle(IntPtr handle);




    }
}
