/*
 * Adds OD authentication to the standard hydration strategy for LOGIN_AND_HYDRATE requests and
 * hands the work to an ODAuthHelper configured from the message.
 */
using System;

namespace FenriVex.Browser.ODHydrator
{
     class QBDTODLoginHydratorStrategy: QBDTODHydratorStrategy
    {
        public QBDTODLoginHydratorStrategy(string message, MessageType messageType, QBBrowserLogger qbBrowserLogger) : base(message, messageType, qbBrowserLogger)
        {
        }
        public override bool authenticateOD(ODControlConfig targetControlConfig)
        {
            m_qbBrowserLogger.Info(string.Format("Received request to start OD Authentication for Control = {0}", targetControlConfig.ToString()));
            string odAuthHelperConfig = getMessageValue(ODHydratorCommon.ODAuthHelperConfig);
            string odAuthHelperVersion = getMessageValue(ODHydratorCommon.ODAuthHelperVersion);
            bool retVal = false;
            // Proceeds only when the message gives no auth-helper version; any non-empty version
            // is rejected, and the result is false.
            if(string.IsNullOrEmpty(odAuthHelperVersion))
            {
                // The helper receives this strategy, the target control and the config string from
                // the message.
                ODAuthHelper odAuthHelper = new ODAuthHelper(this, m_qbBrowserLogger, targetControlConfig, odAuthHelperConfig);
                try
                {
                    retVal = odAuthHelper.doODAuthentication();
                }
                catch (Exception e)
                {
                    // Exceptions from the helper are logged and turned into false.
                    ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, string.Format("Exception occured during authenticateOD for {0}. Exception = {1}", targetControlConfig.ToString(), e.ToString()), true, true);
                }
            }
            else
            {
                m_qbBrowserLogger.Error(string.Format("AuthHelper Version {0} is not supported", odAuthHelperVersion));
            }

            return retVal;

        }
       

    }
}
