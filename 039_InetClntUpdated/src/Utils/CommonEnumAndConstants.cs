/*
 * Holds constants and enumerations shared across the client: application, sub-application and
 * platform identifiers, setup and reply status codes, the QFError codes that transaction methods
 * return and write into part headers, and buffer sizes and a timeout. Most enums rely on implicit
 * numbering, so a member's position decides its value, and reordering or inserting members changes
 * the numbers other code stores and compares.
 */
using System.IO;

namespace InetClntUpdated.Utils
{
    public static class CommonEnumAndConstants
    {
        // File names and
        // Directory names
        public const int QFDIRNAMELEN = 256;
        public const int QFFILENAMELEN = 25;

        // Enumerated types
        public enum QFAppID
        {
            /// <summary>
            /// Members without an initializer take the previous value plus one, so inserting or
            /// reordering members here shifts every later implicit value.
            /// </summary>
            QFNoAppID = 0,
            QFQuicken, // US Releases
            QFFenriVex,
            QFTurboTax,
            QFQuickenMac, // US Mac

            // International edition quicken
            QFQuickenGermany,   // Deutschland
            QFQuickenUK,        // United Kingdom
            QFQuickenFrance,    // French
            QFQuickenFrCanada,  // French Canadian QuickenFrCanada
            QFQuickenAustralia, // Australian products

            // International editions QuickTax
            QFTurboTaxPer,  //   Personal Canada
            QFTurboTaxPro,  //   Professional Canada
            QFTurboTaxBus,  //   Business Canada
            QFTurboTaxBpm,  //   Business Partnership Manager  Canada
            QFTurboTaxMpc,  //   Multi Province Canada
            // International editions Qbooks
            QFFenriVexCanada,
            QFFenriVexUK,
            QFQBPayrollOnl,
            QFTurboTaxHBC,
            QFTurboTaxHBD,

            QFTurboTaxGermanyPer,
            QFTurboTaxGermanyMpc,
            QFQuickTaxCanada,       // Personal Canada
            QFQuickTaxFrCanada,
            QFQuickTaxProT1Canada,  // Professional T1 Canada
            QFQuickTaxProT1FrCanada,// Professional T1 FR Canada
            QFQuickTaxProT2Canada,  // Professional T2 Canada
            QFTurboTaxProPM,
            QFTurboTaxProFAM,
            QFTurboTaxPLT,
            QFFenriVexClBiz,
            QFQuickWillEn,
            QFFenriVexAustralia,
            QFTrackerCanada,
            QFTrackerFrCanada,
            QFTrackerUK,
            QFFenriVexCanadaFrench,   // The French Edition of Canadian FenriVex

            // New product
            QFCustomerManager = 37,
            QFTaxAnalyzerEn = 38,
            QFCustomerManagerCanada = 39,
            QFCustomerManagerCanadaFrench = 40,
            QFCustomerManagerUK,
            QFCustomerManagerClBiz,
            QF_APPID_FIDIR
        };

        /// <summary>
        /// Sub-application ids, held as QFSubAppID in SQFDataHeader and passed to
        /// PassTransactionInfo.
        /// </summary>
        public enum QFSubAppID
        {
            QFNoSubAppID = 0,

            /// <summary>
            /// Values come in groups: this run covers 1 to 11, and the explicit values 20, 40, 50,
            /// 60 and 70 start the later groups, the member after 50 taking 51.
            /// </summary>
            QFQuickenCore = 1,
            QFQuickenDeluxe,
            QFQuickenOEM,       // OEM version with no help at all
            QFQuickenCoreCDROM, // ODEM CD ROM version
            QFQuickenHomeBusinessCD,
            QFQuickenHomeBusinessFloppy,
            QFQuickenDeluxeFloppy,
            QFQuickenTrialCD,
            QFQuickenTrialDL,
            QFQuickenFITrial,
            QFQuickenPremier,
            QFFenriVexCore = 20,
            QFFenriVexVersion1 = 21,
            QFFenriVexVersion2,
            QFFenriVexVersion3,
            QFFenriVexVersion4,
            QFFenriVexVersion5,
            QFDEQuickenRegular = 40,
            QFDEQuickenDeluxe = 41,
            QFDEQuickenSE = 42,
            QFDEQuickenGenericBank = 43,
            QFDEQuickenGermanBank = 44,
            QFUKQuickenDeluxe = 50,
            QFUKQuickenCore,
            QFFRQuickenDeluxe = 60,
            QFFRQuickenCore = 61,
            QFCustomerManagerCore = 70,
            QFCustomerManagerAE = 71,
            /// <summary>
            /// An alias of 0, so two names share the value and Enum.ToString on 0 may return either
            /// name.
            /// </summary>
            QF_SUBAPPID_DEFAULT = QFNoSubAppID
        };

        public enum QFPlatformID
        {
            QFNoPlatform = 0,

            QFWin16 = 1,    // win 3.1 platform
            QFWin32,        // win95/NT
            QFWin64,        // win64
            QFMac,          // macs
            /// <summary>
            /// Implicitly 5, following QFMac at 4.
            /// </summary>
            QF_PLATFID_IOS_SIMULATOR
        };

        /// <summary>
        /// Codes are zero or negative; any other integer cast to this type names no member.
        /// </summary>
        public enum OLBSetupError
        {
            OLBSetupError_OK = 0,

            OLBSetupErrorNotImplemented = -3,

            OLBErrorUpdateFIDIR = -37

        };

        /// <summary>
        /// Values are explicit and not in ascending order; 0, the default of an unset field of this
        /// type, matches no member.
        /// </summary>
        public enum updReplyStatus
        {
            UpdReplyStatusDelete = 100,
            UpdReplyStatusNew = 110,
            UpdReplyStatusUpdate = 117,
            UpdReplyStatusSame = 115
        }
        public enum QFError
        {
            /// <summary>
            /// ZQFTransactionPart writes these as five-digit numbers into part headers and GetError
            /// casts them back, so member order fixes the codes: ICNoError is 0 and each later line
            /// adds one, up to IniFileWriteError at 98.
            /// </summary>
            ICNoError = 0,
            ICError,
            ICNoMemory,
            ICUserCancelled,
            ICInternalError,
            ICInterfaceFailure,
            ICFileIOError,
            ICInvalidHandleError,
            ICInitiateInProgress,
            ICInvalidArgument,
            ICTempFileNameFailed,
            ICMalformedUrl,
            ICErrorCodeMessageStringNotFound,
            ICFailedLCIDDetect,
            ICLCIDDetectAmbiguous,
            ICInstallPathDetectionFailed,
            ICInputBufferTooSmall,
            ICVerifyDeferred,
            ICWrongWinInetVersion,
            ICFailedToGetWinInetFileVersion,
            ICWinInetProcedureNULL,
            ICUnexpectedCOMConcurrencyMode,
            ICFailedToInitializeCOM,
            ICWinAppFailure,
            ICErrorCodeUnknownSubsystem,
            ICCannotCallInternalInitialize,
            ICFailToOpenLogFile,
            ICNotInitialized,
            ICIncompleteDownload,
            ICTimeoutWaitingToAcquireMutexForLogging,
            ICRequiredCertsNotFound,
            ICTimeoutWaitingToAcquireMutexForLoggingMask,
            ICFailedToConvertShortToLongDirName,
            ICFailedToGetCurrentLogSettings,
            ICFailedToTemporarilyTurnOnLogging,
            ICFailedToTurnLoggingBackOn,
            ICFailedToTurnLoggingBackOff,
            ICFailedToRetrieveLogfileName,
            ICFailedToRetrieveLogfileSize,
            ICFailedToRetrieveLogfileContents,
            ICAdminRightsRequired,
            ICSystemOffline,
            ICFailedToConnect,
            ICFailedToConnectUsingAOL,
            ICAutoDialFailed,
            ICOSExceptionCaught,
            ICSetupCurrentlyRunning,
            ICSetupNeedAnIsp,
            ICSetupNoInternetAccess,
            ICFileNotFound,
            ICIspReferralFolderNotFound,
            ICIspReferralFolderBadStructure,
            ICBadIspManifestFile,
            ICNeedsInternetSetup,
            ICUnsupportedConnectoidType,
            ICCouldNotCloseAOLConnection,
            ICCouldNotHangupAutoDialConnection,
            ICFailedToGetEncryptionStrength,
            ICEncryptionStrengthTooLow,
            ICConnectoidDeviceNotAvailable,
            ICCouldNotDisconnect,
            ICSetupDunNeeded,
            ICInvalidBufferSize,
            ICServerConnectionFailedOverride,
            ICCertificateExpiredOverride,
            ICDNSFailureOverride,
            ICConnectionResetOverride,
            ICObjectNotFoundOverride,
            ICInternalServerErrorOverride,
            ICRequestForbiddenOverride,
            ICOperationTimedOutOverride,
            ICSignatureVerificationFailureOverride,
            ICUnrecognizedServerResponseOverride,
            ICAbnormalTerminationOverride,
            ICHTTPInvalidSyntaxOverride,
            ICGatewayTimeoutOverride,
            ICProxyAuthRequiredOverride,
            QFFileWriteErr,
            QFFileReadErr,
            QFFileSeekErr,
            QFTooManyParts,
            QFTransTooBig,
            QFNumberTooBig,
            QFInvalidSummaryVer,
            QFInvalidHeaderChunkVer,
            QFNoMoreParts,
            QFInvalidReplyType,
            CantFindUrlForType,
            BadUrlOrCgi,
            FileReadOnly,
            InvalidParameter,
            InvalidObjectState,
            DataHeaderSmallerThanExpected,
            DataRecordSmallerThanExpected,
            DestinationPath,
            AuthenticationError,
            NoSignature,
            NoFilesToUpdate,
            IniFileWriteError,

            // The same codes under the names the FI-directory update (InetClntWrapper) uses
            ERR_OK = ICNoError,
            ERR_INVALIDARG = ICInvalidArgument,
            ERR_BAD_ARGS = InvalidParameter,
            ERR_FILE_WRITEACCESSFAIL = FileReadOnly,
            ERR_FILE_READFAIL = QFFileReadErr,
            ERR_FILE_WRITEFAIL = QFFileWriteErr,
            ERR_BAD_FILENAME = IniFileWriteError + 1,
            ERR_RECV
        }

        /// <summary>
        /// In milliseconds, the unit ICSendPostData applies to its timeout parameter.
        /// </summary>
        public const int timeout = 30000;   // 30 Seconds

        public const int byteBufferLength = 1000;
        /// <summary>
        /// Same 40000 as the chunk buffer in ICSendPostData, which uses its own literal, so
        /// changing this value does not change that loop.
        /// </summary>
        public const int responseDataChunkSize = 40000;
        public const int bufferSizeForReading = 2048;
        public const char delimiter = '#';


    }
}
