/*
 * A singleton facade over the browser platform. The enabled check and initialization each read a
 * new host configuration adapter. Initialization validates the browser, core and engine
 * configuration sets, then passes the core and engine sets to BrowserPlatform.Instance. The other
 * instance methods forward to the platform by instance id. Hydration requests get a provider from
 * the factory, chosen by message type and message, and hand it the platform's controls.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using BrowserCore;
using FenriVex.Browser.ODHydrator;
using FenriVex.Browser.Utils;

namespace FenriVex.Browser
{
    /// <summary>
    /// The browser facade the host bridge (040) and the shell call: starts the browser platform with the host's
    /// configuration, runs scripts in browser instances, disposes them, clears the cache, shuts the platform down
    /// and passes on-demand hydration requests to the hydration providers.
    /// </summary>
    public partial class QBBrowser
    {
        /// <summary>
        /// Created once when the type is first used, and handed out through Instance. Its logger is
        /// the one given to the platform and to every hydration provider.
        /// </summary>
        private static readonly QBBrowser _instance = new QBBrowser();
        private readonly QBBrowserLogger _logger = new QBBrowserLogger();

        public static QBBrowser Instance { get { return _instance; } }

        public bool IsAppshellV2Enabled()
        {
            return new QBHostConfigAdapter().IsQBBrowserPlatformEnabled;
        }

        public void InitializeFenriVexBrowserPlatform()
        {
            QBHostConfigAdapter config = new QBHostConfigAdapter();
            // When the platform is switched off, nothing is validated or started, and the call
            // only logs.
            if (!config.IsQBBrowserPlatformEnabled)
            {
                _logger.Info("AppShellV2: QBBrowserPlatform is switched off");
                return;
            }
            // Validation runs first, so a bad configuration set raises QBBrowserException before
            // the platform is initialized.
            ValidateConfig(config);
            BrowserPlatform.Instance.Initialize(config.GetBrowserCoreConfig(), config.GetBrowserEngineConfig(), _logger);
        }

        public object GetBrowserControl(string instanceId)
        {
            return BrowserPlatform.Instance.GetBrowserControl(instanceId);
        }

        public void ExecuteJavaScript(string instanceId, string script)
        {
            BrowserPlatform.Instance.ExecuteJavaScript(instanceId, script);
        }

        public string EvaluateJavaScript(string instanceId, string script)
        {
            return BrowserPlatform.Instance.EvaluateJavaScript(instanceId, script);
        }

        /// <summary>True when the page lets its host close.</summary>
        public bool OnPreClose(string instanceId)
        {
            return BrowserPlatform.Instance.CanCloseBrowser(instanceId);
        }

        public void DisposeUserControl(string instanceId)
        {
            BrowserPlatform.Instance.DisposeUserControl(instanceId);
        }

        public void ClearCache()
        {
            BrowserPlatform.Instance.ClearCache();
        }

        public void ShutdownBrowser()
        {
            BrowserPlatform.Instance.Shutdown();
        }

        public bool doQBDTODHydration(string fromInstanceId, string toInstanceId, MessageType messageType, string message)
        {
            IQBDTODHydrationProvider provider = QBDTODHydrationProviderFactory.getODHydrationProvider(messageType, message, _logger);
            // An unknown message type logs an error and reports false instead of throwing.
            if (provider == null)
            {
                _logger.Error("AppShellV2: no hydration provider for message type " + messageType);
                return false;
            }
            return provider.handleHydrationRequest(fromInstanceId, toInstanceId, BrowserPlatform.Instance.GetControls());
        }

        public Task doQBDTODHydrationAsync(string fromInstanceId, string toInstanceId, MessageType messageType, string message)
        {
            IQBDTODHydrationProvider provider = QBDTODHydrationProviderFactory.getODHydrationProvider(messageType, message, _logger);
            if (provider == null)
            {
                _logger.Error("AppShellV2: no hydration provider for message type " + messageType);
                // An already completed task is returned so that callers can still await the result
                // when no provider exists.
                return Task.FromResult(0);
            }
            return provider.handleHydrationRequestAsync(fromInstanceId, toInstanceId, BrowserPlatform.Instance.GetControls());
        }
    }
}
