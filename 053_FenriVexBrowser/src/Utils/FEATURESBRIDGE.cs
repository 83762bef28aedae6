/*
 * Declares the native entry points the browser host calls: an INI reader from kernel32, the
 * user-agent query from urlmon, and FeaturesBridge.DLL exports for product data, realm and admin
 * status, command launch and tracking.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FenriVex.Browser.Utils
{
    class FEATURESBRIDGE
    {
        /// <summary>
        /// Returns the count of characters copied into retVal, which holds at most size characters.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
		public static extern int GetPrivateProfileString
            (string section, string key, string def, StringBuilder retVal, int size, string filePath);

		[DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
		public static extern string GetQBDataFolder();

		[DllImport("FeaturesBridge.DLL")]
		public static extern int GetQBMajorVersion();

		[DllImport("FeaturesBridge.DLL")]
		public static extern string GetReleaseString();

		[DllImport("FeaturesBridge.DLL")]
		public static extern string GetActiveSku();

		/// <summary>
		/// The caller allocates the output buffer and passes its size by reference.
		/// </summary>
		[DllImport("urlmon", CharSet = CharSet.Ansi)]
		public static extern bool ObtainUserAgentString(uint dwOption, IntPtr pcszUAOut, ref uint cbSize);

		[DllImport("FeaturesBridge.DLL")]
		public static extern int StartWorksExecuteQBCommand(string cmd);

		[DllImport("FeaturesBridge.DLL")]
		public static extern bool IsUserPartOfRealm(ref int realmExecStatus);

		[DllImport("FeaturesBridge.DLL")]
		public static extern bool IsAdminUser();

		[DllImport("FeaturesBridge.DLL")]
		public static extern string GetRealmId();

		/// <summary>
		/// The message is marshalled as an ANSI string and called with the Cdecl convention.
		/// </summary>
		[DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
		public static extern void TrackAppShellV2Browser([MarshalAs(UnmanagedType.LPStr)] string strMessage);
	}
}
