using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace OnBoardingServiceAccess.Utils
{
    /// <summary>
    /// Singleton holds the configuration for the compilation of Sync environments and URLs
    /// </summary>
    public class EnvConfig
    {
        /// <summary>
        /// Built lazily by Current; Reset clears it so the next read rebuilds from the settings
        /// file.
        /// </summary>
        private static EnvConfig instance = null;
        /// <summary>
        /// Guards only the first construction; once instance is set, Current reads it without
        /// taking the mutex.
        /// </summary>
        private static Mutex createMutex = new Mutex();
        /// <summary>
        /// When set, Indicates the filename from which to read the EnvConfig; when not set, read from local data
        /// </summary>
        public static string FilenameInternal = null;
        private OnBoardingServiceUrlProvider configProvider;

        /// <summary>
        /// Resets the singleton
        /// </summary>
        public static void Reset()
        {
            // Does not take the mutex. Callers already holding the old instance keep its settings;
            // only later reads of Current see a rebuilt one, which picks up any new
            // FilenameInternal.
            EnvConfig.instance = null;
        }

        /// <summary>
        /// Gets the current OnBoarding service environment config
        /// </summary>
        /// <value>The current OnBoarding service environment.</value>
        public static EnvConfig Current
        {
            get
            {
                if (instance == null)
                {
                    try
                    {
                        createMutex.WaitOne();
                        // Checked again under the mutex: a thread that waited here while another
                        // built the instance must not build a second one.
                        if (instance == null)
                            instance = new EnvConfig();
                    }
                    finally
                    {
                        // Released in finally. If the constructor throws (for example on a base
                        // address UriBuilder rejects), instance stays null and the next read of
                        // Current tries again.
                        createMutex.ReleaseMutex();
                    }
                }

                return instance;
            }
        }

        private EnvConfig()
        {
            // The parser always yields a selected environment. It is built-in Production when the
            // file is missing, unreadable or malformed, or when it names an unknown Current.
            EnvConfigParser parser = new EnvConfigParser(ReadOnBoardingServiceEnvironmentsFile());
            // Addresses are fixed here and are not rebuilt until Reset.
            this.configProvider = new OnBoardingServiceUrlProvider(parser.SelectedEnvironment);
        }
        
        /// <summary>
        /// Gets the name of the configuration.
        /// </summary>
        /// <value>The name of the configuration.</value>
        public string ConfigurationName
        {
            get { return this.configProvider.ConfigurationName; }
        }

        /// <summary>
        /// Gets a value indicating whether current configuration is for production.
        /// </summary>
        /// <value><c>true</c> if this instance is production; otherwise, <c>false</c>.</value>
        public bool IsProduction
        {
            get { return this.configProvider.IsProduction; }
        }

        /// <summary>
        /// Gets the <see cref="System.Uri"/> for the service.
        /// </summary>
        /// <value>The <see cref="System.Uri"/>.</value>
        /// <param name="service">Service.</param>
        public Uri this[SyncService service]
        {
            // Throws InvalidOperationException for a service that has no address mapped.
            get { return this.configProvider[service]; }
        }

        /// <summary>
        /// Attempts to read onboarding service environment data from local storage. We expect the file to be
        /// OnBoardingServiceEnvironments.xml at the system's application data location (i.e. %USERPROFILE%/AppData/Local),
        /// unless FilenameInternal is set.
        /// </summary>
        /// <returns>Environments xml from the local storage or an empty string if not found.</returns>
        private string ReadOnBoardingServiceEnvironmentsFile()
        {
            string envSettingsXml = string.Empty;
            try
            {
                string appLocalData =
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // Aggregate(Path.Combine) joins the segments left to right into a file path under
                // the user's local application data folder.
                string envSettingsFile = new string[] { appLocalData, "Intuit", "OnBoardingService", "OnBoardingServiceEnvironments.xml" }.Aggregate(Path.Combine);
                // A non-empty FilenameInternal replaces the default path. It is read only while
                // the instance is built, so set it before the first Current or call Reset
                // afterwards.
                if (!string.IsNullOrEmpty(EnvConfig.FilenameInternal))
                {

                    envSettingsFile = FilenameInternal;
                }
                // A missing file is not an error; the empty string leaves only Production.
                if (File.Exists(envSettingsFile))
                {
                    envSettingsXml = File.ReadAllText(envSettingsFile);
                }
            }
            catch (Exception)
            {
                // Eat all exceptions as this is not critical if we can't load the onboarding service environment 
                // that the user wants to set. We will default to the production environment
            }

            // Empty when the file is absent or when any step above throws.
            return envSettingsXml;
        }
    }

    /// <summary>
    /// Provides the urls to use, given the selected OnBoardingService environment and service
    /// </summary>
    internal class OnBoardingServiceUrlProvider
    {
        /// <summary>
        /// Rebuilt in full on each ConfigureEnv.
        /// </summary>
        private Dictionary<SyncService, Uri> serviceUriMap;

        /// <summary>
        /// OnBoardingService environment config constructor.
        /// </summary>
        /// <param name="selectedEnv">environment configuration</param>
        public OnBoardingServiceUrlProvider(OnBoardingServiceEnvironment selectedEnv)
        {
            this.serviceUriMap = new Dictionary<SyncService, Uri>();
            this.ConfigureEnv(selectedEnv);
        }

        /// <summary>
        /// Gets the name of the service configuration.
        /// </summary>
        /// <value>The name of the configuration.</value>
        public string ConfigurationName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether current service onfiguration is production.
        /// </summary>
        /// <value><c>true</c> if this instance is production; otherwise, <c>false</c>.</value>
        public bool IsProduction
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the <see cref="System.Uri"/> for the service.
        /// </summary>
        /// <value>The <see cref="System.Uri"/>.</value>
        /// <param name="service">Service.</param>
        public Uri this[SyncService service]
        {
            get
            {
                Uri serviceUri = null;
                if (!this.serviceUriMap.TryGetValue(service, out serviceUri))
                {
                    // Only services added in PopulateServiceUris are known.
                    throw new InvalidOperationException(string.Format("Unknown Sync Service:{0}", service));
                }

                return serviceUri;
            }
        }

        /// <summary>
        /// Sets the assoicated urls for the provide sync environment configuration
        /// </summary>
        /// <param name="syncEnv">OnBoardingService environment configuration.</param>
        public void ConfigureEnv(OnBoardingServiceEnvironment syncEnv)
        {
            // Name and production flag are set first because DumpUrisIfNonProduction reads
            // ConfigurationName.
            this.ConfigurationName = syncEnv.Name;
            this.IsProduction = syncEnv.IsProduction;

            this.PopulateServiceUris(syncEnv);
            this.DumpUrisIfNonProduction();
        }

        /// <summary>
        /// Populates the onboarding service urls given a configuration.
        /// </summary>
        /// <param name="syncEnv">OnBoardingService environment config.</param>
        private void PopulateServiceUris(OnBoardingServiceEnvironment syncEnv)
        {
            // Cleared so a reconfigure cannot keep an address from the previous environment.
            this.serviceUriMap.Clear();
            // Order services share one address and account services share another, so callers
            // separate them by method or query. Auto-login services use the PAAF base.
            this.serviceUriMap[SyncService.FindAccounts] = BuildUri(syncEnv.OnBoardingServiceBase, "v1/accounts");
            this.serviceUriMap[SyncService.CreateOrder] = BuildUri(syncEnv.OnBoardingServiceBase, "v1/orders");
            this.serviceUriMap[SyncService.UpdateOrder] = BuildUri(syncEnv.OnBoardingServiceBase, "v1/orders");
            this.serviceUriMap[SyncService.FindOrderById] = BuildUri(syncEnv.OnBoardingServiceBase, "v1/orders");
            this.serviceUriMap[SyncService.FindAccountById] = BuildUri(syncEnv.OnBoardingServiceBase, "v1/accounts");        
            this.serviceUriMap[SyncService.GetAutoLogin] = BuildUri(syncEnv.PAAFServiceBase, "paaf/v1/autologin");
            this.serviceUriMap[SyncService.RecoverAutoLogin] = BuildUri(syncEnv.PAAFServiceBase, "paaf/v1/recoverlogin");

        }

        /// <summary>
        /// Builds the URI.
        /// </summary>
        /// <returns>The URI.</returns>
        /// <param name="baseUri">Base URI.</param>
        /// <param name="path">Path.</param>
        private static Uri BuildUri(string baseUri, string path)
        {
            // Setting Path replaces any path the base carries: a base ending in /api still gives
            // /v1/accounts. A base with no scheme is taken as http, and one UriBuilder cannot
            // parse throws UriFormatException.
            UriBuilder uriBuilder = new UriBuilder(baseUri);
            uriBuilder.Path = path;
            return uriBuilder.Uri;
        }

        /// <summary>
        /// Builds the URI.
        /// </summary>
        /// <returns>The URI.</returns>
        /// <param name="baseUri">Base URI.</param>
        /// <param name="path">Path.</param>
        private static Uri BuildUri(string baseUri, string path, string query)
        {
            UriBuilder uriBuilder = new UriBuilder(baseUri);
            uriBuilder.Path = path;
            uriBuilder.Query = query;
            return uriBuilder.Uri;
        }            

        /// <summary>
        /// Builds the list of uris for debug purposes if this not a production environment.
        /// </summary>
        private void DumpUrisIfNonProduction()
        {
            // No dumping for prodution environment
            if (string.Compare(this.ConfigurationName, "Production") == 0)
            {
                // Decided by name, not IsProduction: a custom environment with the default bases
                // under another name is still listed.
                return;
            }

            StringBuilder urlsBuilder = new StringBuilder();
            urlsBuilder.Append("OnBoarding service uris");
            urlsBuilder.Append(Environment.NewLine);
            foreach (var service in this.serviceUriMap.Keys)
            {
                urlsBuilder.AppendFormat("Service:{0} Uri:{1}{2}", service, this.serviceUriMap[service], Environment.NewLine);
            }
        } 
    }
}
