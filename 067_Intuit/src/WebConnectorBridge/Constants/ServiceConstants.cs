/*
 * Holds constants shared across the bridge. These include the command names that
 * WebConnectorCommunicator puts in ServiceCommand.Command, and the defaults DCEConfigHelper
 * returns when configuration is missing or unreadable. They also include the configuration key
 * names it looks up and the path pieces used to locate the Web Connector executable and its
 * configuration file.
 */
namespace WebConnectorBridge.Constants
{
    public class ServiceConstants
    {
        /// <summary>
        /// Each value equals its constant name and is sent verbatim as the Command field of the
        /// JSON message.
        /// </summary>
        public const string CreateWssConnectionRequest = "CreateWssConnectionRequest";
        public const string SubscribeAppRequest = "SubscribeAppRequest";
        public const string UnSubscribeAppRequest = "UnSubscribeAppRequest";
        public const string QueryWssConnectionRequest = "QueryWssConnectionRequest";
        public const string TerminateWssConnectionRequest = "TerminateWssConnectionRequest";
        public const string ReconnectWssConnectionRequest = "ReconnectWssConnectionRequest";
        public const string TransferAppRequest = "TransferAppRequest";

        public const string OperationTimedOut = "OperationTimeout";
        public const string CommunicationChannelBusy = "CommunicationChannelBusy";
        public const string SharedMemoryName = "QBWCSharedMemory";

        public const string SignalNameQBDT = "QBWCSharedMemoryQBDT";
        public const string SignalNameWC = "QBWCSharedMemoryWC";

        /// <summary>
        /// Fallback values for DCEConfigHelper. The two timeouts are in seconds, as their getter
        /// names show, and ExeInitTime is passed to TimeSpan.FromSeconds.
        /// </summary>
        public const int SharedMemorySize = 8192;
        public const int SendMsgWaitTimeout = 30;
        public const int LockWaitTimeout = 30;
        public const int ExeInitTime = 10;

        public const string FailureMessage = "Failed to handle Request";

        public const string WC3QBConfigurationDataFileName = "QBConfiguration";
        public const string WC3QBConfigurationDataFilePath = "\\Intuit\\WebConnector 3.0\\Config";
        public const string MachineIdentifierKey = "MachineIdentifier";

        /// <summary>
        /// Shorter limits that QueryWssConnection passes explicitly.
        /// </summary>
        public const int TimerLockWaitTimeout = 1;
        public const int TimerSendMsgWaitTimeout = 3;

        public const string WC3ExeNotRunning = "WC3 exe is not running";
        /// <summary>
        /// Put into the HResult of the error response when QueryWssConnection finds no running
        /// executable.
        /// </summary>
        public const int WC3ExeNotRunningHResult = 0x00000001;

        #region DCE

        /// <summary>
        /// Every DCEConfigHelper lookup starts at this parent key; the keys below are child names
        /// under it.
        /// </summary>
        public const string DCEParentKey = "WC3";
        public const string DCELockWaitTimeout = "LockWaitTimeout";
        public const string DCESendMsgWaitTimeout = "SendMsgWaitTimeout";
        public const string DCEMemorySize = "MemorySize";
        public const string DCEExeInitTime = "ExeInitTime";

        public const string DCEWC3CommonFolderKey = "CommonFolderPath";
        public const string DCEMachineIdentifierKey = "MachineIdentifierFieldName";
        public const string DCEWC3QBConfigurationDataKey = "QBConfigurationData";
        public const string DCEWC3QBConfigurationDataFileName = "QBConfigurationDataFileName";
        public const string DCEWC3QBConfigurationDataFilePathKey = "QBConfigurationDataFilePath";

        #endregion

        /// <summary>
        /// Appended directly to a Common Files folder, which is why it starts with a backslash.
        /// </summary>
        public const string RelativeExePath = "\\Intuit\\FenriVex\\QBWebConnector3.0\\Intuit.QBDT.Webconnector.Application.exe";
        /// <summary>
        /// getWebConnectorExePath uses these as fallbacks when the special-folder lookup throws,
        /// choosing CommonFilesPathX64 on a 64-bit OS.
        /// </summary>
        public const string CommonFilesPathX86 = @"C:\Program Files\Common Files";
        public const string CommonFilesPathX64 = @"C:\Program Files (x86)\Common Files";

        /// <summary>
        /// Substrings that getWebConnectorExePath swaps to move a path into the x86 tree.
        /// </summary>
        public const string ProgramFilesX86 = @"Program Files (x86)";
        public const string ProgramFilesX64 = @"Program Files";
    }
}
