using System;
using System.Linq;
using BrowserCore;
using IPPLogin;
using FenriVex.Browser.AuthUtils;
using FenriVex.Browser.Utils;

namespace FenriVex.Browser.ODHydrator
{
    // ODAuthHelper reference implementation UX to invoke the On demand login
    // Create an object of ODAuthHelper for a 'Valid' targetControl with HydrationConfig.
    // Create a strategy and call doODAuthentication() on ODAuthHelperobject
    // If authentication failed, odAuthFailed is called
    // If receives authenticated callback, meaning user authenticated, odAuthSucceded is called

    /// <summary>
    /// ODAuthHelper Reference implementation. 
    /// </summary>


    internal class ODAuthHelper : IODAuthCallback
    {
        /// <summary>
        /// Null is allowed here; odAuthSucceded then reports failure instead of throwing.
        /// </summary>
        private IQBDTODHydratorStrategy m_hydrationStrategy = null;
        /// <summary>
        /// Calls a function the page must define; if the page lacks it, the script raises an error
        /// in the page, and the retry loop in executeScriptOnControl sees that only if
        /// ExecuteJavaScript throws.
        /// </summary>
        private static string _loginHydrationFailedScript = @"(function() {window.notifyODLoginHydrationFailed();})();";
        private ODControlConfig m_targetControlConfig = null;
        private string m_authHelperConfig;
        private QBBrowserLogger m_browserLogger;
        /// <summary>
        /// Set only by doODAuthentication and never cleared, so once set, every later success
        /// callback is treated as paired.
        /// </summary>
        private bool m_isODAuthenticationStarted;

        /// <summary>
        ///  param hydrationStrategy - object which can does the hydration
        /// </summary>
        /// <param name="hydrationStrategy"></param>
        /// param qbBrowserLogger - object which is used to log messages
        /// <param name="targetControlConfig"></param>
        /// <param name="authHelperConfig"></param>
        public ODAuthHelper(IQBDTODHydratorStrategy hydrationStrategy, QBBrowserLogger qbBrowserLogger, ODControlConfig targetControlConfig, string authHelperConfig)
        {
            
            m_hydrationStrategy = hydrationStrategy;
            m_targetControlConfig = targetControlConfig;
            m_authHelperConfig = authHelperConfig;
            m_browserLogger = qbBrowserLogger;
        }

        /// <summary>
        ///  Override this function when using ODAuthHelper, This call back is called when authentication is a success.
        ///  Whenever a user is context switched using loginApp call this function. 
        /// </summary>
        /// <param name="handled"></param>
        public virtual void odAuthSucceded(ref bool handled)
        {
            ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, String.Format("Inside odAuthSucceeded for {0}", m_targetControlConfig.ToString()), false, true);
            // Starts as false so every path that neither hydrates nor throws reports failure to
            // the caller.
            handled = false;

            // Check whether execution path was initiated by client or it was our channel
            if (m_isODAuthenticationStarted)
            {
                // We are in the right path of execution. Do the hydration now
                try
                {
                    // The same config is passed as both source and target.
                    if (m_hydrationStrategy != null && m_hydrationStrategy.doHydration(m_targetControlConfig, m_targetControlConfig))
                    {
                        handled = true;
                        ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, String.Format("Completed odAuthSucceeded for {0}", m_targetControlConfig.ToString()), false, true);
                    }
                }
                catch (Exception e)
                {
                    ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, String.Format("Failed to handle odAuthSucceded for {0} . Exception = {1}", m_targetControlConfig.ToString(), e.ToString()), true, true);
                }

                // Reached after a false result, a null strategy or an exception; in each case the
                // page is told that hydration failed.
                if (!handled)
                {
                    ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, String.Format("odAuthSucceded returning failure for {0}", m_targetControlConfig.ToString()), true, true);
                    m_targetControlConfig.executeScriptOnControl(_loginHydrationFailedScript);
                }
            }
            else
            {
                // A success callback without an earlier doODAuthentication is only logged; no
                // hydration runs and no script is sent.
                m_browserLogger.Error("Invalid function call: odAuthSucceded call should be paired with doODAuthentication function");
            }
            m_browserLogger.Info("Leaving odAuthSucceded");
        }
        /// <summary>
        /// Override this function when using ODAuthHelper. This call back is called when a authentication failed.
        /// handled is set to true when hydration failed message can be executed
        /// </summary>
        /// <param name="handled"></param>
        public virtual void odAuthFailed(ref bool handled)
        {
            m_browserLogger.Error("Inside odAuthFailed");
            ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, String.Format("odAuthFailed called for {0}", m_targetControlConfig.ToString()), true, true);
            // handled shows whether the failure script reached the control, not whether
            // authentication succeeded.
            handled = m_targetControlConfig.executeScriptOnControl(_loginHydrationFailedScript);
            m_browserLogger.Error("Leaving odAuthFailed");
        }

        //Client calls this function to perform a OD Authentication
        /// <summary>
        /// doODAuthentication - clients should call this function to start on demand authentication
        /// </summary>
        /// <returns></returns>
        public bool doODAuthentication()
        {
            bool isODAuthenticationStarted = false;
            ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, String.Format("Inside doODAuthentication for {0}", m_targetControlConfig.ToString()), false, true);

            // Set before the lookups below so that a callback raised during OnDemandLoginHydrate
            // is accepted; it stays set even if the start fails.
            m_isODAuthenticationStarted = true;

            BrowserCoreControl browser = QBBrowser.Instance.GetBrowserControl(m_targetControlConfig.InstanceId) as BrowserCoreControl;
            if (browser != null)
            {
                IODLoginHydrate ODLoginWindow = browser.GetHostingWindow() as IODLoginHydrate;
                if (ODLoginWindow != null)
                {
                    // Since doODHydration is called from client, we can assume that the host Window supports ODLoginHydration
                    var hostAuthTypeToLogin = m_targetControlConfig.HydratorConfig.getAuthTypeForHydrator();
                    isODAuthenticationStarted = ODLoginWindow.OnDemandLoginHydrate(hostAuthTypeToLogin, this);
                }
                else
                {
                    m_browserLogger.Error("BrowserControl Host window does not support On demand login functionality");
                }
            }
            else
            {
                m_browserLogger.Error("BrowserControl Instance not found, InstanceId=" + m_targetControlConfig.InstanceId);
            }
            m_browserLogger.Info("Leaving doODAuthentication");

            // True only when the host window accepted the request; a false result means no
            // callback should be expected.
            return isODAuthenticationStarted;
        }
    }
}
