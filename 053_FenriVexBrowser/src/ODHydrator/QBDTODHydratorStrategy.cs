/*
 * Implements the hydration decisions for one parsed message. The constructor parses the raw
 * message and records whether the user belongs to the realm. initializeHydratorConfigForControl
 * then attaches a hydrator config to each control once, applying overrides from the control's auth
 * attribute, a plugin-name lookup and, for single-target and login types, the message. doHydration
 * ties these together: canHydrate decides by message type, getHydrationContent builds the script
 * text, and executeScriptOnControl pushes it into the control. Subclasses reuse these steps and
 * may override authenticateOD and the virtual steps.
 */
using System;
using FenriVex.Browser.Utils;
using FenriVex.Browser;
namespace FenriVex.Browser.ODHydrator
{     
    class QBDTODHydratorStrategy: IQBDTODHydratorStrategy
    {        
        protected ODHydrationMsg m_message;
        protected MessageType m_messageType;
        protected QBBrowserLogger m_qbBrowserLogger;
        protected bool m_isUserPartOfRealm;
        /// <summary>
        /// A message that fails to parse is only logged, and the strategy is still built around the
        /// uninitialized ODHydrationMsg.
        /// </summary>
        public QBDTODHydratorStrategy(string message, MessageType messageType, QBBrowserLogger qbBrowserLogger)
        {
            m_message = new ODHydrationMsg();
            
            if (m_message.initialize(message))
            {
                qbBrowserLogger.Info("ODHydrationMsg Initialized");
            }
            else
            {
                qbBrowserLogger.Error("Failed to initialize ODHydrationMsg");
            }

            m_messageType = messageType;
            // The logger field must be set before setUserPartOfRealm, whose catch block logs
            // through it.
            m_qbBrowserLogger = qbBrowserLogger;
            setUserPartOfRealm();
        }
        private void setUserPartOfRealm()
        {
            // Starts false, so an exception from the realm check leaves the user treated as
            // outside the realm.
            m_isUserPartOfRealm = false;
            try
            {
                ProxyToQB proxyToQb = new ProxyToQB();
                m_isUserPartOfRealm = proxyToQb.IsUserPartOfRealm();
            }
            catch (System.Exception ex)
            {
                ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Exception {0} during finding if user part of Realm", ex.ToString()), true, true);
            }
        }

        /// <summary>
        /// Used for HYDRATE_ALL_BUT_SENDER: both controls need an identity, the identities must
        /// match, and the target must pass the realm-member check.
        /// </summary>
        private bool isHydrationRequiredForIdentity(ODControlConfig senderControlConfig, ODControlConfig targetControlConfig)
        {
            bool retVal = false;
            if (!(senderControlConfig.isMissingIdentity() || targetControlConfig.isMissingIdentity()))
            {
                retVal = senderControlConfig.isMatchingIdentity(targetControlConfig) && targetControlConfig.satisfiesRealmMemberCheck(m_isUserPartOfRealm);
                m_qbBrowserLogger.Info(string.Format("Auth Identities {0} satisfy hydration criteria", retVal ? "" : "do not"));
            }
            else
            {
                ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Not ODHydrating. Reason:Identity Missing.", true, true);               
            }
            return retVal;
        }
        /// <summary>
        /// Used for HYDRATE_ALL: the target's identity is compared with the message instead of with
        /// a sender.
        /// </summary>
        private bool isHydrationRequiredForIdentity(ODControlConfig targetControlConfig)
        {
            bool retVal = false;
            if (!targetControlConfig.isMissingIdentity())
            {
                retVal = targetControlConfig.isMatchingIdentity(m_message) && targetControlConfig.satisfiesRealmMemberCheck(m_isUserPartOfRealm);
            }
            else
            {
                ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Not ODHydrating. Reason:Identity Missing.", true, true);
            }
            return retVal;
        }
        public virtual bool initializeHydratorConfigForControl(ref ODControlConfig controlConfig)
        {
            m_qbBrowserLogger.Info(string.Format("Initializing Control Configuration for control {0}", controlConfig.InstanceId));
            //Creating config if not already done
            if (controlConfig.HydratorConfig == null)
            {                
                // Runs only when the control has no config yet, so a control that already has one
                // keeps it and repeated calls do not rebuild or re-override it.
                string hydratorAttribute = controlConfig.getHydratorType();
                m_qbBrowserLogger.Info(string.Format("Hydrator Attribute is {0}", hydratorAttribute));

                ODHydratorConfig hydratorConfig = null;
                hydratorConfig = new ODHydratorConfig(hydratorAttribute, m_messageType, m_qbBrowserLogger);
                // A None hydrator gets no overrides but is still stored on the control.
                if (!hydratorConfig.isNoneHydrator())
                {
                    string authAttribute = controlConfig.getAuth();
                    m_qbBrowserLogger.Info(string.Format("Auth Attribute is {0}", authAttribute));

                    //Override Hydrator Properties in this function if matching one is found in auth config
                    ODAuthConfig authConfig = new ODAuthConfig(authAttribute);
                    // Overrides are applied in a fixed order: the auth attribute, then the
                    // plugin-name lookup, then the message where the type allows it.
                    hydratorConfig.checkCompatibilityAndOverride(authConfig);
                    hydratorConfig.checkCompatibilityAndOverrideFromDCE(controlConfig.getPluginName());

                    //Override Hydrator Properties in this function if matching one is found in Message
                    if (m_messageType == MessageType.HYDRATE_ONE ||
                        m_messageType == MessageType.HYDRATE_ONE_WITHPROVIDEDURL ||
                        m_messageType == MessageType.LOGIN_AND_HYDRATE)
                    {
                        // HYDRATE_ALL and HYDRATE_ALL_BUT_SENDER configs take no overrides from
                        // the message.
                        hydratorConfig.checkCompatibilityAndOverrideFromMessage(m_message);
                    }
                    
                }

                controlConfig.setHydratorConfig(hydratorConfig);
            }
            m_qbBrowserLogger.Info(string.Format("Initialized hydrator. Returning Hydrator Type = {0}",controlConfig.HydratorConfig.getHydratorType().ToString()));
            return controlConfig.HydratorConfig!=null;
        }

        /// <summary>
        /// Returns null for a None hydrator; HYDRATE_ONE_WITHPROVIDEDURL uses the provided-URL
        /// variant, and every other type uses the plain one.
        /// </summary>
        protected virtual string getHydrationContent(ODControlConfig targetControlConfig)
        {
            string hydrationContent = null;
            if (!targetControlConfig.isNoneHydrator())
            {
                if(MessageType.HYDRATE_ONE_WITHPROVIDEDURL == m_messageType)
                {
                    hydrationContent = targetControlConfig.getHydratedContentWithProvidedURL(m_message);
                }
                else
                {
                    hydrationContent = targetControlConfig.getHydrationContent(m_message);
                }                

                // Null or empty content is logged here and again in doHydration.
                if (string.IsNullOrEmpty(hydrationContent))
                {
                    m_qbBrowserLogger.Error("Received No content for hydration. Not doing hydration");
                }
            }
            else
            {
                m_qbBrowserLogger.Warning("Not returning any content for hydration, the Hydrator Type is set to None");
            }

            return hydrationContent;

        }
        /// <summary>
        /// True for each of the five message types the provider factory handles; any other value
        /// makes canHydrate return false.
        /// </summary>
        protected bool isHydratorTypeSupportedByStrategy()
        {
            return  m_messageType == MessageType.HYDRATE_ALL ||
                    m_messageType == MessageType.HYDRATE_ALL_BUT_SENDER ||
                    m_messageType == MessageType.HYDRATE_ONE ||
                    m_messageType == MessageType.HYDRATE_ONE_WITHPROVIDEDURL ||
                    m_messageType == MessageType.LOGIN_AND_HYDRATE;
        }
        /// <summary>
        /// Requires a valid target URL, then decides by type: single-target and login types require
        /// sender and target to be the same control, HYDRATE_ALL checks the target against the
        /// message identity, and HYDRATE_ALL_BUT_SENDER requires different controls with matching
        /// identities.
        /// </summary>
        protected virtual bool canHydrate(ODControlConfig senderControl, ODControlConfig targetControl)
        {
            bool retVal = false;

            if (isHydratorTypeSupportedByStrategy())
            {
                if (targetControl.isValidURL())
                {
                    if (m_messageType == MessageType.HYDRATE_ONE || m_messageType == MessageType.HYDRATE_ONE_WITHPROVIDEDURL || m_messageType == MessageType.LOGIN_AND_HYDRATE)
                    {
                        // HYDRATE_ONE with sender "a" and target "b" returns false here, even
                        // though both ids passed validation.
                        retVal = senderControl.isSameControl(targetControl);
                        if (!retVal)
                        {
                            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Not ODHydrating. Reason:Different-Controls.TargetControl={0}", targetControl.ToString()), true, true);
                        }
                    }
                    else if (m_messageType == MessageType.HYDRATE_ALL)
                    {
                        // HYDRATE_ALL has no sender check, which matches the provider skipping
                        // sender initialization for it.
                        retVal = isHydrationRequiredForIdentity(targetControl);
                    }
                    else if (m_messageType == MessageType.HYDRATE_ALL_BUT_SENDER)
                    {
                        if (!senderControl.isSameControl(targetControl))
                        {
                            retVal = isHydrationRequiredForIdentity(senderControl, targetControl);
                        }
                        else
                        {
                            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Not ODHydrating. Reason:Same-Controls.TargetControl={0}", targetControl.ToString()), false, true);
                        }
                    }
                }
                else
                {
                    ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Not ODHydrating. Reason:Invalid-URL.TargetControl={0}", targetControl.ToString()), true, true);
                }
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }
        

        /// <summary>
        /// True only when canHydrate passes, the content is non-empty and the script runs on the
        /// control; every other path logs and returns false.
        /// </summary>
        public virtual bool doHydration(ODControlConfig senderControlConfig, ODControlConfig targetControlConfig)
        {
            bool retVal = false;
            if (canHydrate(senderControlConfig, targetControlConfig))
            {
                m_qbBrowserLogger.Info("Can Hydrate returned true. Going with Hydration");                
                string hydrationContent = getHydrationContent(targetControlConfig);

                // Empty content, including the None-hydrator case, ends hydration without touching
                // the control.
                if (!string.IsNullOrEmpty(hydrationContent))
                {
                    if (!targetControlConfig.executeScriptOnControl(hydrationContent))
                    {
                        m_qbBrowserLogger.Error("Failed to push content in control.");
                    }
                    else
                    {
                        retVal = true;
                    }
                }
                else
                {
                    m_qbBrowserLogger.Info("Received No content for hydration. Not doing hydration");
                }
            }
            else
            {
                m_qbBrowserLogger.Error("CanHydrate returned failure.Not doing hydration ");
            }

            return retVal;
        }

        /// <summary>
        /// The base strategy never authenticates; QBDTODLoginHydratorStrategy overrides this.
        /// </summary>
        public virtual bool authenticateOD(ODControlConfig targetControlConfig)
        {
            return false;
        }

        /// <summary>
        /// Looks up a parameter by name in the parsed message; the login strategy reads its
        /// auth-helper settings through it.
        /// </summary>
        protected string getMessageValue(string paramName)
        {
            return m_message.getValueFromMessage(paramName);
        }
    }
}
