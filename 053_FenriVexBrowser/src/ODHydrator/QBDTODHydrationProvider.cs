/*
 * Runs on-demand hydration and OD authentication requests for one message type through a pluggable
 * strategy. Each public entry point first calls initializeControlConfigs, which checks the sender
 * and target ids against the message type, builds their ODControlConfig objects and has the
 * strategy attach hydrator configs, and only then hydrates or asks the strategy to authenticate.
 * The hydration itself runs in the config-based handleHydrationRequest, which holds a static lock
 * so only one hydration runs at a time across all instances. The synchronous entry points log
 * exceptions and return false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenriVex.Browser.ODHydrator
{
    sealed class QBDTODHydrationProvider : IQBDTODHydrationProvider
    {
        private MessageType m_messageType;
        private IQBDTODHydratorStrategy m_hydratorStrategy;
        private QBBrowserLogger m_qbBrowserLogger;
        /// Lock object for bring one hydration at a time
        private static readonly object _singleHydration = new object();
        public QBDTODHydrationProvider(MessageType messageType, IQBDTODHydratorStrategy hydratorStrategy, QBBrowserLogger qbBrowserLogger)
        {
            m_messageType = messageType;
            m_hydratorStrategy = hydratorStrategy;
            m_qbBrowserLogger = qbBrowserLogger;
        }

        /// <summary>
        /// Single-target types hydrate only the given target; every other type walks controls and
        /// builds a fresh target for each entry, ignoring the targetControlConfig argument.
        /// </summary>
        public bool handleHydrationRequest(ODControlConfig senderControlConfig, ODControlConfig targetControlConfig, KeyValuePair<string, object>[] controls)
        {
            bool hydrationSucceeded = false;
            //Lock hydration for preventing multiple hydration from happening concurrently
            lock (QBDTODHydrationProvider._singleHydration)
            {
                // The lock object is static, so requests from every provider instance wait in
                // turn, and this start log is written only after the previous hydration has
                // finished.
                ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Starting hydration for Message Type = {0} for Sender = {1}", m_messageType.ToString(), senderControlConfig.ToString()), false, true);
                try
                {
                    if (m_messageType == MessageType.HYDRATE_ONE || m_messageType == MessageType.HYDRATE_ONE_WITHPROVIDEDURL)
                    {
                        // The result is true only when the strategy's doHydration succeeds for
                        // this one target.
                        if (!m_hydratorStrategy.doHydration(senderControlConfig, targetControlConfig))
                        {
                            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Failed to do hydration HYDRATE_ONE for Target = {0}", targetControlConfig.ToString()), true, true);

                        }
                        else
                        {
                            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Completed hydration HYDRATE_ONE for Target = {0}", targetControlConfig.ToString()), false, true);
                            hydrationSucceeded = true;
                        }
                    }
                    else
                    {
                        // A null controls array throws here and is caught below, which gives
                        // false.
                        foreach (var control in controls)
                        {
                            // The key is used as the instance id, as in initializeControlConfigs,
                            // and the pair's value is ignored.
                            targetControlConfig = new ODControlConfig(control.Key, m_qbBrowserLogger);

                            // Only HYDRATE_ALL_BUT_SENDER skips the sender before initialization;
                            // HYDRATE_ALL and LOGIN_AND_HYDRATE keep it in the loop.
                            if ((m_messageType == MessageType.HYDRATE_ALL_BUT_SENDER) && senderControlConfig.isSameControl(targetControlConfig))
                            {
                                m_qbBrowserLogger.Debug(string.Format("Ignoring Instance {0} since it is matching sender",targetControlConfig.ToString()));
                                continue;
                            }
                            
                            // Every outcome inside this branch ends in continue, so the log below
                            // runs only when initialization returns false.
                            if (m_hydratorStrategy.initializeHydratorConfigForControl(ref targetControlConfig))
                            {
                                m_qbBrowserLogger.Debug(string.Format("Initialized target control {0} ", targetControlConfig.ToString()));
                                // A None hydrator is skipped without calling doHydration.
                                if (targetControlConfig.isNoneHydrator())
                                {
                                    ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Not ODHydrating. Reason:None-Hydrator. No OD Hydration due to None Hydrator for Target = {0}", targetControlConfig.ToString()), false, true);
                                    continue;
                                }
                                else
                                {
                                    // A failed doHydration is only logged, and the loop goes on to
                                    // the next control.
                                    if(!m_hydratorStrategy.doHydration(senderControlConfig, targetControlConfig))
                                    {
                                        ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Failed to do hydration for Target = {0}", targetControlConfig.ToString()), true, true);
                                    }
                                    else
                                    {
                                        ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Completed hydration for Target = {0}", targetControlConfig.ToString()), false, true);
                                    }
                                        continue;
                                }
                            }
                            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Not ODHydrating. Reason:Control-Initialization. Unable to initialize control {0} ", targetControlConfig.ToString()), true, true);                            
                        }
                        // Set once the loop finishes, whatever happened for each control; only an
                        // exception keeps it false.
                        hydrationSucceeded = true;
                    }
                }
                catch (Exception e)
                {
                    // An exception ends the whole request, and controls not yet visited are not
                    // hydrated.
                    ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Not ODHydrating. Reason:Exception. Exception occured in handleHydrationRequest. Sender Control = {0}, Target Control = {1}, Exception = {2} ", senderControlConfig.ToString(), targetControlConfig.ToString(), e.ToString()), true, true);
                }
            }
            return hydrationSucceeded;
        }
        /// <summary>
        /// Checks the raw ids: HYDRATE_ALL accepts anything, HYDRATE_ALL_BUT_SENDER and
        /// LOGIN_AND_HYDRATE need a sender, and single-target types need both. HYDRATE_ONE with
        /// sender "a" and an empty target gives false, and an unlisted type gives false with an
        /// error log.
        /// </summary>
        private bool areValidControlsForMessageType(string senderInstanceId, string targetInstanceId)
        {
            bool retVal = false;
            switch (m_messageType)
            {

                case MessageType.HYDRATE_ALL_BUT_SENDER:
                    {
                        retVal = !string.IsNullOrEmpty(senderInstanceId);
                        break;
                    }
                case MessageType.HYDRATE_ONE:
                case MessageType.HYDRATE_ONE_WITHPROVIDEDURL:
                    {
                        retVal = !string.IsNullOrEmpty(senderInstanceId) && !string.IsNullOrEmpty(targetInstanceId);
                        break;
                    }
                case MessageType.LOGIN_AND_HYDRATE:
                    {
                        retVal = !string.IsNullOrEmpty(senderInstanceId);
                        break;
                    }
                case MessageType.HYDRATE_ALL:
                    {
                        retVal = true;
                        break;
                    }
                default:
                    {
                        m_qbBrowserLogger.Error("Control Validation is not available for this message type");
                        break;
                    }
            }
            return retVal;
        }
        /// <summary>
        /// Fills both ref configs and returns true only if every config it built was initialized by
        /// the strategy; on false the sender config may already be set.
        /// </summary>
        private bool initializeControlConfigs(string senderInstanceId, string targetInstanceId, ref ODControlConfig senderControlConfig, ref ODControlConfig targetControlConfig)
        {
            bool isInitializationCompleted = false;
            if (areValidControlsForMessageType(senderInstanceId, targetInstanceId))
            {
                senderControlConfig = new ODControlConfig(senderInstanceId, m_qbBrowserLogger);
                // HYDRATE_ALL skips sender initialization because its strategy path compares
                // targets with the message, not with the sender.
                isInitializationCompleted = (m_messageType == MessageType.HYDRATE_ALL) || m_hydratorStrategy.initializeHydratorConfigForControl(ref senderControlConfig);

                if (isInitializationCompleted)
                {
                    // The target stays null unless the type is LOGIN_AND_HYDRATE or a non-empty
                    // target id was given, e.g. HYDRATE_ALL with no target.
                    targetControlConfig = null;
                    if (m_messageType == MessageType.LOGIN_AND_HYDRATE)
                    {
                        // LOGIN_AND_HYDRATE falls back to the sender id, so sender "s" with an
                        // empty target makes the target config for "s".
                        targetControlConfig = new ODControlConfig(string.IsNullOrEmpty(targetInstanceId) ? senderInstanceId : targetInstanceId, m_qbBrowserLogger);
                    }
                    else if (!string.IsNullOrEmpty(targetInstanceId))
                    {
                        targetControlConfig = new ODControlConfig(targetInstanceId, m_qbBrowserLogger);
                    }

                    if(targetControlConfig != null)
                    {
                        // The target's result replaces the sender's, which is known to be true at
                        // this point.
                        isInitializationCompleted = m_hydratorStrategy.initializeHydratorConfigForControl(ref targetControlConfig);
                        if(!isInitializationCompleted)
                        {
                            m_qbBrowserLogger.Error(string.Format("Failed to initialize Config for target = {0}", targetInstanceId));
                        }
                    }
                }
                else
                {
                    // A sender failure skips target setup entirely.
                    m_qbBrowserLogger.Error(string.Format("Failed to initialize Config for sender = {0}", senderInstanceId));
                }
            }
            else
            {
                m_qbBrowserLogger.Error("Failed to validate controls for message type");
            }

            return isInitializationCompleted;

        }
        /// <summary>
        /// Synchronous entry point; nothing is hydrated when initialization fails, and the result
        /// is then false.
        /// </summary>
        public bool handleHydrationRequest(string senderInstanceId, string targetInstanceId, KeyValuePair<string, object>[] controls)
        {
            bool hydrationRequestSucceeded = false;
            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Received handleHydrationRequest for OD Hydration", false, true);
            try
            {
                ODControlConfig senderControlConfig = null;
                ODControlConfig targetControlConfig = null;
                if (initializeControlConfigs(senderInstanceId, targetInstanceId, ref senderControlConfig, ref targetControlConfig))
                {
                    hydrationRequestSucceeded = handleHydrationRequest(senderControlConfig, targetControlConfig, controls);

                    if (hydrationRequestSucceeded)
                    {
                        ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Succeeded in handleHydrationRequest for OD Hydration", false, true);
                    }
                    else
                    {
                        ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Failed in handleHydrationRequest for OD Hydration", true, true);
                    }
                }                
            }
            catch (Exception e)
            {
               string message = string.Format("Exception occured in handleHydrationRequest. SenderID = {0}, TargetID = {1}, Exception = {2}", senderInstanceId, targetInstanceId, e.ToString());
               ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, message, true, true);
            }
            return hydrationRequestSucceeded;
        }
        /// <summary>
        /// Initialization runs on the caller's thread before the first await, and only the locked
        /// hydration moves to a thread-pool task, whose bool result is discarded. No try/catch
        /// wraps initialization here, so its exceptions surface through the returned task.
        /// </summary>
        public async Task handleHydrationRequestAsync(string senderInstanceId, string targetInstanceId, KeyValuePair<string, object>[] controls)
        {
            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Received handleHydrationRequestAsync for OD Hydration", false, true);
            //Making all hydration async
            ODControlConfig senderControlConfig = null;
            ODControlConfig targetControlConfig = null;
            if (initializeControlConfigs(senderInstanceId, targetInstanceId, ref senderControlConfig, ref targetControlConfig))
            {
                await Task.Run(() => { handleHydrationRequest(senderControlConfig, targetControlConfig, controls); });
            }
        }

        /// <summary>
        /// Authenticates the target config built by initializeControlConfigs; the base strategy
        /// always returns false, so this succeeds only with a strategy that overrides
        /// authenticateOD.
        /// </summary>
        public bool handleODAuthenticationRequest(string senderInstanceId, string targetInstanceId)
        {
            bool retVal = false;
            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Received handleODAuthenticationRequest for OD Hydration", false, true);
            try
            {
                ODControlConfig senderControlConfig = null;
                ODControlConfig targetControlConfig = null;
                if (initializeControlConfigs(senderInstanceId, targetInstanceId, ref senderControlConfig, ref targetControlConfig))
                {
                    // With LOGIN_AND_HYDRATE the target is never null here, because it defaults to
                    // the sender.
                    retVal = m_hydratorStrategy.authenticateOD(targetControlConfig);

                    if (retVal)
                    {
                        ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Succeeded in handleODAuthenticationRequest for OD Hydration", false, true);
                    }
                    else
                    {
                        ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, "Failed in handleODAuthenticationRequest for OD Hydration", true, true);
                    }
                }                
            }
            catch (Exception e)
            {
                string message = string.Format("Exception occured in handleODAuthenticationRequest. SenderID = {0}, TargetID = {1}, Exception = {2}", senderInstanceId, targetInstanceId, e.ToString());
                ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, message, true, true);
            }
            return retVal;
        }
    }
}
