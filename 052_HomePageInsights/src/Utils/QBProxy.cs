/*
 * Wraps the native company-file layer behind static and instance methods that the Insights home
 * page calls to read and write preferences, query company details, post logs, convert XPS to PDF
 * and drive report widgets. Most calls go straight to a P/Invoke export inside a try/catch that
 * logs to TraceMessage and returns a neutral value such as null, an empty string, false or 0
 * instead of throwing. QBDataFolder, PostInsightsLogsToIPD and GetACEValue share one process-wide
 * mutex. Report launches load HPD.dll on first use, keep its handle in a static field, and resolve
 * its exports by name; ReleaseHPD unloads it and clears the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.ExceptionServices;
using ManagedCommon.Utils.Tracing;
using HomePageInsights.Model;
using System.Threading;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Linq;

namespace HomePageInsights.Utils
{
    public partial class QBProxy
    {
        /// <summary>
        /// Default StringBuilder capacity for the preference reads when the caller passes len 0:
        /// 1024 * 1024 + 10 = 1,048,586 characters.
        /// </summary>
        private static readonly Int32 DBPREFMAXLEN = ((1024 * 1024) + 10);
        /// <summary>
        /// A zero value means HPD.dll is not loaded. Both LaunchCustomizedReport overloads load it
        /// when the value is zero, and ReleaseHPD frees it and sets it back to zero so the next
        /// launch loads it again.
        /// </summary>
        private static IntPtr mPHpdDll = new IntPtr(0);//To store the HPD.DLL pointer globally.

        /// <summary>
        /// Serializes calls into the native layer for the three methods that take it. A Mutex is
        /// owned by the thread that acquired it, so each WaitOne is paired with a ReleaseMutex on
        /// the same thread in a finally block, which releases it even when the native call throws.
        /// </summary>
        private static Mutex NativeLayerLock = new Mutex();

        public QBProxy()
        {
        }

        /// <summary>
        /// The buffer is marshaled as an ANSI string that the native side fills. Its capacity comes
        /// from the StringBuilder the caller creates, so the reading wrappers size it before the
        /// call.
        /// </summary>
        [DllImport("QBONLI32.DLL")]
        private static extern void ReadPreferencesFromDB([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder prefValue, Boolean bEncrypt);

        [DllImport("QBONLI32.DLL")]
        private static extern void WritePreferencesToDB([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] string prefValue, Boolean bEncrypt);

        [DllImport("QBONLI32.DLL")]
        private static extern void GetUserDBPreferences([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder prefValue);

        [DllImport("QBONLI32.DLL")]
        private static extern void SetUserDBPreferences([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] string prefValue);

        [DllImport("QBONLI32.DLL")]
        private static extern int PostBankFeedsLogsToCloud([MarshalAs(UnmanagedType.LPStr)] string url, [MarshalAs(UnmanagedType.LPStr)] string payload);

        [DllImport("QBONLI32.DLL")]
        private static extern void InsightsLogsToIPD([MarshalAs(UnmanagedType.LPStr)] string payload);


        /// <summary>
        /// The GUID comes back through a BSTR passed by reference, so the managed string is
        /// replaced by whatever the native side writes.
        /// </summary>
        [DllImport("QBONLI32.DLL")]
        public static extern void GetCompanyFileGuid([MarshalAs(UnmanagedType.BStr)] ref string prefName);

        /// <summary>
        /// The native side fills config up to bufSize characters and returns an int code, which the
        /// instance wrapper further down passes back to its caller.
        /// </summary>
        [DllImport("QBONLI32.DLL")]
        public static extern int GetPapyrusConfigForBankFeeds([MarshalAs(UnmanagedType.LPStr)] StringBuilder config, uint bufSize);



        [DllImport("FeaturesBridge.DLL")]
        public static extern string GetCompanyNameForEmail();

        [DllImport("FeaturesBridge.DLL")]
        public static extern bool GetAccNumInAccNamePref();

        [DllImport("FeaturesBridge.DLL")]
        public static extern bool IsSampleCoFile();

        [DllImport("FeaturesBridge.DLL")]
        public static extern string GetSampleFileDateDay();

        [DllImport("FeaturesBridge.DLL")]
        public static extern string GetSampleFileDateMonth();

        [DllImport("FeaturesBridge.DLL")]
        public static extern string GetSampleFileDateYear();

        [DllImport("QBDomain.DLL")]
        public static extern void EnableInsightsTab();

        /// <summary>
        /// Used only for HPD.dll: LoadLibrary gives the module handle, GetProcAddress resolves each
        /// export by name, and FreeLibrary unloads it in ReleaseHPD.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        internal static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Signatures for the HPD.dll exports, all cdecl. A pointer from GetProcAddress is turned
        /// into one of these through Marshal.GetDelegateForFunctionPointer before it is called.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SetPreferences(int nWidgetId, string strPrefs, bool needsDataRefresh);

        /// <summary>
        /// Strings are marshaled as Unicode here. The caller passes a one-element array, and the
        /// native side puts the widget's data in slot 0.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate int GetData(int nWidgetId, [Out] string[] strData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int ExecuteCommand(int widgetId, int linkId, string strCmd);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate int CleanupWidget(int nWidgetId);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ReleaseController();

        [DllImport("FeaturesBridge.DLL")]
        public static extern bool IsAdminUser();

        [DllImport("FeaturesBridge.DLL")]
        public static extern int GetLocale();

        [DllImport("QBDomain.DLL")]
        public static extern bool SaveXPSAsPDF(string xpsFileName, string pdfFileName);

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern string GetACEVariableValue(string aceVariable);

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern string GetQBDataFolder();

        [DllImport("FeaturesBridge.DLL")]
        public static extern Int32 GetQBDataPrivateProfileInt(String keySection, String keyName);

        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the permission stack walk on each call into
        /// urlmon.dll.
        /// </summary>
        [DllImport("urlmon.dll", ExactSpelling = true)]
        [SecurityCritical]
        [SuppressUnmanagedCodeSecurity]
        public static extern int CoInternetSetFeatureEnabled(int featureEntry, int dwFlags, bool fEnable);

        /// <summary>
        /// Returns true only when the INSIGHTS section value is exactly 1. A value of 0, 2 or -1
        /// gives false.
        /// </summary>
        public static bool ReadIniFile(string key)
        {
            Int32 IntFeatureValue = GetQBDataPrivateProfileInt("INSIGHTS", key);
            return (IntFeatureValue == 1) ? true : false;
        }

        /// <summary>
        /// HandleProcessCorruptedStateExceptions lets the catch blocks in these methods receive
        /// faults such as access violations raised inside native code. Without it, .NET Framework
        /// would not pass them to a managed catch block.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static void EnableInsights()
        {
            try
            {
                EnableInsightsTab();
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::EnableInsights - Exception in enabling Insights tab: " + e);
            }

        }

        /// <summary>
        /// Returns the data folder path under NativeLayerLock, or an empty string if the native
        /// call throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static string QBDataFolder()
        {
            String strData = string.Empty;

            try
            {
                NativeLayerLock.WaitOne();
                try
                {
                    // string.Copy gives the caller its own string instance, separate from the one
                    // the marshaler produced from the native return.
                    strData = string.Copy(GetQBDataFolder());
                }
                finally
                {
                    NativeLayerLock.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::GetQBDataFolder - Exception in GetQBDataFolder: " + e);
                strData = string.Empty;
            }

            return strData;
        }

        [HandleProcessCorruptedStateExceptions]
        public static string GetCurrentCompanyName()
        {
            try
            {
                return string.Copy(GetCompanyNameForEmail());
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::GetCurrentCompanyName - Exception in GetCurrentCompanyName: " + e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns today's date, except for a sample company file, where the native layer provides
        /// day, month and year as numeric strings. There is no try block, so a failure in
        /// Convert.ToInt16 or in the DateTime constructor reaches the caller.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static string GetCurrentDate()
        {
            DateTime dateTime;

            dateTime = DateTime.Now;

            if (IsSampleCoFile())
            {
                int int16YearValue = Convert.ToInt16(GetSampleFileDateYear());
                int int16MonthValue = Convert.ToInt16(GetSampleFileDateMonth());
                int int16DayValue = Convert.ToInt16(GetSampleFileDateDay());

                // If any of the three parts is zero, all three are replaced by the StaticConstants
                // sample defaults, so a date is never built from a mix of stored and default
                // parts.
                if (int16YearValue == 0 || int16MonthValue == 0 || int16DayValue == 0)
                {
                    int16YearValue = StaticConstants.DefaultSampleFileYear;
                    int16MonthValue = StaticConstants.DefaultSampleFileMonth;
                    int16DayValue = StaticConstants.DefaultSampleFileDay;
                }

                dateTime = new DateTime(int16YearValue, int16MonthValue, int16DayValue);
            }

            // In a .NET custom format "-" is a literal, while "/" would be replaced by the current
            // culture's date separator. Formatting with dashes and then replacing them gives
            // slashes under every culture: four-digit year, then two-digit month and day.
            return dateTime.ToString("yyyy-MM-dd").Replace("-", "/");
        }

        /// <summary>
        /// Returns false only when the native write throws. Otherwise it returns true, because the
        /// native function gives no result.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static bool WritePreferencesToQB(string prefName, string prefValue, bool bEncrypt)
        {
            bool bRetValue = true;
            try
            {
                WritePreferencesToDB(prefName, prefValue, false);
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::WritePreferencesToQB - Exception in WritePreferenceToQB: " + e);
                bRetValue = false;
            }

            return bRetValue;
        }

        /// <summary>
        /// A len of 0, the default, means DBPREFMAXLEN. Returns the value the native side wrote
        /// into the buffer, or null if the call threw, so callers can tell a failed read (null)
        /// from an empty preference (an empty string).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static string ReadPreferencesFromQB(string prefName, bool bEncrypt, int len = 0)
        {
            if (len == 0)
                len = DBPREFMAXLEN;

            string QBpref = null;
            StringBuilder sTemp = new StringBuilder(len);
            try
            {
                ReadPreferencesFromDB(prefName, sTemp, false);
                QBpref = string.Copy(sTemp.ToString());
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::ReadPreferencesFromQB - Exception in ReadPreferencesFromQB: " + e);
                QBpref = null;
            }

            return QBpref;
        }

        [HandleProcessCorruptedStateExceptions]
        public static bool WriteUserDBPreferences(string prefName, string prefValue)
        {
            bool bRetValue = true;

            try
            {
                SetUserDBPreferences(prefName, prefValue);
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::WriteUserDBPreferences - Exception in WriteUserDBPreferences: " + e);
                bRetValue = false;
            }

            return bRetValue;
        }

        /// <summary>
        /// Same buffer sizing and null-on-failure rule as ReadPreferencesFromQB, but it reads from
        /// the user preference store.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static string ReadUserDBPreferences(string prefName, int len = 0)
        {
            string QBPref = null;

            if (len == 0)
                len = DBPREFMAXLEN;

            StringBuilder sTemp = new StringBuilder(len);
            try
            {
                GetUserDBPreferences(prefName, sTemp);
                QBPref = string.Copy(sTemp.ToString());
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::ReadUserDBPreferences - Exception in ReadUserDBPreferences: " + e);
                QBPref = null;
            }

            return QBPref;
        }

        /// <summary>
        /// Drives one HPD.dll widget in a fixed order: set a date filter, fetch data, run the
        /// command, then clean up. Each export is looked up by name and skipped if it is missing.
        /// An empty data result returns before ExecuteCommand and CleanupWidget are called.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static void LaunchCustomizedReport(int widgetId, int commandId, int dateFilter, string strArgs)
        {
            try
            {
                //Check and load the required library
                if (mPHpdDll == new IntPtr(0))
                    mPHpdDll = LoadLibrary("HPD.dll");

                IntPtr pCall = GetProcAddress(mPHpdDll, "SetPreferences");
                if (pCall != IntPtr.Zero)
                {
                    SetPreferences pSetPreferences = (SetPreferences)Marshal.GetDelegateForFunctionPointer(pCall, typeof(SetPreferences));
                    StringBuilder strPrefBuilder = new StringBuilder();

                    // With dateFilter 3 the payload is
                    // "<Preferences><FilterApplied><Filter><Id>0</Id><Value>3</Value></Filter></FilterApplied></Preferences>".
                    // Filter Id 0 carries the date filter, and the false argument tells
                    // SetPreferences that no data refresh is needed.
                    strPrefBuilder.Append("<Preferences>");
                    strPrefBuilder.Append("<FilterApplied>");

                    strPrefBuilder.Append("<Filter>");
                    strPrefBuilder.Append("<Id>");
                    strPrefBuilder.Append(0);
                    strPrefBuilder.Append("</Id>");
                    strPrefBuilder.Append("<Value>");
                    strPrefBuilder.Append(dateFilter);
                    strPrefBuilder.Append("</Value>");
                    strPrefBuilder.Append("</Filter>");

                    strPrefBuilder.Append("</FilterApplied>");
                    strPrefBuilder.Append("</Preferences>");

                    pSetPreferences(widgetId, strPrefBuilder.ToString(), false);
                }
                // The Insights_UserAccess user preference is set to "1" before GetData and set
                // back to "0" after ExecuteCommand.
                WriteUserDBPreferences("Insights_UserAccess", "1");

                pCall = GetProcAddress(mPHpdDll, "GetData");
                if (pCall != IntPtr.Zero)
                {
                    GetData pGetData = (GetData)Marshal.GetDelegateForFunctionPointer(pCall, typeof(GetData));
                    string[] strData = new string[1];
                    pGetData(widgetId, strData);

                    // An empty string in slot 0 means the widget has nothing to show, so the
                    // report is not launched. Either way the array is cleared once it has been
                    // checked.
                    if (strData[0] == string.Empty)
                    {
                        strData[0] = null;
                        strData = null;
                        return;
                    }

                    strData[0] = null;
                    strData = null;
                }

                // Runs commandId with strArgs on the widget that SetPreferences and GetData just
                // prepared.
                pCall = GetProcAddress(mPHpdDll, "ExecuteCommand");
                if (pCall != IntPtr.Zero)
                {
                    ExecuteCommand pExecuteCommand = (ExecuteCommand)Marshal.GetDelegateForFunctionPointer(pCall, typeof(ExecuteCommand));
                    pExecuteCommand(widgetId, commandId, strArgs);
                }
                WriteUserDBPreferences("Insights_UserAccess", "0");

                // Lets HPD.dll release the widget's state after the command. The library itself
                // stays loaded until ReleaseHPD.
                pCall = GetProcAddress(mPHpdDll, "CleanupWidget");
                if (pCall != IntPtr.Zero)
                {
                    CleanupWidget pCleanUP = (CleanupWidget)Marshal.GetDelegateForFunctionPointer(pCall, typeof(CleanupWidget));
                    pCleanUP(widgetId);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::LaunchCustomizedReport - Exception in LaunchCustomizedReport: " + e);
            }
        }

        /// <summary>
        /// Same sequence as the other overload, with one more filter for the category account. The
        /// Insights_UserAccess flag surrounds only GetData. After cleanup, a graph-bar click is
        /// recorded for tracking.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static void LaunchCustomizedReport(int widgetId, int commandId, int dateFilter, int categoryAcountID, string strArgs)
        {
            try
            {
                //Check and load the required library
                if (mPHpdDll == new IntPtr(0))
                    mPHpdDll = LoadLibrary("HPD.dll");

                IntPtr pCall = GetProcAddress(mPHpdDll, "SetPreferences");
                if (pCall != IntPtr.Zero)
                {
                    SetPreferences pSetPreferences = (SetPreferences)Marshal.GetDelegateForFunctionPointer(pCall, typeof(SetPreferences));
                    StringBuilder strPrefBuilder = new StringBuilder();

                    strPrefBuilder.Append("<Preferences>");
                    strPrefBuilder.Append("<FilterApplied>");

                    strPrefBuilder.Append("<Filter>");
                    strPrefBuilder.Append("<Id>");
                    strPrefBuilder.Append(0);
                    strPrefBuilder.Append("</Id>");
                    strPrefBuilder.Append("<Value>");
                    strPrefBuilder.Append(dateFilter);
                    strPrefBuilder.Append("</Value>");
                    strPrefBuilder.Append("</Filter>");

                    // Filter Id 1 carries categoryAcountID. With dateFilter 3 and account 42, the
                    // FilterApplied element holds two Filter elements: Id 0 with Value 3, then Id
                    // 1 with Value 42.
                    strPrefBuilder.Append("<Filter>");
                    strPrefBuilder.Append("<Id>");
                    strPrefBuilder.Append(1);
                    strPrefBuilder.Append("</Id>");
                    strPrefBuilder.Append("<Value>");
                    strPrefBuilder.Append(categoryAcountID);
                    strPrefBuilder.Append("</Value>");
                    strPrefBuilder.Append("</Filter>");

                    strPrefBuilder.Append("</FilterApplied>");
                    strPrefBuilder.Append("</Preferences>");

                    pSetPreferences(widgetId, strPrefBuilder.ToString(), false);
                }

                pCall = GetProcAddress(mPHpdDll, "GetData");
                if (pCall != IntPtr.Zero)
                {
                    // The flag is set to "1" only for the GetData call and is reset right after
                    // it, before the empty check, so both paths leave it at "0".
                    WriteUserDBPreferences("Insights_UserAccess", "1");

                    GetData pGetData = (GetData)Marshal.GetDelegateForFunctionPointer(pCall, typeof(GetData));
                    string[] strData = new string[1];
                    pGetData(widgetId, strData);

                    WriteUserDBPreferences("Insights_UserAccess", "0");

                    if (strData[0] == string.Empty)
                    {
                        strData[0] = null;
                        strData = null;
                        return;
                    }

                    strData[0] = null;
                    strData = null;
                }

                pCall = GetProcAddress(mPHpdDll, "ExecuteCommand");
                if (pCall != IntPtr.Zero)
                {
                    ExecuteCommand pExecuteCommand = (ExecuteCommand)Marshal.GetDelegateForFunctionPointer(pCall, typeof(ExecuteCommand));
                    pExecuteCommand(widgetId, commandId, strArgs);
                }

                pCall = GetProcAddress(mPHpdDll, "CleanupWidget");
                if (pCall != IntPtr.Zero)
                {
                    CleanupWidget pCleanUP = (CleanupWidget)Marshal.GetDelegateForFunctionPointer(pCall, typeof(CleanupWidget));
                    pCleanUP(widgetId);
                }

                //to track graph bar click for Tracking panel insights
                try
                {
                    // The tracking has its own try, so a failure while recording the click is
                    // logged separately and does not count as a failed launch. An early return on
                    // empty data skips this step.
                    TrackingInfo trackingInfo = new TrackingInfo();
                    trackingInfo.TrackingEvent = EventType.GraphBarClicked;
                    trackingInfo.GraphCarouselIndex = InsightsRepository.Instance.CarouselControlIndex;
                    SolreTecLogger.TrackInsightsUsingIpd(trackingInfo);
                }
                catch(Exception ex)
                {
                    TraceMessage.Error("QBProxy::LaunchCustomizedReport Tracking Exception: " + ex);
                }

            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::LaunchCustomizedReport - Exception in LaunchCustomizedReport: " + e);
            }
        }

        /// <summary>
        /// Does nothing if HPD.dll was never loaded. Otherwise it calls ReleaseController when the
        /// export exists, then unloads the library.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static void ReleaseHPD()
        {
            if (mPHpdDll == new IntPtr(0))
                return;

            IntPtr pCall = GetProcAddress(mPHpdDll, "ReleaseController");
            if (pCall != IntPtr.Zero)
            {
                ReleaseController pRelease = (ReleaseController)Marshal.GetDelegateForFunctionPointer(pCall, typeof(ReleaseController));
                pRelease();
            }

            FreeLibrary(mPHpdDll);
            // Clearing the handle is what makes the next LaunchCustomizedReport call LoadLibrary
            // again instead of using a handle to an unloaded module.
            mPHpdDll = new IntPtr(0);
        }

        /// <summary>
        /// Sends the payload through the native layer under NativeLayerLock. Any exception is
        /// logged and not rethrown.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool PostInsightsLogsToIPD(string payload)  // From Papyrus to IPD
        {
            try
            {
                NativeLayerLock.WaitOne(); // Lock native layer
                try
                {
                    InsightsLogsToIPD(payload);
                }
                finally
                {
                    NativeLayerLock.ReleaseMutex(); // Unlock native layer
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::PostInsightsLogsToIPD - Exception in LaunchCustomizedReport: " + e);
            }

            return true; // nothing to handle return val void
        }


        /// <summary>
        /// Returns true only when the native post returns exactly 1. Any other code, or an
        /// exception, gives false.
        /// </summary>
        public bool PostInsightsLogsToCloud(string url, string Payload) // From Papyrus to cloud
        {
            bool isSuccess = false;
            try
            {
                if (PostBankFeedsLogsToCloud(url, Payload) == 1)
                {
                    isSuccess = true;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::PostInsightsLogsToCloud - Exception in LaunchCustomizedReport: " + e);
            }

            return isSuccess;
        }

        /// <summary>
        /// Passes the caller's buffer to the native export, with buffSize cast to uint. The caller
        /// should pass a non-negative size no larger than stb's capacity. Returns 0 if the call
        /// throws.
        /// </summary>
        public int GetPapyrusConfigForBankFeeds(System.Text.StringBuilder stb, int buffSize)
        {
            int iReturnCode = 0;

            try
            {
                iReturnCode = GetPapyrusConfigForBankFeeds(stb, (uint)buffSize);
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::EnableInsights - Exception in LaunchCustomizedReport: " + e);
            }

            return iReturnCode;
        }

        /// <summary>
        /// Starts from an empty string, so a failed native call returns an empty string rather than
        /// null.
        /// </summary>
        public static string GetCompanyFileGuid()
        {
            String strName = string.Empty;

            try
            {
                GetCompanyFileGuid(ref strName);
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::GetCompanyFileGuid - Exception in LaunchCustomizedReport: " + e);
            }

            return strName;
        }

        public static bool PrintXPSToPDF(String xpsFileFullName, String pdfFileFullName)
        {
            bool bRetValue = true;
            try
            {
                // Returns what SaveXPSAsPDF returns, or false if the call threw.
                bRetValue = SaveXPSAsPDF(xpsFileFullName, pdfFileFullName);
            }
            catch (Exception exception)
            {
                TraceMessage.Error("QBProxy::PrintXPSToPDF - Exception in print PDF: " + exception);
                bRetValue = false;
            }

            return bRetValue;
        }

        /// <summary>
        /// A null or empty name returns an empty string without taking the lock or calling native
        /// code. Otherwise the lookup runs under NativeLayerLock, and the result falls back to an
        /// empty string if the native call throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static string GetACEValue(string ACEName)
        {
            string strACEName = string.Empty;

            if (string.IsNullOrEmpty(ACEName))
            {
                return strACEName;
            }

            try
            {
                NativeLayerLock.WaitOne();
                try
                {
                    strACEName = GetACEVariableValue(ACEName);
                }
                finally
                {
                    NativeLayerLock.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBProxy::GetACEValue - Exception in GetACEValue: " + e);
                strACEName = string.Empty;
            }

            return strACEName;
        }
    }
}
