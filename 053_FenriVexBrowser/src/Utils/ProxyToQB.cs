/*
 * Gives the browser host values owned by the desktop product: config-engine and qbw.ini entries, a
 * version and SKU string, a user-agent string, realm membership, command launch and tracking. Most
 * of these go through the native imports in FEATURESBRIDGE. Several methods catch exceptions and
 * return false or an empty string instead of throwing. GetUserAgentStringRuntime appends
 * GetProductVersion to parts of the system user agent, and GetIncognitoAndCacheMode reads two
 * QBBrowserPlatform keys through ReadCofigAndCheckKeyEnabled and GetValueFromDCE.
 */
using ManagedConfigEngine;
using ManagedCommon.Utils.Tracing;
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Windows.Interop;

namespace FenriVex.Browser.Utils
{
    public class ProxyToQB : IProxyToQB
    {
        [DllImport("FeaturesBridge.DLL")]
        public static extern IntPtr GetQBMainWindow();

        public bool CheckIfCEFIsEnabeldForQBDtLogin()
        {
            bool IsECFEnabled = false;
            try
            {
                IsECFEnabled = NativeFunction.CheckIfCEFEnabled();
            }
            catch (Exception e)
            {
                // If the import fails, for instance because the DLL cannot be loaded, the error is
                // traced and false is returned.
                TraceMessage.Info("AppShell - Error in CheckIfCEFIsEnabeldForQBDtLogin " + e.ToString());
            }

            return IsECFEnabled;
        }

        public string GetValueFromDCE(string sectionKey, string paramKey)
        {
            string returnValue = "";
            try
            {
                // Exceptions from the config engine become an empty string, so callers cannot tell
                // a missing key from a failed read.
                returnValue = ConfigEngine.Instance.GetValue(sectionKey, paramKey);
            }
            catch (Exception e)
            {
                returnValue = "";
            }
            return returnValue;
        }

        public int GetValueFromINI(string sectionKey, string paramKey, out string resultValue)
        {
            int bytesRead = 0;
            resultValue = "";
            // The same 16000-character size is passed to the native call, which truncates longer
            // values to fit.
            StringBuilder temp = new StringBuilder(16000);
            // The folder string is used as is, so it must end with a path separator for qbw.ini to
            // land inside it; this call is outside the try, so its failures reach the caller.
            String filePath = FEATURESBRIDGE.GetQBDataFolder();
            filePath += "qbw.ini";
            try
            {
                bytesRead = FEATURESBRIDGE.GetPrivateProfileString(sectionKey, paramKey, "", temp, 16000, filePath);
                if (bytesRead > 0)
                {
                    resultValue = temp.ToString();
                }
            }
            catch (Exception e)
            {
                resultValue = "";
            }
            // Returns the character count; zero means the key was absent or empty, and resultValue
            // is then left empty.
            return bytesRead;

        }

        public string GetProductVersion()
        {
            // For example, a major version of 33, release "R5" and SKU "pro" give "33.0/R5/PRO";
            // no exception is caught here.
            return FEATURESBRIDGE.GetQBMajorVersion() + ".0/"
                + FEATURESBRIDGE.GetReleaseString()
                + "/" + FEATURESBRIDGE.GetActiveSku().ToUpper();
        }

        public string GetUserAgentStringRuntime()
        {
            // A 255-byte unmanaged buffer receives the agent string, which is copied as ANSI and
            // freed before any parsing.
            var pcszUAOut = Marshal.AllocHGlobal(255);
            uint cbSize = 255;
            FEATURESBRIDGE.ObtainUserAgentString(0x0b, pcszUAOut, ref cbSize);
            string userAgent = Marshal.PtrToStringAnsi(pcszUAOut);
            Marshal.FreeHGlobal(pcszUAOut);
            // Keeps only the semicolon-separated pieces containing both "windows" and "mozilla",
            // or "wow", each followed by a semicolon: "Mozilla/5.0 (Windows NT 10.0; WOW64;
            // Trident/7.0)" becomes "Mozilla/5.0 (Windows NT 10.0; WOW64;", and the ")" appended
            // below closes the parenthesis.
            var userAgentArray = userAgent.Split(';');
            var ua = new StringBuilder("", 256);
            foreach (var agent in userAgentArray)
            {
                if (
                    (agent.ToLower().Contains("windows") && agent.ToLower().Contains("mozilla")) ||
                    (agent.ToLower().Contains("wow"))
                    )
                {
                    ua.Append(agent);
                    ua.Append(";");
                }
            }
            ua.Append(" FenriVex/");
            ua.Append(GetProductVersion());
            ua.Append(") AppleWebKit/").Append("537.36").Append(" (KHTML, like Gecko) Chrome/");
            // The ###CEFVERSION### tokens are left as literal text; this method does not replace
            // them.
            ua.Append("###CEFVERSION###");
            ua.Append(" Safari/").Append("537.36");
            ua.Append(" Chromium/").Append("###CEFVERSION###");
            return ua.ToString();
        }
        public bool LaunchNoRealmAccessWindow(string qbCommand)
        {
            bool bRet = false;
            try
            {
                // Only a native return of exactly 1 counts as success; any exception is swallowed
                // and gives false.
                bRet = (1 == FEATURESBRIDGE.StartWorksExecuteQBCommand(qbCommand));
            }
            catch (Exception e)
            { }
            return bRet;
        }

        public bool IsUserPartOfRealm()
        {
            int realmStatus = 0;
            // The status written through the reference is discarded, and exceptions from the
            // native call are not caught.
            return FEATURESBRIDGE.IsUserPartOfRealm(ref realmStatus);
        }

        public string GetIncognitoAndCacheMode(out string clearCacheOnClose)
        {
            string isIncognitoModeValue = "";
            try
            {
                // Both values arrive as raw config text; an empty or missing entry becomes
                // "false", while any other text, such as "1", passes through unchanged.
                clearCacheOnClose = ReadCofigAndCheckKeyEnabled(
                    "QBBrowserPlatform", "isClearCacheOnClose");

                isIncognitoModeValue = ReadCofigAndCheckKeyEnabled(
                    "QBBrowserPlatform", "isIncognitoMode");

                if (string.IsNullOrEmpty(clearCacheOnClose))
                {
                    clearCacheOnClose = "false";
                }

                if (string.IsNullOrEmpty(isIncognitoModeValue))
                {
                    isIncognitoModeValue = "false";
                }
            }
            catch (Exception e)
            {
                clearCacheOnClose = "false";
                isIncognitoModeValue = "false";
            }
            return isIncognitoModeValue;
        }

        private string ReadCofigAndCheckKeyEnabled(string section, string key)
        {
            string returnValue = "";
            try
            {
                returnValue = GetValueFromDCE(section, key);
            }
            catch (Exception e)
            {
                TraceMessage.Info("AppShell - ReadCofigAndCheckKeyEnabled - Failed to read config " + e.ToString());
                returnValue = "";
            }

            return returnValue;
        }

        public void SendAppShellTrackMessage(string message)
        {
            try
            {
                // A null or empty message is dropped without a native call, and native failures
                // are traced instead of thrown.
                if (!string.IsNullOrEmpty(message))
                {
                    FEATURESBRIDGE.TrackAppShellV2Browser(message);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Info("AppShell - Error in tracking " + e.ToString());
            }
        }
    }
}
