/*
 * Bridges the reader's asynchronous callbacks to a thread that waits on a shared AutoResetEvent.
 * Each handled callback records its outcome in a property and then sets the event. After each
 * wake, the waiter reads CapkList, ErrorMsg and the flags to learn what came back. Nothing in this
 * class resets the flags, so they stay set for the listener's lifetime.
 */
using System.Collections.Generic;
using System.Threading;
using Bbpos.BBDevice.ClassicDesktop;

namespace BrareTro.EMVParameterDownload
{
    /// <summary>
    /// Records the reader's answers during a parameter update and signals the waiting updater after each.
    /// </summary>
    public class ParameterDownloadEventListener : EmvEventsListener
    {
        public const string PARAM_DOWNLOAD_LISTENER = "PARAM_DOWNLOAD_LISTENER";

        /// <summary>
        /// An AutoResetEvent releases one waiter per Set. A Set with no waiter stays signalled
        /// until the next wait, so an early callback is not lost, but two Sets before a wait count
        /// as one.
        /// </summary>
        private readonly AutoResetEvent waitFlag;
        private readonly EmvProcessor emvProcessor;

        public bool IsDeviceBusy { get; private set; }
        public string ErrorMsg { get; private set; }
        public List<CAPK> CapkList { get; private set; }
        public bool USBDisconnected { get; private set; }
        public bool CAPKUpdateFailed { get; private set; }

        public ParameterDownloadEventListener(AutoResetEvent waitFlag, EmvProcessor emvProcessor)
        {
            this.waitFlag = waitFlag;
            this.emvProcessor = emvProcessor;
            // Starts empty rather than null, and only onError changes it.
            ErrorMsg = string.Empty;
        }

        /// <summary>
        /// Connecting carries no data; the Set alone tells the waiter to go on.
        /// </summary>
        public override void onUsbConnected(EmvOperationType targetEMVOperation)
        {
            waitFlag.Set();
        }

        public override void onUsbDisconnected()
        {
            USBDisconnected = true;
            waitFlag.Set();
        }

        public override void onError(Error errorState, string errorMessage, EmvOperationType targetEMVOperation)
        {
            // Only Device_BUSY sets this flag, while every error, busy or not, replaces ErrorMsg.
            if (errorState == Error.Device_BUSY)
            {
                IsDeviceBusy = true;
            }
            ErrorMsg = errorMessage;
            waitFlag.Set();
        }

        public override void onSessionInitialized(EmvOperationType targetEMVOperation)
        {
            waitFlag.Set();
        }

        public override void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable)
        {
            waitFlag.Set();
        }

        public override void onReturnCAPKList(List<CAPK> capkList)
        {
            // The reader's list is kept as given, so a null from the reader leaves CapkList null.
            CapkList = capkList;
            waitFlag.Set();
        }

        public override void onReturnUpdateCAPKResult(bool isSuccess)
        {
            // A later success never clears an earlier failure, so after several updates the flag
            // shows whether any of them failed.
            if (!isSuccess)
            {
                CAPKUpdateFailed = true;
            }
            waitFlag.Set();
        }
    }
}
