/*
 * Reads Web Connector settings from ConfigEngine under the WC3 parent key. It falls back to
 * ServiceConstants defaults when a value is missing, unparsable or empty, or when the lookup
 * throws. Numeric getters parse with int.TryParse, and string getters accept any non-empty value.
 * Exceptions from a lookup are logged and replaced by the default rather than thrown to the
 * caller.
 */
using System;
using ManagedConfigEngine;
using ManagedCommon.Exceptions;
using ManagedCommon.Utils.Tracing;
using System.IO;
using WebConnectorBridge.Constants;


namespace WebConnectorBridge
{
    public class DCEConfigHelper
    {
        /// <summary>
        /// A config value of 45 yields 45, while a missing, empty or non-numeric value such as abc
        /// yields 30 from ServiceConstants.LockWaitTimeout. TryParse accepts zero and negative
        /// numbers, and these are returned unchanged.
        /// </summary>
        public static int GetLockWaitTimeoutInSeconds()
        {
            int lockWaitTimeout;
            try
            {
                string timeout = ConfigEngine.Instance.GetValue(ServiceConstants.DCEParentKey, ServiceConstants.DCELockWaitTimeout);
                if (!int.TryParse(timeout, out lockWaitTimeout))
                {
                    lockWaitTimeout = ServiceConstants.LockWaitTimeout;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("WC_3_0_ERROR : Exception while reading Lock wait timeout from dce file:" + e.Message);
                lockWaitTimeout = ServiceConstants.LockWaitTimeout;
            }

            return lockWaitTimeout;
        }

        /// <summary>
        /// Same parse-or-default pattern, defaulting to 8192; any integer that parses is returned
        /// as parsed.
        /// </summary>
        public static int GetMemorySize()
        {
            int memorySize;
            try
            {
                string memory = ConfigEngine.Instance.GetValue(ServiceConstants.DCEParentKey, ServiceConstants.DCEMemorySize);
                if (!int.TryParse(memory, out memorySize))
                {
                    memorySize = ServiceConstants.SharedMemorySize;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("WC_3_0_ERROR : Exception while reading memory size from dce file:" + e.Message);
                memorySize = ServiceConstants.SharedMemorySize;
            }

            return memorySize;
        }

        /// <summary>
        /// Same parse-or-default pattern, with 30 as the default.
        /// </summary>
        public static int GetSendMsgWaitTimeoutInSeconds()
        {
            int sendMsgWaitTimeout;
            try
            {
                string timeout = ConfigEngine.Instance.GetValue(ServiceConstants.DCEParentKey, ServiceConstants.DCESendMsgWaitTimeout);
                if (!int.TryParse(timeout, out sendMsgWaitTimeout))
                {
                    sendMsgWaitTimeout = ServiceConstants.SendMsgWaitTimeout;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("WC_3_0_ERROR : Exception while reading sendmessage timeout from dce file:" + e.Message);
                sendMsgWaitTimeout = ServiceConstants.SendMsgWaitTimeout;
            }

            return sendMsgWaitTimeout;
        }

        /// <summary>
        /// Uses a configured folder under the system drive root when one is set; otherwise builds
        /// the path under CommonApplicationData.
        /// </summary>
        public static string GetWC3QBConfigurationDataFilePath()
        {
            string dceFolderPath = string.Empty;
            try
            {
                dceFolderPath = ConfigEngine.Instance.GetValue(
                    ServiceConstants.DCEParentKey,
                    ServiceConstants.DCEWC3QBConfigurationDataKey,
                    ServiceConstants.DCEWC3QBConfigurationDataFilePathKey
                    );

                // logically this is over kill as it goes directly above, but one day we might want it, so changing a dce should work
                if (!string.IsNullOrEmpty(dceFolderPath))
                {
                    // Example: a SystemDirectory of C:\Windows\system32 gives the root C:\, so a
                    // folder of Data\WC3 with the default file name yields
                    // C:\Data\WC3\QBConfiguration. A folder value starting with a backslash counts
                    // as rooted, and Path.Combine then drops the drive root.
                    return Path.Combine(
                        Path.GetPathRoot(Environment.SystemDirectory),
                        dceFolderPath,
                        GetWC3QBConfigurationDataFileName()
                        );
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format("WC_3_0_ERROR : Exception while GetWC3QBConfigurationDataFilePath : {0}",
                    e.Message
                    ));
            }

            // Reached when the configured folder is empty or the lookup threw. The constant folder
            // starts with a backslash because it is appended directly, giving for example
            // C:\ProgramData\Intuit\WebConnector 3.0\Config\QBConfiguration.
            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            return string.Format(
                 "{0}{1}\\{2}",
                commonAppDataPath,
                ServiceConstants.WC3QBConfigurationDataFilePath,
                GetWC3QBConfigurationDataFileName()
            );
        }

        /// <summary>
        /// A missing or empty configured name falls back to QBConfiguration; both path branches in
        /// GetWC3QBConfigurationDataFilePath call this.
        /// </summary>
        public static string GetWC3QBConfigurationDataFileName()
        {
            try
            {
                string filename = ConfigEngine.Instance.GetValue(
                    ServiceConstants.DCEParentKey,
                    ServiceConstants.DCEWC3QBConfigurationDataKey,
                    ServiceConstants.DCEWC3QBConfigurationDataFileName
                ); ;

                if (!string.IsNullOrEmpty(filename))
                {
                    return filename;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format(
                    "WC_3_0_ERROR : Exception while reading GetWC3QBConfigurationDataFileName from dce file: {0}",
                    e.Message
                    ));
            }

            return ServiceConstants.WC3QBConfigurationDataFileName;
        }

        /// <summary>
        /// Returns the configured field name, or MachineIdentifier when that value is empty or
        /// cannot be read.
        /// </summary>
        public static string GetMachineIdentifierKey()
        {
            try
            {
                string machineKey = ConfigEngine.Instance.GetValue(
                    ServiceConstants.DCEParentKey,
                    ServiceConstants.DCEWC3QBConfigurationDataKey,
                    ServiceConstants.DCEMachineIdentifierKey
                );
                if (!string.IsNullOrEmpty(machineKey))
                {
                    return machineKey;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format(
                    "WC_3_0_ERROR : Exception while reading GetMachineIdentifierKey key from dce file: {0}",
                    e.Message
                    ));
            }

            return ServiceConstants.MachineIdentifierKey;
        }

        /// <summary>
        /// Number of seconds OpenAppAndCreateCommunicationChannel sleeps after starting the
        /// executable; defaults to 10.
        /// </summary>
        public static int GetExeInitTime()
        {
            int exeInitTime;
            try
            {
                string timeout = ConfigEngine.Instance.GetValue(ServiceConstants.DCEParentKey, ServiceConstants.DCEExeInitTime);
                if (!int.TryParse(timeout, out exeInitTime))
                {
                    exeInitTime = ServiceConstants.ExeInitTime;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format("WC_3_0_ERROR : Exception while reading Exe Init time from dce file: {0}", e.Message));
                exeInitTime = ServiceConstants.ExeInitTime;
            }

            return exeInitTime;
        }

    }
}
