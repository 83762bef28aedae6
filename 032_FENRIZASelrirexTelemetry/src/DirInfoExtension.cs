/*
 * Wraps Win32 handle calls for finding out what kind of storage a directory lives on.
 * OpenDirectory stores a handle in the static g_handle, TryGetRemoteProtocolInformation and
 * FinalPathName query that handle, and CloseDirectory releases it and resets it to -1. The handle
 * is shared by every call whichever DirectoryInfo is passed, so calls must run in open, query,
 * close order. A second open before a close replaces the stored handle. OpenDirectory and
 * TryGetRemoteProtocolInformation return 0 on success or the last Win32 error.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FENRIZA.Selrirex.Telemetry
{
    public static class DirInfoExtension
    {
#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// -1 means no open handle; the query methods check for it before using the handle.
        /// </summary>
        public static IntPtr g_handle = new IntPtr(-1);
#pragma warning restore IDE1006 // Naming Styles

        public static int OpenDirectory(this DirectoryInfo fi)
        {
            int error = 0;
            try
            {
                g_handle = NativeMethods.CreateFileW(fi.FullName, 0x0, 0x3, IntPtr.Zero, 0x3, 0x2000000, IntPtr.Zero);
                if (g_handle == new IntPtr(-1))
                {
                    // On failure g_handle holds -1, so later queries see no open handle.
                    error = Marshal.GetLastWin32Error();
                    return error;
                }
            }
            catch (Exception)
            {
                error = Marshal.GetLastWin32Error();
            }

            return error;
        }

        public static int CloseDirectory(this DirectoryInfo fi)
        {
            int error = 0;
            try
            {
                error = NativeMethods.CloseHandle(g_handle);
                g_handle = new IntPtr(-1); // -1 is INVALID_HANDLE_VALUE
            }
            catch (Exception)
            {
                error = Marshal.GetLastWin32Error();
            }

            return error;
        }

        public static int TryGetRemoteProtocolInformation(this DirectoryInfo fi, out FILE_REMOTE_PROTOCOL_INFORMATION f)
        {
            int error = 0;
            f = new FILE_REMOTE_PROTOCOL_INFORMATION();
            if (g_handle != new IntPtr(-1))
            {
                // Version 2 of the structure is used from Windows 8 (6.2) onward, else version 1.
                if (Environment.OSVersion.Version >= new Version(6, 2))
                {
                    f.StructureVersion = 2;
                }
                else
                {
                    f.StructureVersion = 1;
                }

                // Measured after the version is chosen, then passed both inside the structure and
                // as the buffer length.
                f.StructureSize = (ushort)Marshal.SizeOf(f);
                if (NativeMethods.GetFileInformationByHandleEx(g_handle, FILE_INFO_BY_HANDLE_CLASS.FileRemoteProtocolInfo, ref f, f.StructureSize) == 0)
                {
                    error = Marshal.GetLastWin32Error();
                }
            }
            else
            {
                error = Marshal.GetLastWin32Error();
            }
            // On failure, f keeps only the version and size set above.
            return error;
        }

        public static string FinalPathName(this DirectoryInfo fi)
        {
            string finalPath = "";
            int flags = 0;
            if (g_handle != new IntPtr(-1))
            {
                // With no open handle the result stays empty, which makes GetDriveInfo return
                // null.
                finalPath = NativeWrapped.GetFinalPathNameByHandle(g_handle, 0, flags);
            }
            return finalPath;
        }

        public static DriveInfo GetDriveInfo(this DirectoryInfo fi)
        {
            string path1 = FinalPathName(fi);
            if (!String.IsNullOrEmpty(path1))
            {
                path1 = NativeWrapped.RemoveVolumeIndicator(path1);
            }

            // A colon as the second character means a drive-letter path: C:\data gives
            // DriveInfo("C").
            if (!string.IsNullOrEmpty(path1) && path1.Length > 1 && path1.Substring(1, 1).Equals(":"))
            {
                return new DriveInfo(path1.Substring(0, 1));
            }
            // Under Mono a local final path has no drive letter ("/data/x"): Mono resolves its DriveInfo to "/".
            if (!string.IsNullOrEmpty(path1) && path1.StartsWith("/"))
            {
                return new DriveInfo(path1);
            }
            // Any other form, or no open handle, gives null, which ServerInfo treats as not a
            // local drive.
            return null;
        }
    }
}
