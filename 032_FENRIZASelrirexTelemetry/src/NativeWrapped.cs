/*
 * Managed helpers over NativeMethods for turning a file handle into a usable path string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FENRIZA.Selrirex.Telemetry
{
    internal class NativeWrapped
    {
		/// <summary>
		/// Strips the extended-length prefix from a path. For example, \\?\UNC\srv\share\a becomes
		/// \\srv\share\a, and \\?\C:\a becomes C:\a.
		/// </summary>
		public static string RemoveVolumeIndicator(string str)
		{
			if (str.StartsWith(@"\\?\UNC\"))
			{
				return @"\\" + str.Substring(8);
			}
			if (str.StartsWith(@"\\?\"))
			{
				return str.Substring(4);
			}
			return str;
		}

		/// <summary>
		/// Uses a buffer of 10000 characters. When the native call returns 0 the builder stays
		/// empty, so the method returns an empty string.
		/// </summary>
		public static string GetFinalPathNameByHandle(IntPtr hFile, int iError, int flags = 0)
		{
			System.Text.StringBuilder filePath = new System.Text.StringBuilder(10000);
			const int bufsz = 10000;

			if (NativeMethods.GetFinalPathNameByHandleW(hFile, filePath, bufsz, flags) == 0)
			{
				iError = Marshal.GetLastWin32Error();
			}
			string str = filePath.ToString();
			return str;
		}
    }
}
