using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using CLSCLientLibrary.Crypto;
using EventUploaderContext = Intuit.FenriVex.EventUploader.EventUploaderContext;
using Intuit.FenriVex.FactsEngine.Interfaces;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace Intuit.FenriVex.FactsEngine.Helpers
{
    /// <summary>
    /// Sets the engine up for the open company file: the engine config and the encrypted fact
    /// definitions from the data folder, the company database from the host's connection string,
    /// and company GUID and version through the native bridge; registers the engine parts in
    /// Factory.
    /// </summary>
    public static class QBFactEngineContext
    {
        public const string ConnectionString = "ConnectionString";
        public const string OptInStatus = "OptInStatus";
        public const string CFOpen = "CFOpen";
        public const string MultiUserMode = "MultiUserMode";
        public const string IPDFactsEnabledForMultiUser = "IPDFactsEnabledForMultiUser";

        private const int maxQBVersionBufferSize = 512;
        private const string pathToFactsEngineConfigFile = @"Components\messages\FactsEngineConfig.xml";
        private const string pathToFactDefinitionsFile = @"Components\messages\FactDefinitions.xml";
        private const string pathToCLSLibraryConfigFile = @"Components\messages\CLSLibraryConfig.xml";
        private const string pathToMessagesFolder = @"Components\messages\";

        private static readonly ILogger logger = new QBFactsEngineLogger();

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetCompanyGuid")]
        public static extern void GetCompanyGuid(ref IntPtr companyGuid);

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DeleteString")]
        public static extern bool DeleteString(IntPtr ptrString);

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetQBVersionInfo")]
        public static extern void GetQBVersionInfo(StringBuilder qbVersion, int bufferSize);

        /// <summary>
        /// Registers the engine parts for the company file the status names and returns the engine
        /// config.
        /// </summary>
        public static IEngineConfig Initialize(IDictionary<string, string> qbStatus)
        {
            string dataFolder = new ProxyToQb().GetDataFolder();
            string folderForPersistence = Path.Combine(dataFolder, pathToMessagesFolder);
            string connectionString;
            qbStatus.TryGetValue(ConnectionString, out connectionString);

            Factory.SetCreator<ILogger>(() => logger);
            IEngineConfig engineConfig = EngineConfig.FromXML(GetDataFromFile(Path.Combine(dataFolder, pathToFactsEngineConfigFile)));
            new EngineContext()
                .WithTrackingEnabled(IsSet(qbStatus, OptInStatus))
                .WithFolderForPersistence(folderForPersistence)
                .WithFactSource(SqlFactSource.SourceTypeName, () => new SqlFactSource(connectionString))
                .Initialize();

            IFactDefinitionsProvider factDefinitionsProvider = new FactDefinitionProvider(Path.Combine(dataFolder, pathToFactDefinitionsFile));
            IFactPersistor factPersistor = new FactPersistor();
            IMUSupport muSupport = new MUSupport(connectionString);
            IAnalyticsReporter analyticsReporter = new AnalyticsReporter(Path.Combine(dataFolder, pathToCLSLibraryConfigFile));
            ICFMetadataProvider cfMetadataProvider = new QBCFMetadataProvider(GetCompanyFileGUID(), GetQBVersion());
            Factory.SetCreator(() => engineConfig);
            Factory.SetCreator(() => factDefinitionsProvider);
            Factory.SetCreator(() => factPersistor);
            Factory.SetCreator(() => muSupport);
            Factory.SetCreator(() => analyticsReporter);
            Factory.SetCreator(() => cfMetadataProvider);

            EnsureUploaderContext(folderForPersistence);
            return engineConfig;
        }

        /// <summary>
        /// A new fact store and evaluator for a run; every engine part asks Factory for them and
        /// gets the same ones during the run.
        /// </summary>
        public static void BeginRun()
        {
            IFactStore factStore = new FactStore();
            IFactEvaluator factEvaluator = new FactEvaluator();
            Factory.SetCreator(() => factStore);
            Factory.SetCreator(() => factEvaluator);
        }

        /// <summary>
        /// The host sends each flag as "true" or "false".
        /// </summary>
        public static bool IsSet(IDictionary<string, string> qbStatus, string key)
        {
            string value;
            return qbStatus.TryGetValue(key, out value) && string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The engine's uid (FactsEngineUid) is kept in the event uploader's folder for
        /// persistence; when the event uploader has not set its context up, it is set up here with
        /// the same folder.
        /// </summary>
        private static void EnsureUploaderContext(string folderForPersistence)
        {
            try
            {
                if (EventUploaderContext.CurrentContext.FolderForPersistence != null)
                {
                    return;
                }
            }
            catch (Exception)
            {
                // not initialized yet
            }
            new EventUploaderContext(null).WithFolderForPersistence(folderForPersistence).Initialize();
        }

        private static string GetDataFromFile(string filePath)
        {
            byte[] decodedBytes = new CryptUtil().DecryptData(File.ReadAllBytes(filePath));
            return Encoding.UTF8.GetString(decodedBytes);
        }

        private static string GetCompanyFileGUID()
        {
            string companyFileGUID = string.Empty;
            try
            {
                IntPtr companyFileGUIDPtr = IntPtr.Zero;
                GetCompanyGuid(ref companyFileGUIDPtr);
                if (companyFileGUIDPtr != IntPtr.Zero)
                {
                    companyFileGUID = Marshal.PtrToStringAnsi(companyFileGUIDPtr);
                    DeleteString(companyFileGUIDPtr);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("FactsEngine: Get Company GUID failed. Error:" + ex.ToString());
            }
            return companyFileGUID;
        }

        private static string GetQBVersion()
        {
            StringBuilder qbVersion = new StringBuilder(maxQBVersionBufferSize);
            try
            {
                GetQBVersionInfo(qbVersion, qbVersion.Capacity);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("FactsEngine: Get QB version failed. Error:" + ex.ToString());
            }
            return qbVersion.ToString();
        }

        private class QBCFMetadataProvider : ICFMetadataProvider
        {
            public QBCFMetadataProvider(string companyGUID, string qbVersion)
            {
                CompanyGUID = companyGUID;
                QBVersion = qbVersion;
            }

            public string CompanyGUID { get; private set; }

            public string QBVersion { get; private set; }
        }
    }
}
