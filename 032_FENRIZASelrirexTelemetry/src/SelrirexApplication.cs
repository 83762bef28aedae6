/*
 * Gathers application and machine facts once, in the constructor. Init takes the install folder
 * from the executing assembly and a version-independent persist folder under local application
 * data. It then reads the version from IApplicationDataStore and nests a version-dependent folder
 * under the first one, creating both folders if they are absent. Finally it records the host name,
 * whether that name ends in a fixed corporate domain suffix, and the hfid value. Folder, host and
 * hfid failures are logged or swallowed and leave defaults, but a failure while reading the
 * version escapes the constructor.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

namespace FENRIZA.Selrirex.Telemetry
{
    public class SelrirexApplication : IApplicationInfo
    {
        public string ApplicationPath { get; private set; }
        public string PersistPathVersionIndependent { get; private set; }
        public string PersistPathVersionDependent { get; private set; }

		public string AppVersion { get; private set; }

		public bool IsInCorpDomain { get; private set; }

		public String MachineName { get; private set; }

        public string HfId { get; private set; }

        public SelrirexApplication()
        {
            this.IsInCorpDomain = false;
            this.MachineName = string.Empty;
            this.HfId = string.Empty;
            Init();
        }

        private void Init()
        {
            this.ApplicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            PersistPathVersionIndependent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Intuit", "Selrirex");

            // Create the folder for persist if it doesn't exist.
            CreateDirectoryForPersist(PersistPathVersionIndependent);

            InitializeAppVersion();
            
            // Needs AppVersion from the step above. An empty version makes this the same folder as
            // the independent one; a null version throws ArgumentNullException out of the
            // constructor.
            PersistPathVersionDependent = Path.Combine(PersistPathVersionIndependent, AppVersion);

            // Create the folder for persist if it doesn't exist.
            CreateDirectoryForPersist(PersistPathVersionDependent);
            SetParametersForIntuitInternalUsers();
            this.HfId = InitializeHfId();
        }

        private string InitializeHfId()
        {
            var hfid = string.Empty;
            try
            {
                IApplicationDataStore applicationDataStore = Factory.GetInstance<IApplicationDataStore>();
                // Any exception from the store lookup is logged and leaves HfId empty.
                hfid = applicationDataStore.GetAppInfoValueByKey("hfid");
            }
            catch (Exception ex)
            {
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("SelrirexApplication", "Error while getting the HFID from appStore {0}", ex.ToString());
            }
            return hfid;
        }

        private void InitializeAppVersion()
        {
            IApplicationDataStore applicationDataStore = Factory.GetInstance<IApplicationDataStore>();
            AppVersion = applicationDataStore.GetAppInfoValueByKey("applicationversion");
        }

        private void CreateDirectoryForPersist(String path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the folder may be missing and later writes into it,
                // such as the identifier file, fail at that point instead.
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("SelrirexApplication", "Error while creating directory for Persist {0}", ex.ToString());
            }
            
        }
        private void SetParametersForIntuitInternalUsers()
        {
            this.IsInCorpDomain = false;
            this.MachineName = string.Empty;
			try
			{
				// An empty host name asks DNS for the local machine's entry. On any failure
				// MachineName stays empty and IsInCorpDomain stays false, since both were reset
				// just above.
				this.MachineName = Dns.GetHostEntry(string.Empty).HostName;
				IsInCorpDomain = this.MachineName.EndsWith("corp.intuit.net", StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
			}
        }
    }
}
