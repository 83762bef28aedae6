/*
 * Applies a downloaded EMV parameter file to the reader. UpdateDevice parses the file and passes
 * its no-fallback AIDs to ProxyToQB. It then steps the reader through the shared EmvProcessor:
 * connect over USB, read device info if missing, start a session, read the CAPK list and write one
 * CAPK for each listed slot. Answers to device calls arrive in a ParameterDownloadEventListener
 * that signals a shared wait handle, and each step checks the recorded state before going on. The
 * listener and API lock are released in finally on every exit.
 */
using Bbpos.BBDevice.ClassicDesktop;
using System;
using System.Collections.Generic;
using System.Threading;


namespace BrareTro.EMVParameterDownload
{
    public class ParameterUpdater
    {
        public EmvProcessor EmvProcessor { get; set; }
        public EMVParameterParser FileParser { get; set; }
        public ProxyToQB QbProxy { get; set; }
        public IEmvLogger Logger { get; set; }

        /// <summary>
        /// Each wait below blocks for at most this long. A timeout is not an error by itself,
        /// because the result is judged from the state read afterwards.
        /// </summary>
        const int WAIT_TIME = 1000 * 6; //6 seconds

        public ParameterUpdater()
        {
            EmvProcessor = EmvProcessor.Instance();
            FileParser = new EMVParameterParser();
            QbProxy = new ProxyToQB();
            Logger = new EmvLogger();
        }

        /// <summary>
        /// Builds a reader summary used only in error messages. A missing key or any other
        /// exception yields an empty string instead of stopping the update.
        /// </summary>
        private string GetFormattedDeviceInfo(Dictionary<string, String> deviceInfoTable)
        {
            string ret = string.Empty;

            try
            {
                ret = string.Format(
                                        "Device information : {{ Serial no: {1}," +
                                        "\r\n                                        BBPOS ID: {2}," +
                                        "\r\n                                        Product ID: {3}," +
                                        "\r\n                                        Vendor ID: {4}," +
                                        "\r\n                                        Firmware version: {5} }}",
                                        0,
                                        deviceInfoTable["serialNumber"],
                                        deviceInfoTable["bID"],
                                        deviceInfoTable["productID"],
                                        deviceInfoTable["vendorID"],
                                        deviceInfoTable["firmwareVersion"]
                                    );

            }
            catch (Exception)
            {

            }
            return ret;
        }

        /*
         * Device will take around 6-7 seconds to do CAPK key update + AID no-fallback flag update.
         * other commands generally take less time, but we should wait for atleast 5 seconds, before checking for response arrived or not
         */
        public virtual UpdateStatus UpdateDevice(string paramFilePath)
        {
            UpdateStatus ret = UpdateStatus.UPDATE_FAILED;
            try
            {
                bool brc = false;

                brc = FileParser.Parse(paramFilePath);
                if (!brc)
                {
                    Logger.Error("Failed to parse EMV parameter update file.");
                    return ret;
                }

                List<String> fallbackDisabledAIDs = FileParser.GetFallbackDisabledAIDs();
                // A null or empty list skips this step. Otherwise the AIDs are joined with commas,
                // so A and B become "A,B", and a failure to store them aborts with UPDATE_FAILED
                // before the reader is touched.
                if (fallbackDisabledAIDs != null && fallbackDisabledAIDs.Count != 0)
                {
                    String aidList = String.Join(",", fallbackDisabledAIDs);
                    brc = QbProxy.SetEMVNoFallbackAIDs(aidList);

                    if (!brc)
                    {
                        Logger.Error("Failed to set fallback indicator.");
                        return ret;
                    }
                }

                // Created unsignaled and shared by every wait below, so each WaitOne returns on
                // the listener's next signal or after WAIT_TIME.
                AutoResetEvent waitFlag = new AutoResetEvent(false);

                //respone for operations happens in ParameterDownloadEventListener, it will set waitflag
                ParameterDownloadEventListener listener = new ParameterDownloadEventListener(waitFlag, EmvProcessor);
                EmvProcessor.RegisterCustomEmvEventsListener(ParameterDownloadEventListener.PARAM_DOWNLOAD_LISTENER, listener);

                // Connecting is the only device call here made without first taking the API lock.
                EmvProcessor.ConnectUsb(EmvOperationType.ParameterDownload);
                waitFlag.WaitOne(WAIT_TIME);
                // Busy is checked before connection, so a busy reader gives DEVICE_BUSY rather
                // than DEVICE_UNAVAILABLE.
                if (listener.IsDeviceBusy)
                {
                    Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                    return UpdateStatus.DEVICE_BUSY;
                }
                if (!EmvProcessor.IsConnected())
                {
                    Logger.Error("Couldn't connect to EMV device.");
                    return UpdateStatus.DEVICE_UNAVAILABLE;
                }

                var deviceInfo = "";

                //Get deviceinfo, if not already available
                if (EmvProcessor.EmvWorkFlowState.DeviceInfo == null || EmvProcessor.EmvWorkFlowState.DeviceInfo.Count == 0)
                {
                    brc = EmvProcessor.GetApiLock(EmvOperationType.ParameterDownload);
                    if (!brc)
                    {
                        Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                        return UpdateStatus.DEVICE_BUSY;
                    }

                    EmvProcessor.getEmvDeviceInfo();
                    waitFlag.WaitOne(WAIT_TIME);
                }

                // If device info is still missing after the wait, the formatter returns an empty
                // string, so only the error messages lose detail.
                deviceInfo = GetFormattedDeviceInfo(EmvProcessor.EmvWorkFlowState.DeviceInfo);

                // The lock is requested again before each device command, and a refusal ends the
                // update with DEVICE_BUSY.
                brc = EmvProcessor.GetApiLock(EmvOperationType.ParameterDownload);
                if (!brc)
                {
                    Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                    return UpdateStatus.DEVICE_BUSY;
                }

                EmvProcessor.InitializeSession();
                waitFlag.WaitOne(WAIT_TIME);

                if (!EmvProcessor.IsSessionInitialized())
                {
                    Logger.Error("Couldn't initialize EMV session." + listener.ErrorMsg + "\n" + deviceInfo);
                    return UpdateStatus.DEVICE_UNAVAILABLE;
                }

                brc = EmvProcessor.GetApiLock(EmvOperationType.ParameterDownload);
                if (!brc)
                {
                    Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                    return UpdateStatus.DEVICE_BUSY;
                }

                EmvProcessor.FetchCAPKList();
                waitFlag.WaitOne(WAIT_TIME);

                // A null CapkList ends the update as UPDATE_FAILED before any key is written.
                if (listener.CapkList == null)
                {
                    Logger.Error("Failed to read CAPK data from EMV device." + listener.ErrorMsg + "\n" + deviceInfo);
                    return UpdateStatus.UPDATE_FAILED;
                }

                // Every slot the reader reported is rewritten. Slots the file has a key for get
                // that key, and all others get the fixed values of the else branch at the same
                // location. A USB disconnect seen by the listener stops the loop with
                // UPDATE_FAILED.
                foreach (CAPK dc in listener.CapkList)
                {
                    if (listener.USBDisconnected)
                    {
                        Logger.Error("Device was disconnected while applying update.");
                        return UpdateStatus.UPDATE_FAILED;
                    }

                    CAPKInfo capkInfo = FileParser.GetCAPK(dc.rid, dc.index);
                    CAPK updatedCAPK = new CAPK();
                    if (capkInfo != null)
                    {
                        Logger.Info(string.Format("CAPK update available for RID : {0}, Index: {1}",
                                                                                    dc.rid, dc.index));
                        updatedCAPK.location = dc.location;
                        updatedCAPK.index = dc.index;
                        updatedCAPK.rid = dc.rid;
                        updatedCAPK.checksum = capkInfo.Checksum;
                        updatedCAPK.modulus = capkInfo.Modulus;
                        updatedCAPK.exponent = capkInfo.Exponent;
                        // Size is the modulus length in bits as four hex digits, reading Modulus
                        // as hex text at two characters per byte. For example, 256 characters give
                        // 128 bytes, which is 1024 bits or "0400"; integer division drops an odd
                        // last character.
                        updatedCAPK.size = (capkInfo.Modulus.Length / 2 * 8).ToString("X4");
                    }
                    else
                    {
                        Logger.Info(string.Format("CAPK update not available for RID : {0}, Index: {1}",
                                                                                    dc.rid, dc.index));
                        updatedCAPK.location = dc.location;
                        updatedCAPK.index = "01";                                       /* Delete key */
                        updatedCAPK.rid = "0000000000";
                        updatedCAPK.modulus = "00";
                        updatedCAPK.exponent = "03";
                        updatedCAPK.checksum = "9289F9BACC19CAAEB62EBB060E2DF0BA82D2EDE2";
                        updatedCAPK.size = "0008";
                    }

                    brc = EmvProcessor.GetApiLock(EmvOperationType.ParameterDownload);
                    if (!brc)
                    {
                        Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                        return UpdateStatus.DEVICE_BUSY;
                    }

                    EmvProcessor.UpdateCapkInfo(updatedCAPK);
                    waitFlag.WaitOne(WAIT_TIME);
                    // Busy after a write stops the loop with DEVICE_BUSY, and keys already written
                    // stay in place.
                    if (listener.IsDeviceBusy)
                    {
                        Logger.Info("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                        return UpdateStatus.DEVICE_BUSY;
                    }
                }
                // The loop does not stop on a failed write; a single CAPKUpdateFailed flag, read
                // after all slots, decides between UPDATE_FAILED and UPDATE_SUCCEEDED.
                ret = listener.CAPKUpdateFailed ? UpdateStatus.UPDATE_FAILED : UpdateStatus.UPDATE_SUCCEEDED;
                if (listener.CAPKUpdateFailed)
                {
                    Logger.Error("Failed to perform a CAPK update.\n" + listener.ErrorMsg + "\n" + deviceInfo);
                }
            }
            catch (Exception ex)
            {
                // Any exception, from parsing or from the device calls, is logged and turned into
                // UPDATE_FAILED.
                Logger.Error(string.Format("Error occured while applying EMV parameter update.{0} ", ex.Message));
                ret = UpdateStatus.UPDATE_FAILED;
            }
            finally
            {
                // This runs on every return above as well, so the download listener is removed and
                // the API lock released even after an early DEVICE_BUSY.
                EmvProcessor.UnregisterCustomEmvEventsListener(ParameterDownloadEventListener.PARAM_DOWNLOAD_LISTENER);
                EmvProcessor.ReleaseApiLock();
            }
            return ret;
        }
    }
}
