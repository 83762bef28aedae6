/*
 * Wraps one browser control, identified by its instance id, and answers hydration questions about
 * it by joining the client's options read from the live control with an ODHydratorConfig attached
 * later through setHydratorConfig. Option reads go through getControlOption, which looks the
 * control up in QBBrowser on every call, so answers follow the control's current state and come
 * back null once it is gone. Most hydrator checks first confirm a config is attached and answer
 * false or null without one. Scripts are pushed to the control with up to five attempts, and
 * failures are logged and tracked through ODHydratorCommon.
 */
using System;
using FenriVex.Browser.AuthUtils;
using BrowserCore;
using FenriVex.Browser.Utils;
using BrowserCore.Interfaces;

namespace FenriVex.Browser.ODHydrator
{
    // This class allows clients to query more details about a target BrowserCoreControl
    internal sealed class ODControlConfig
    {
        public ODControlConfig(string instanceId, QBBrowserLogger browserLogger)
        {
            // Only the id is kept, not the control itself, so each later query repeats the lookup
            // and sees a control that has since been closed as absent.
            m_instanceId = instanceId;
            m_browserLogger = browserLogger;
        }

        public string InstanceId
        {
            get
            {
                return m_instanceId;
            }
        }

        public ODHydratorConfig HydratorConfig
        {
            get
            {
                return m_hydratorConfig;
            }
        }

        /// <summary>
        /// Until this is called, the hydrator checks return false and the content getters return
        /// null; passing null puts the object back in that state.
        /// </summary>
        public void setHydratorConfig(ODHydratorConfig hydratorConfig)
        {
            m_hydratorConfig = hydratorConfig;
        }

        /// <summary>
        /// Used in log lines; it calls getPluginName, so every call does a control lookup, and
        /// String.Format prints a missing plugin name as an empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Instance ID = {0}, Name = {1}, HydratorConfig = {2}", m_instanceId, getPluginName(), m_hydratorConfig == null ? "NULL" : m_hydratorConfig.ToString());
        }

        private bool isHydratorConfigAvailable()
        {
            return m_hydratorConfig != null;
        }

        public bool isValidURL()
        {
            bool isValidURL = false;

            // Check whether URL is valid for Hydration, if control has a 'valid' URL
            string controlURL = getControlOption(QBBrowserParam.URL);

            // Both a config and a non-empty URL option are needed; a missing control gives a null
            // URL and so false.
            if (isHydratorConfigAvailable() && !String.IsNullOrEmpty(controlURL))
            {
                var uriFromURL = new Uri(controlURL);
                string hostForDomainCheck = uriFromURL.Host.ToString();
                isValidURL = m_hydratorConfig.isValidDomainForHydration(hostForDomainCheck);
            }
            return isValidURL;
        }

        //Reads the option given by the client for the browser control
        public string getControlOption(string option)
        {
            string optionValue = null;
            try
            {
                // The as-cast means a lookup result that is not a BrowserCoreControl is treated
                // the same as no control.
                BrowserCoreControl control = (QBBrowser.Instance.GetBrowserControl(m_instanceId) as BrowserCoreControl);
                if (control != null)
                {
                    optionValue = control.getOptionForBrowserControl(option);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so callers get null exactly as they would
                // for a missing control or unset option.
                m_browserLogger.Error(string.Format("Exception occured in getControlOption for Plugin InstanceID = {0}. Error = {1}", m_instanceId, e.ToString()));
            }

            return optionValue;
        }

        public bool isValidControl()
        {
            // True only when the lookup returns a BrowserCoreControl; a null result fails the is
            // test.
            return (QBBrowser.Instance.GetBrowserControl(m_instanceId) as BrowserCoreControl) is BrowserCoreControl;
        }

        /// <summary>
        /// Execute the script and return false on failure
        /// </summary>
        /// <param name="scriptForExecution"></param>
        /// 
        public bool executeScriptOnControl(string scriptForExecution)
        {
            // hasExecuted holds the failure state: it starts true, is cleared by a call that
            // doesn't throw, and is negated on return, so a null or empty script makes no attempt,
            // logs the failure and returns false.
            bool hasExecuted = true;
            if (!String.IsNullOrEmpty(scriptForExecution))
            {

                int count = 0;
                // Attempts repeat while the last one threw, up to five; for example, two throws
                // then a success leave count at 3 and return true, while five throws return false.
                do
                {
                    count++;
                    try
                    {
                        QBBrowser.Instance.ExecuteJavaScript(m_instanceId, scriptForExecution);
                        m_browserLogger.Info(String.Format("Attempt {0}, Executed script on Control = {1}", count, m_instanceId));
                        hasExecuted = false;
                    }
                    catch (Exception e)
                    {
                        // Setting the flag again keeps the loop going after a throw that follows
                        // nothing else, and ToString here adds another control lookup to each
                        // failure.
                        hasExecuted = true;
                        ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, String.Format("Not ODHydrating. Reason:ScriptExecution-Attempt. Attempt {0}, Failed to Execute script on Control = {1}, Error = {2}", count, this.ToString(), e.ToString()), true, true);
                    }
                } while (hasExecuted && count < 5);
            }

            if (hasExecuted)
            {
                ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, String.Format("Not ODHydrating. Reason:ScriptExecution-Failure. Failed to Execute Script to Control = {0}", this.ToString()), true, true);
            }
            return (!hasExecuted);
        }

        /// <summary>
        /// returns true if the two objects refer to the same browserCoreControl
        /// </summary>
        /// <param name="controlConfig"></param>
        /// 
        public bool isSameControl(ODControlConfig controlConfig)
        {
            // Instance ids compare without regard to case, so "AbC" and "abc" name the same
            // control.
            return (String.Compare(m_instanceId, controlConfig.InstanceId, ignoreCase: true) == 0);
        }

        public bool isNoneHydrator()
        {
            return isHydratorConfigAvailable() && m_hydratorConfig.isNoneHydrator();
        }

        public bool isNotSetHydrator()
        {
            return isHydratorConfigAvailable() && m_hydratorConfig.isNotSetHydrator();
        }

        public bool isNotifyHydrator()
        {
            return isHydratorConfigAvailable() && m_hydratorConfig.isNotifyHydrator();
        }

        // Tells whether this targetCOntrolConfig has appropriate hydrator type to ODHydrate to/from the source
        public bool isMatchingIdentity(ODControlConfig contolConfig)
        {
            return isHydratorConfigAvailable() && m_hydratorConfig.isMatchingIdentity(contolConfig.HydratorConfig);
        }

        // None and Unset Hydrator.
        public bool isMissingIdentity()
        {
            // Both helpers return false when no config is attached, so a control without any
            // config does not count as missing an identity.
            return isNoneHydrator() || isNotSetHydrator();
        }

        public string getPluginName()
        {
            return getControlOption(ODHydratorCommon.PluginName);
        }

        // Checks whether the targetHydratorType is compatible with this control
        public bool isMatchingIdentity(ODHydrationMsg message)
        {
            return isHydratorConfigAvailable() && m_hydratorConfig.isMatchingIdentity(message);
        }

        public string getAuth()
        {
            return getControlOption(ODHydratorCommon.AuthName);
        }

        public string getHydratorType()
        {
            return getControlOption(ODHydratorCommon.HydratorTypeName);
        }

        /// <summary>
        /// The hydration URL comes from the first non-empty of: the message's targetURLForHydration
        /// value, the control's ODHydrationURL option, the settings value read through ProxyToQB,
        /// and the built-in constant.
        /// </summary>
        public string getHydrationContent(ODHydrationMsg message)
        {
            string hydrationScript = null;
            if (isHydratorConfigAvailable())
            {
                // Start with hydrated URL
                string hydratedURL = message.getValueFromMessage(ODHydratorCommon.MsgURLForHydration);

                // Continue with Plugin
                if (String.IsNullOrEmpty(hydratedURL))
                {
                    ProxyToQB proxyToQB = new ProxyToQB();
                    hydratedURL = getControlOption(ODHydratorCommon.PluginODHydrationURL);
                    // Default to hard-coded URL
                    if (String.IsNullOrEmpty(hydratedURL))
                    {
                        // Looks up URLForHydration in the ODHydrator section; the constant below
                        // is used only when this returns null or empty.
                        hydratedURL = proxyToQB.GetValueFromDCE(ODHydratorCommon.HydratorSection, ODHydratorCommon.URLForHydrationKey);
                        if (String.IsNullOrEmpty(hydratedURL))
                        {
                            hydratedURL = ODHydratorCommon.URLForHydration;
                            m_browserLogger.Info(string.Format("URL available from constants is {0}", hydratedURL));
                        }
                        else
                        {
                            m_browserLogger.Info(string.Format("URL available for Hydration from DCE is {0}", hydratedURL));
                        }
                    }
                    else
                    {
                        m_browserLogger.Info(string.Format("URL available for Hydration from Plugin is {0}", hydratedURL));
                    }
                }
                else
                {
                    m_browserLogger.Info(string.Format("URL available for Hydration from Message is {0}", hydratedURL));
                }

                // Passes false, while getHydratedContentWithProvidedURL passes true for a URL
                // taken straight from the message.
                hydrationScript = m_hydratorConfig.getHydratorScript(hydratedURL, false);
            }
            return hydrationScript;
        }

        public string getHydratedContentWithProvidedURL(ODHydrationMsg message)
        {
            string hydrationScript = null;
            if (isHydratorConfigAvailable())
            {
                // This reads the targetHydratedURL key with no fallback, so a message that lacks
                // it or was never initialized passes null on.
                string hydratedURL = message.getValueFromMessage(ODHydratorCommon.MsgTargetHydratedURLKeyName);
                hydrationScript = m_hydratorConfig.getHydratorScript(hydratedURL, true);
            }
            return hydrationScript;
        }

        // Authenticators
        public bool satisfiesRealmMemberCheck(bool isPartOfRealm)
        {
            bool satisfiesRealmMemberCheck = true;

            // The realm check defaults to required when the control has no AuthRealmRequired
            // option.
            bool authRealmRequired = true;

            string authRequired = getControlOption(QBBrowserParam.AUTHREALMREQUIRED);
            if (!String.IsNullOrEmpty(authRequired))
            {
                // Boolean.TryParse writes false when parsing fails, so a value such as "yes" turns
                // the check off, while "true" or "True" keeps it on.
                Boolean.TryParse(authRequired, out authRealmRequired);
            }

            // Only the QBDT_OII auth type is bound by realm membership; other auth types always
            // pass here.
            if (authRealmRequired && m_hydratorConfig.getAuthTypeForHydrator() == AuthType.QBDT_OII)
            {
                satisfiesRealmMemberCheck = isPartOfRealm;
            }

            if (!satisfiesRealmMemberCheck)
            {
                ODHydratorCommon.logtrackMessageFromODHydrator(m_browserLogger, "Not ODHydrating. Reason:Realm Check Failed.", true, true);
            }

            return satisfiesRealmMemberCheck;
        }

        // private variables for the class
        private string m_instanceId;
        /// <summary>
        /// Stays null until setHydratorConfig is called; isHydratorConfigAvailable tests it.
        /// </summary>
        private ODHydratorConfig m_hydratorConfig = null;
        private QBBrowserLogger m_browserLogger;
    }
}
