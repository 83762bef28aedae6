/*
 * Builds and maintains the current EventUploaderContext from configuration read out of encrypted
 * files under the data folder supplied by ProxyToQb. It fills in company-file metadata obtained
 * from native FeaturesBridge.DLL calls and from the proxy. Initialize has to run first:
 * RefreshCFMetaData, CleanCFMetaData and LoadEventMap act only when
 * EventUploaderContext.CurrentContext is non-null, and LoadEventMap attaches the decoded event map
 * and initializes the context again. WrapperToQBLogger adapts the uploader's ILogger interface to
 * TraceMessage.
 */
using System;
using System.IO;
using CLSCLientLibrary.Crypto;
using System.Runtime.InteropServices;
using System.Text;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader.Helper
{
    public static class QBEventUploaderContext
    {
        private const int maxQBVersionBufferSize = 512;
        private static readonly string pathToEventUploaderConfigFile = @"Components\messages\TrackingUploaderConfig.xml";
        private static readonly string pathToEventUploaderDecodeMapFile = @"Components\ti\EncryptedDecodeMap.xml";
        private static readonly string pathToMessagesFolder = @"components\messages\";
        private const string pathToCLSLibraryConfigFile = @"Components\messages\CLSLibraryConfig.xml";
        /// <summary>
        /// Used only for license lookups; GetDataFolder creates its own ProxyToQb on each call.
        /// </summary>
        static ProxyToQb proxyToQb = new ProxyToQb();

        /// <summary>
        /// Hands back a pointer to a native ANSI string that has to be released with DeleteString;
        /// GetCompanyFileGUID does both.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetCompanyGuid")]
        public static extern void GetCompanyGuid(ref IntPtr companyGuid);

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DeleteString")]
        public static extern bool DeleteString(IntPtr ptrString);

        /// <summary>
        /// The parameterless private GetQBVersionInfo below shares this name and calls it with a
        /// 512-character StringBuilder, passing that builder's capacity as bufferSize.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetQBVersionInfo")]
        public static extern void GetQBVersionInfo(StringBuilder qbVersion, int bufferSize);
        public static void Initialize()
        {
            TraceMessage.Info("Initialize() of Event Tracking uploader context starts...");
            try
            {
                EventUploaderContext context = new EventUploaderContext(new WrapperToQBLogger());
                // The config file is decrypted before parsing; any failure in reading, decrypting
                // or parsing jumps to the catch below, so the context's Initialize call is
                // skipped.
                IUploaderConfig uploaderConfig = UploaderConfig.FromXML(LoadEventUploaderConfigFile());

                var folderForPersistence = Path.Combine(GetDataFolder(), pathToMessagesFolder);
                // The metadata provider starts with only the company GUID; the other three values
                // are empty strings.
                ICFMetadataProvider cfMetadataProvider = GetMetaDataProvider();
                context.WithUploaderConfig(uploaderConfig)
                        .WithFolderForPersistence(folderForPersistence)
                        .WithCFMetadataProvider(cfMetadataProvider)
                        .Initialize();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error during initializing Tracking event uploader context;" + ex.ToString());
            }
            finally
            {
                TraceMessage.Info("Initialize() of Event Tracking uploader context ends.");
            }
        }

        public static void RefreshCFMetaData()
        {
            if (EventUploaderContext.CurrentContext != null)
            {
                EventUploaderContext.CurrentContext.SetCompanyFileGUID(GetCompanyFileGUID());
                // The version is refreshed here, but CleanCFMetaData leaves it in place and clears
                // only the GUID and license number.
                EventUploaderContext.CurrentContext.SetQBVersion(GetQBVersionInfo());
                EventUploaderContext.CurrentContext.SetUserLicenseNumber(GetUserLicenseNumber());
            }
        }

        public static void CleanCFMetaData()
        {
            if (EventUploaderContext.CurrentContext != null)
            {
                EventUploaderContext.CurrentContext.SetCompanyFileGUID(null);
                EventUploaderContext.CurrentContext.SetUserLicenseNumber(null);
            }
        }

        public static void LoadEventMap()
        {
            try
            {
                EventMap eventMap = EventMap.FromXML(LoadEventUploaderDecodeMapFile());
                if (EventUploaderContext.CurrentContext != null)
                { 
                    // With no current context the decoded map is dropped without a trace. Errors
                    // anywhere here are only traced, so callers cannot tell whether the map
                    // loaded.
                    EventUploaderContext.CurrentContext.WithEventMap(eventMap).Initialize();
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error during load event map;" + e.ToString());
            }
            return;
        }
        
        public static string CLSLibraryConfigFilePath
        {
            get
            {
                // Recomputed on every access, so each read goes back to a ProxyToQb for the data
                // folder.
                return Path.Combine(GetDataFolder(), pathToCLSLibraryConfigFile);
            }
        }
        private static ICFMetadataProvider GetMetaDataProvider()
        {
            return new CFMetadataProvider(GetCompanyFileGUID(), "", "", "");
        }
        private static string LoadEventUploaderConfigFile()
        {
            string filePath = string.Empty;
            string folder = GetDataFolder();

            // If the data folder is empty the path stays empty and File.ReadAllBytes throws;
            // Initialize or LoadEventMap then catches and traces the error.
            if (!string.IsNullOrEmpty(folder))
            {
                filePath = Path.Combine(folder, pathToEventUploaderConfigFile);
            }
            return GetDataFromFile(filePath);
        }



        private static string LoadEventUploaderDecodeMapFile()
        {
            string filePath = string.Empty;
            string folder = GetDataFolder();

            if (!string.IsNullOrEmpty(folder))
            {
                filePath = Path.Combine(folder, pathToEventUploaderDecodeMapFile);
            }
            return GetDataFromFile(filePath);
        }

        /// <summary>
        /// Exceptions from reading or decrypting are not caught here and surface to the caller; the
        /// decrypted bytes are read as UTF-8 text.
        /// </summary>
        private static string GetDataFromFile(string filePath)
        {
            var decodedString = string.Empty;
            byte[] encodedBytes = File.ReadAllBytes(filePath);
            byte[] decodedBytes = new CryptUtil().DecryptData(encodedBytes);
            decodedString = System.Text.Encoding.UTF8.GetString(decodedBytes);
            return decodedString;
        }

        private static string GetDataFolder()
        {
            string dataFolder = string.Empty;

            ProxyToQb proxy = new ProxyToQb();
            if (proxy != null)
            {
                dataFolder = proxy.GetDataFolder();
            }
            return dataFolder;
        }

        private static string GetCompanyFileGUID()
        {
            string companyFileGUID = string.Empty;
            try
            {
                IntPtr companyFileGUIDPtr = IntPtr.Zero;
                GetCompanyGuid(ref companyFileGUIDPtr);
                // A zero pointer means no GUID and leaves the empty string. Otherwise the text is
                // copied into a managed string before the native buffer is freed, so these two
                // calls must stay in this order.
                if (companyFileGUIDPtr != IntPtr.Zero)
                {
                    companyFileGUID = Marshal.PtrToStringAnsi(companyFileGUIDPtr);
                    DeleteString(companyFileGUIDPtr);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Get Company GUID failed. Error:" + ex.ToString());
            }
            return companyFileGUID;
        }

        private static string GetUserLicenseNumber()
        {
            string userLicenseNumber = string.Empty;
            try
            {
                userLicenseNumber = proxyToQb.GetLicenseNumber();
                // A null or empty license number is traced as an error but still returned, so
                // callers may receive null.
                if (userLicenseNumber == null || userLicenseNumber == "")
                {
                    TraceMessage.Error("QBEventUploaderContext : getting empty license number");
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("QBEventUploaderContext : Get License Number failed. Error:" + ex.ToString());
            }
            return userLicenseNumber;
        }

        private static string GetQBVersionInfo()
        {
            StringBuilder qbVersion = new StringBuilder(maxQBVersionBufferSize);

            try
            {
                // If the native call throws, the builder is returned as it stands, which is
                // normally an empty string.
                GetQBVersionInfo(qbVersion, qbVersion.Capacity);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error initailizing QB Version: Error:" + ex.ToString());
            }
            return qbVersion.ToString();
        }
    }

    /// <summary>
    /// Maps each ILogger level onto the matching TraceMessage call.
    /// </summary>
    public class WrapperToQBLogger : ILogger
    {
        public void LogDebug(string source, string message, params object[] args)
        {
            TraceMessage.Debug(GetLogMessage(source, message, args));
        }
        public void LogInfo(string source, string message, params object[] args)
        {
            TraceMessage.Info(GetLogMessage(source, message, args));
        }

        public void LogWarning(string source, string message, params object[] args)
        {
            TraceMessage.Warning(GetLogMessage(source, message, args));
        }

        public void LogError(string source, string message, params object[] args)
        {
            TraceMessage.Error(GetLogMessage(source, message, args));

        }
        /// <summary>
        /// Applies string.Format only when args are given, so a message containing braces but no
        /// args passes through unchanged; the source is then prefixed. For example, source Uploader
        /// with "Error while dumping diagnostics:{0}" and one exception gives "Uploader : Error
        /// while dumping diagnostics:" followed by the exception text.
        /// </summary>
        private string GetLogMessage(string source, string message, params object[] args)
        {
            var logMessage = message;
            if (args != null && args.Length > 0)
            {
                logMessage = string.Format(message, args);
            }
            logMessage = string.Format("{0} : {1}", source, logMessage);
            return logMessage;
        }
    }
}
