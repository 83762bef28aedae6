/*
 * Static service locator for the telemetry library. It maps each interface type to a creator
 * delegate, and keeps a separate case-insensitive map from cloud logging service names to service
 * creators. The static constructor sets the application name to "selrirex" and registers every
 * service through InitFactory. Most services are built at once and shared. Application info,
 * telemetry configuration, storage and the CLS and Trinity cloud loggers are built on first
 * request. Reset rebuilds everything, which drops any creators added later with SetCreator or
 * AddCloudLoggingService.
 */
using CLSCLientLibrary;
using CLSCLientLibrary.Interface;
using FENRIZA.Selrirex.RemoteConfiguration;
using FENRIZA.Selrirex.RemoteConfiguration.Interfaces;
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Configuration.Assemblies;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace FENRIZA.Selrirex.Telemetry
{
    static class Factory
    {
        /// <summary>
        /// Each value is a Func&lt;T&gt; stored as Delegate and keyed by typeof(T). GetInstance
        /// casts it back.
        /// </summary>
        private static Dictionary<Type, Delegate> typeToCreator;
        private static Dictionary<string, Func<ICloudLoggingService>> dispatchServices;

        #region "Init Methods "
        static Factory()
        {
            ApplicationName = "selrirex";
            typeToCreator = new Dictionary<Type, Delegate>();
            // Name lookup ignores case, so "cls" and "CLS" resolve to the same creator.
            dispatchServices = new Dictionary<string, Func<ICloudLoggingService>>(StringComparer.OrdinalIgnoreCase);
            InitFactory();
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a type that was never registered.
        /// A creator that returns null throws the second exception below.
        /// </summary>
        public static T GetInstance<T>()
        {
            var creator = typeToCreator[typeof(T)] as Func<T>;
            if (creator == null)
            {
                throw new Exception(string.Format("Could not get a creator for type:{0}", typeof(T)));
            }

            var instance = creator();
            if (instance == null)
            {
                throw new Exception(string.Format("Could not get an instance for type:{0}", typeof(T)));
            }

            return instance;
        }

        /// <summary>
        /// Replaces any creator already registered for T. A later Reset or InitFactory clears the
        /// replacement.
        /// </summary>
        public static void SetCreator<T>(Func<T> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            typeToCreator[typeof(T)] = creator;
        }

        /// <summary>
        /// To add a cloud logging service, use this signature of AddCloudLoggingService.
        /// Please note that the new cloud logging service gets created during ILoggingService
        /// creation IF the matching DispatchSvc attribute in LscMetrics.xml—appropriately namespaced to a
        /// payload—has that cloud logging service type. Refer TestCloudServiceFactory(test code) for
        /// details.
        /// ADD CLOUD LOGGING SERVICE CLASS IN XML
        /// </summary>
        /// <param name="serviceType">CLOUD LOGGING SERVICE TYPE CLASS NAME in LscMetrics.XML</param>
        /// <returns></returns>
        public static ICloudLoggingService GetCloudLoggingService(string serviceType)
        {
            // An unknown service name yields a NullCloudLoggingService rather than an exception.
            ICloudLoggingService retVal = new NullCloudLoggingService();
            if (dispatchServices.ContainsKey(serviceType))
            {
                var creator = dispatchServices[serviceType];
                retVal = creator();
            }
            return retVal;
        }

        public static void AddCloudLoggingService(string serviceType, Func<ICloudLoggingService> serviceCreator)
        {
            if (serviceCreator == null)
            {
                throw new ArgumentNullException("serviceCreator");
            }

            // Overwrites an existing entry whose name matches case-insensitively.
            dispatchServices[serviceType] = serviceCreator;
        }

        internal static void Reset()
        {
            InitFactory();
        }

        /// <summary>
        /// Use this API to initialize the name of the application.
        /// </summary>
        /// <param name="appName"> name of the application</param>
        public static void InitAppName(string appName)
        {           
            // Accessing this method runs the static constructor first, so the logger and
            // ApplicationUid.AppName are already set up with "selrirex". The new name reaches only
            // creators that run later, such as the lazy CLS and Trinity services, or everything
            // after a Reset.
            ApplicationName = appName;
        }

      
        //This is where you register all the creators.
        private static void InitFactory()
        {
            // Clearing both maps is what makes Reset discard overrides. It also means no stale
            // registration survives a rebuild.
            typeToCreator.Clear();
            dispatchServices.Clear();
            //Logger
            defaultLogger = CreateLogger();
            // The logger is registered first so that later steps and lazy creators can resolve
            // ILogger, such as the catch blocks in CreateCLSService and CreateTrinityService.
            SetCreator<ILogger>(() => defaultLogger);

            //DispatchServices            
            var configpath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // LscMetrics.xml is read once, here, from the directory of the executing assembly
            // rather than the current working directory.
            defaultPayloadServicesMap = TelemetryXmlUtility.ReadFromLscMetricsXml(System.IO.Path.Combine(configpath, "LscMetrics.xml"));
            SetCreator<IDispatchServicesForPayload>(() => defaultPayloadServicesMap);

            //RemoteConfiguration
            defaultRemoteConfiguration = new RemoteConfigurationManager();
            SetCreator<IRemoteConfigurationManager>(() => defaultRemoteConfiguration);

            //Create/set AppDataStore
            defaultAppDataStore = new ApplicationDataStore();
            SetCreator<IApplicationDataStore>(() => defaultAppDataStore);

            //Create/Set the Application Version Info
            defaultApplicationInfo = null;
            // Built on first request and cached in the static field. InitFactory resets the field
            // to null, so a rebuild creates a new instance.
            SetCreator<IApplicationInfo>(() => {
                if(defaultApplicationInfo == null)
                {
                    defaultApplicationInfo = new SelrirexApplication();
                }
                return defaultApplicationInfo;
                });

            //Create/Set the Telemetry Config Info
            defaultTelemetryConfiguration = null;
            SetCreator<ITelemetryConfiguration>(() => {
                if (defaultTelemetryConfiguration==null)
                {
                    defaultTelemetryConfiguration = new TelemetryConfiguration();
                }
                return defaultTelemetryConfiguration;
            });


            // Application Uid provider.
            ApplicationUid.AppName = ApplicationName;
            defaultApplicationUidProvider = new ApplicationUid();
            SetCreator<IApplicationUidProvider>(() => defaultApplicationUidProvider);

            //FilePath GenericCloudLoggingService "CLS" and "Trinity" cloud logging services.
             defaultCLSCloudLogger = null;
            // Created lazily, so TelemetryConfig.ClsUrl and ApplicationName are read at the first
            // "CLS" lookup. If creation fails, the cached NullCloudLoggingService is non-null, so
            // creation is not retried until Reset.
            AddCloudLoggingService("CLS", () =>
            {
                if (defaultCLSCloudLogger == null)
                {
                    defaultCLSCloudLogger = CreateCLSService();
                }
                return defaultCLSCloudLogger;
            }
            );

            defaultTrinityCloudLogger = null;
            // Same lazy caching as the CLS entry: a failed creation leaves a
            // NullCloudLoggingService in the field permanently until Reset.
            AddCloudLoggingService("Trinity", () =>
            {
                if (defaultTrinityCloudLogger == null)
                {
                    defaultTrinityCloudLogger = CreateTrinityService();
                }
                return defaultTrinityCloudLogger;
            }
            );

            //TelemetryThrottle
            defaultTelemetryThrottle = new TelemetryThrottle();
            SetCreator<ITelemetryThrottle>(() => defaultTelemetryThrottle);

            //Telemetry preferences
            defaultTelemetryPreferences = new TelemetryPreferences();
            SetCreator<ITelemetryPreferences>(() => defaultTelemetryPreferences);

            //Create/set TelemetryStorage - Needed to directly save some data into Storage.
            defaultTelemetryStorage = null;
            SetCreator<ITelemetryStorage>(() =>
            {
                if (defaultTelemetryStorage == null)
                {
                    defaultTelemetryStorage = new TelemetryStorage();
                }

                return defaultTelemetryStorage;
            });

            //Create/set pii info
            defaultPIIInfo = new PIIInfo();
            SetCreator<IPIIInfo>(() => defaultPIIInfo);

            //Create/set pii Store
            defaultPIIStore = new PIIStore();
            SetCreator<IPIIStore>(() => defaultPIIStore);

            //Create/set UserStore
            defaultUserStore = new UserStore();
            SetCreator<IUserStore>(() => defaultUserStore);
        }

        /// <summary>
        /// Starts with a DebugLogger so that a non-null logger is returned even when the
        /// TelemetryLogger constructor throws.
        /// </summary>
        private static ILogger CreateLogger()
        {
            ILogger retVal = new DebugLogger();
            try
            {
                retVal = new TelemetryLogger(ApplicationName);
            }
            catch (Exception)
            {
                //Nothing to do here. Can't fail to create the service here.
                //Since we've already created the debug logger
            }
            return retVal;
        }

        private static ICloudLoggingService CreateCLSService()
        {
            ICloudLoggingService retVal = new NullCloudLoggingService();
            try
            {
                // Reads TelemetryConfig.ClsUrl at call time, so InitTelemetry.Initialize with a
                // URL must run before the first "CLS" lookup for that URL to be used.
                retVal = CLSCLientLibrary.CloudLoggerServiceFactory.GetLoggingService("<APP_ID>", ApplicationName, "support",
                    new CLSSpecificLogger(), TelemetryConfig.ClsUrl);

            }
            catch (Exception e)
            {
                var logger = GetInstance<ILogger>();
                logger.LogWarning("Factory", "Error in creating CLSService; Cloud logging will not be available; Error:{0}", e.ToString());
            }

            return retVal;
        }

        private static ICloudLoggingService CreateTrinityService()
        {
            ICloudLoggingService retVal = new NullCloudLoggingService();
            try
            {
                retVal = TrinityServiceFactory.GetTrinityLoggingService("<APP_ID>", 
                   ApplicationName, "support");
            }
            catch (Exception e)
            {
                // Logs the failure and keeps the NullCloudLoggingService fallback.
                var logger = GetInstance<ILogger>();
                logger.LogWarning("Factory", "Error in creating CLSService; Cloud logging will not be available; Error:{0}", e.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Set to "selrirex" by the static constructor and changed only by InitAppName. The lazily
        /// created default fields below stay null until first requested.
        /// </summary>
        private static string ApplicationName;
        private static ILogger defaultLogger;
        private static PayloadToServiceMap defaultPayloadServicesMap;
        private static IRemoteConfigurationManager defaultRemoteConfiguration;
        private static IApplicationDataStore defaultAppDataStore;
        private static IApplicationInfo defaultApplicationInfo;
        private static ITelemetryConfiguration defaultTelemetryConfiguration;
        private static IApplicationUidProvider defaultApplicationUidProvider;
        private static ICloudLoggingService defaultCLSCloudLogger;
        private static ICloudLoggingService defaultTrinityCloudLogger;
        private static ITelemetryThrottle defaultTelemetryThrottle;
        private static ITelemetryPreferences defaultTelemetryPreferences;
        private static ITelemetryStorage defaultTelemetryStorage;
        private static IPIIInfo defaultPIIInfo;
        private static IPIIStore defaultPIIStore;
        private static IUserStore defaultUserStore;
        
        #endregion
    }
}
