using System;
using System.Runtime.InteropServices;
using System.Text;
using ManagedCommon.Utils;

namespace BrareTro
{
    /// <summary>The payments identity's calls into the host: FeaturesBridge.DLL, the preferences kept with the company (QBONLI32.DLL), WinINet and RealmMgmt.DLL.</summary>
    public partial class ProxyToQB
    {
        /// <summary>
        /// A string return makes the marshaller copy the native text and free the native buffer
        /// with CoTaskMemFree. Each export must allocate its result that way.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "GetAuthId")] private static extern string NativeGetAuthId();
        [DllImport(Bridge, EntryPoint = "GetCompanyFileName")] private static extern string NativeGetCompanyFileName();
        [DllImport(Bridge, EntryPoint = "GetCompanyName")] private static extern string NativeGetCompanyName();
        [DllImport(Bridge, EntryPoint = "GetCompanyUID")] private static extern string NativeGetCompanyUID();
        [DllImport(Bridge, EntryPoint = "GetCurrentUserName")] private static extern string NativeGetCurrentUserName();
        [DllImport(Bridge, EntryPoint = "GetIPNEmail")] private static extern string NativeGetIPNEmail();
        [DllImport(Bridge, EntryPoint = "GetIPPEmail")] private static extern string NativeGetIPPEmail();
        [DllImport(Bridge, EntryPoint = "GetCompanyInfo")] private static extern string NativeGetCompanyInfo();
        [DllImport(Bridge, EntryPoint = "GetPSID")] private static extern string NativeGetPSID();
        /// <summary>
        /// A bool here is marshalled as a 4-byte Win32 BOOL in both directions.
        /// </summary>
        [DllImport(Bridge, EntryPoint = "CheckDDEnabled")] private static extern bool NativeCheckDDEnabled(bool anyState);
        [DllImport(Bridge, EntryPoint = "GetACEVariableValue")] private static extern string NativeGetACEValue(string name);
        [DllImport(Bridge, EntryPoint = "IsAdminUser")] private static extern bool NativeIsAdminUser();
        [DllImport(Bridge, EntryPoint = "GetQBMainWindow")] private static extern IntPtr NativeGetQBMainWindow();
        [DllImport(Bridge, EntryPoint = "GetQBDataPrivateProfileInt")] private static extern int NativeGetQBDataPrivateProfileInt(string section, string key);
        [DllImport(Bridge, EntryPoint = "DisplayPaymentsLoginIcon")] private static extern void NativeDisplayPaymentsLoginIcon(int state, string email, bool show);
        [DllImport(Bridge, EntryPoint = "HidePaymentsLoginIcon")] private static extern void NativeHidePaymentsLoginIcon();
        [DllImport(Bridge, EntryPoint = "RefreshPaymentsLoginStatus")] private static extern void NativeRefreshPaymentsLoginStatus(int state, string email);
        [DllImport(Bridge, EntryPoint = "SetServiceSignUpStatus")] private static extern void NativeSetServiceSignUpStatus(string key, string value);
        [DllImport(Bridge, EntryPoint = "SetPaymentsServiceSignupStatus")] private static extern void NativeSetPaymentsServiceSignupStatus(string value);
        [DllImport(Bridge, EntryPoint = "SetPaymentsServiceUserSPAStatus")] private static extern void NativeSetPaymentsServiceUserSPAStatus(string value);
        [DllImport(Bridge, EntryPoint = "RunQBCommand")] private static extern bool NativeRunQBCommand(string command);
        [DllImport(Bridge, EntryPoint = "RunQBCommandDelayed")] private static extern bool NativeRunQBCommandDelayed(string command);
        [DllImport(Bridge, EntryPoint = "TrackPaymentsEvent")] private static extern void NativeTrackPaymentsEvent(string message);
        [DllImport(Bridge, EntryPoint = "TrackOIIRealmMergeEvent")] private static extern void NativeTrackOIIRealmMergeEvent(string message);

        /// <summary>
        /// The native side writes into the StringBuilder's buffer, so its capacity has to be set
        /// before the call. Strings go as ANSI, the DllImport default.
        /// </summary>
        [DllImport("QBONLI32.DLL")] private static extern void GetUserDBPreferences(string prefName, StringBuilder prefValue);
        [DllImport("QBONLI32.DLL")] private static extern void SetUserDBPreferences(string prefName, string prefValue);
        /// <summary>
        /// In this file, the encrypt flag is only ever passed as false.
        /// </summary>
        [DllImport("QBONLI32.DLL")] private static extern void ReadPreferencesFromDB(string prefName, StringBuilder prefValue, bool encrypt);
        [DllImport("QBONLI32.DLL")] private static extern void WritePreferencesToDB(string prefName, string prefValue, bool encrypt);

        /// <summary>
        /// The handle, buffer and length pass through unchecked. The caller owns the buffer for the
        /// duration of the call.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetSetOption")]
        private static extern bool NativeInternetSetOption(IntPtr hInternet, int option, IntPtr buffer, int length);

        [DllImport("RealmMgmt.DLL", EntryPoint = "CheckIfCEFEnabled")]
        private static extern bool NativeCheckIfCEFEnabled();

        /// <summary>Size of the preference buffers (the host's DBPREFMAXLEN).</summary>
        private const int PrefLength = 4096;

        public string GetAuthId() { return NativeGetAuthId(); }
        public string GetCompanyFileName() { return NativeGetCompanyFileName(); }
        public string GetCompanyName() { return NativeGetCompanyName(); }
        public string GetCompanyUID() { return NativeGetCompanyUID(); }
        public string GetCurrentUserName() { return NativeGetCurrentUserName(); }
        public string GetIPNEmail() { return NativeGetIPNEmail(); }
        public string GetIPPEmail() { return NativeGetIPPEmail(); }
        public string GetCompanyEmailID() { return host.GetCompanyEmailID(); }
        public string GetCompanyInfo() { return NativeGetCompanyInfo(); }
        public string GetPSID() { return NativeGetPSID(); }
        public bool CheckDDEnabled(bool anyState) { return NativeCheckDDEnabled(anyState); }
        public string GetACEValue(string name) { return NativeGetACEValue(name); }
        public bool IsAdminUser() { return NativeIsAdminUser(); }
        public bool IsMultiUserMode() { return host.IsMultiUserMode(); }
        public bool IsMASEnable() { return host.ReadConfigFlag("MASEnabled"); }
        public IntPtr GetQBMainWindow() { return NativeGetQBMainWindow(); }
        public int GetQBDataPrivateProfileInt(string section, string key) { return NativeGetQBDataPrivateProfileInt(section, key); }
        /// <summary>
        /// Static, because it needs nothing from the instance.
        /// </summary>
        public static bool CheckIfCefEnabled() { return NativeCheckIfCEFEnabled(); }

        public void DisplayPaymentsLoginIcon(int state, string email, bool show) { NativeDisplayPaymentsLoginIcon(state, email, show); }
        public void HidePaymentsLoginIcon() { NativeHidePaymentsLoginIcon(); }
        public void RefreshPaymentsLoginStatus(int state, string email) { NativeRefreshPaymentsLoginStatus(state, email); }
        public void SetServiceSignUpStatus(string key, string value) { NativeSetServiceSignUpStatus(key, value); }
        public void SetPaymentsServiceSignupStatus(string value) { NativeSetPaymentsServiceSignupStatus(value); }
        public void SetPaymentsServiceUserSPAStatus(string value) { NativeSetPaymentsServiceUserSPAStatus(value); }
        public bool RunQBCommand(string command) { return NativeRunQBCommand(command); }
        public bool RunQBCommandDelayed(string command) { return NativeRunQBCommandDelayed(command); }
        public void TrackPaymentsEvent(string message) { NativeTrackPaymentsEvent(message); }
        public void TrackOIIRealmMergeEvent(string message) { NativeTrackOIIRealmMergeEvent(message); }
        public bool InternetSetOption(IntPtr hInternet, int option, IntPtr buffer, int length) { return NativeInternetSetOption(hInternet, option, buffer, length); }

        /// <summary>A preference of the current user, kept with the company.</summary>
        public string GetUserPreferences_String(string key)
        {
            // Capacity is set to PrefLength, so the native call has room for a value up to that
            // length.
            var value = new StringBuilder(PrefLength);
            GetUserDBPreferences(key, value);
            return value.ToString();
        }

        /// <summary>The user preference as a number; 0 when unset or not a number.</summary>
        public int GetUserPreferences_Integer(string key)
        {
            int value;
            // An unset value ("") or a non-number such as "x" reads as 0. That is why an unset
            // SKIP_COUNT means no skips yet.
            return int.TryParse(GetUserPreferences_String(key), out value) ? value : 0;
        }

        public void SetUserPreferences_String(string key, string value) { SetUserDBPreferences(key, value); }

        /// <summary>
        /// Stored as text and read back through GetUserPreferences_Integer.
        /// </summary>
        public void SetUserPreferences_Integer(string key, int value) { SetUserDBPreferences(key, value.ToString()); }

        /// <summary>A preference of the company, shared by its users.</summary>
        public string GetCompanyPreferences_String(string key)
        {
            var value = new StringBuilder(PrefLength);
            // Same buffer rule as the user preferences, but the value is company-wide and written
            // unencrypted.
            ReadPreferencesFromDB(key, value, false);
            return value.ToString();
        }

        public void SetCompanyPreferences_String(string key, string value) { WritePreferencesToDB(key, value, false); }
    }
}
