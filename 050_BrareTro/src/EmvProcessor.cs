/*
 * Connects the application to a card-reader SDK controller and relays the SDK's events. Outbound
 * methods take a single-slot API lock, configure the reader and start the USB, session,
 * device-info, card-check and EMV transaction steps. The SDK answers by calling the on* methods
 * here, which record progress in EmvWorkFlowState and rebuild TLV strings and a JSON-style
 * CardData summary from the tag maps the reader returns. They also forward the events to the
 * registered listener collection. EmvWorkFlowState must exist before callbacks arrive, so
 * ConnectUsb, InitializeSession or getEmvDeviceInfo comes first. The lock taken by ConnectUsb or
 * StartEmv is freed by a transaction result, a USB disconnect, a check-card cancel, or any error
 * other than "already connected".
 */
using ManagedCommon.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TaskQueue.Common;
using System.Diagnostics;
namespace BrareTro
{
    using BBDeviceControllerListener = Bbpos.BBDevice.ClassicDesktop.BBDeviceControllerListener;
    using BBDeviceController = Bbpos.BBDevice.ClassicDesktop.BBDeviceController;
    using TransactionType = Bbpos.BBDevice.ClassicDesktop.TransactionType;
    using CheckCardResult = Bbpos.BBDevice.ClassicDesktop.CheckCardResult;
    using EmvOption = Bbpos.BBDevice.ClassicDesktop.EmvOption;
    using TransactionResult = Bbpos.BBDevice.ClassicDesktop.TransactionResult;
    using DisplayText = Bbpos.BBDevice.ClassicDesktop.DisplayText;
    using Error = Bbpos.BBDevice.ClassicDesktop.Error;
    using ConnectionMode = Bbpos.BBDevice.ClassicDesktop.ConnectionMode;
    using CheckCardMode = Bbpos.BBDevice.ClassicDesktop.CheckCardMode;
    using CAPK = Bbpos.BBDevice.ClassicDesktop.CAPK;
    using PinEntryResult = Bbpos.BBDevice.ClassicDesktop.PinEntryResult;
    using PrintResult = Bbpos.BBDevice.ClassicDesktop.PrintResult;
    using SessionError = Bbpos.BBDevice.ClassicDesktop.SessionError;
    using VASResult = Bbpos.BBDevice.ClassicDesktop.VASResult;
    using PinEntrySource = Bbpos.BBDevice.ClassicDesktop.PinEntrySource;
    using TerminalSettingStatus = Bbpos.BBDevice.ClassicDesktop.TerminalSettingStatus;
    using AccountSelectionResult = Bbpos.BBDevice.ClassicDesktop.AccountSelectionResult;
    using ContactlessStatus = Bbpos.BBDevice.ClassicDesktop.ContactlessStatus;
    using ContactlessStatusTone = Bbpos.BBDevice.ClassicDesktop.ContactlessStatusTone;
    using DisplayPromptResult = Bbpos.BBDevice.ClassicDesktop.DisplayPromptResult;
    using FunctionKey = Bbpos.BBDevice.ClassicDesktop.FunctionKey;
    using BatteryStatus = Bbpos.BBDevice.ClassicDesktop.BatteryStatus;
    using PowerSource = Bbpos.BBDevice.ClassicDesktop.PowerSource;
    using DeviceResetReason = Bbpos.BBDevice.ClassicDesktop.DeviceResetReason;
    using NfcDetectCardResult = Bbpos.BBDevice.ClassicDesktop.NfcDetectCardResult;
    using AmountInputType = Bbpos.BBDevice.ClassicDesktop.AmountInputType;
    using PhoneEntryResult = Bbpos.BBDevice.ClassicDesktop.PhoneEntryResult;
    using CurrencyCharacter = Bbpos.BBDevice.ClassicDesktop.CurrencyCharacter;

    /// <summary>
    /// Implements the SDK listener interface, so this object is the one whose on* methods the
    /// controller invokes; the constructor is protected, so code outside subclasses obtains it
    /// through Instance.
    /// </summary>
    public class EmvProcessor : BBDeviceControllerListener
    {
        /// <summary>
        /// Controller that every outbound call goes through; SetDeviceController can replace it
        /// after construction, and later calls then go to the replacement.
        /// </summary>
        private BBDeviceController _wisePadController;
        public IEmvLogger Logger { get; set; }
        /// <summary>
        /// Holds status, check-card result, transaction result, errors and device info for the
        /// current flow. ConnectUsb and getEmvDeviceInfo replace it with a new object, and
        /// InitializeSession does so only when no session exists. It is null until one of them
        /// runs.
        /// </summary>
        public EmvState EmvWorkFlowState { get; set; }
        /// <summary>
        /// Created only by ConnectUsb; onUsbConnected and onError write its Mode, so they need it
        /// to exist.
        /// </summary>
        public EmvConnectionMode EmvConnectionModeState { get; set; }
        /// <summary>
        /// Sent as transactionType when the device asks for the amount; Instance resets it to GOODS
        /// on every call.
        /// </summary>
        public TransactionType EmvTransactionType { get; set; }
        /// <summary>
        /// JSON-style card summary rebuilt by onReturnCheckCardResult (ReadMode 0) and
        /// onRequestOnlineProcess (ReadMode 1); ConnectUsb and StartEmv clear it.
        /// </summary>
        public string CardData { get; set; }
        /// <summary>
        /// TLV built from the filtered tags in onReturnBatchData; ConnectUsb and
        /// SendOnlineProcessResult clear it, so after an online result it only holds what the next
        /// batch callback produces.
        /// </summary>
        private string m_sBatchData { get; set; }

        /// <summary>
        /// Card-entry mode sent with StartEmv and copied into new workflow states; it stays
        /// swipe/insert until onReturnDeviceInfo recomputes it from the device's NFC flag and a
        /// feature switch.
        /// </summary>
        private CheckCardMode CheckCardMode = CheckCardMode.SWIPE_INSERT_ONLY;
        /// <summary>
        /// Each step timeout is passed to the SDK as a decimal string in StartEmv, for example
        /// "120".
        /// </summary>
        private const int CheckCardTimeout = 120;
        private const int SetAmountTimeout = 120;
        private const int SelectAppTimeout = 120;
        private const int FinalConfirmTimeout = 120;
        private const int OnlineProcessTimeout = 120;
        private const int PinEntryTimeout = 120;

        /// <summary>
        /// Sent unchanged as the currencyCode entry when the device asks for the amount.
        /// </summary>
        private const string CURRENCY_CODE_DOLLAR = "840";
        private const bool IsDisplayText = true;

        /// <summary>
        /// Amount captured by StartEmv and handed to the device only later, when onRequestSetAmount
        /// fires.
        /// </summary>
        private string m_sAmount;
        /// <summary>
        /// Passed as currencyCharacters with the amount; as a public field it can be replaced by
        /// callers before the amount request arrives.
        /// </summary>
        public CurrencyCharacter[] CurrencyCharacters = new CurrencyCharacter[] { CurrencyCharacter.MINOR_UNIT_1, };

        /// <summary>
        /// Operation that currently owns the API lock, or None when idle; connect, session and
        /// error events pass it to listeners so they can tell which flow an event belongs to.
        /// </summary>
        protected EmvOperationType _inProgressEmvOperation;

        /// <summary>
        /// Cached answer of the last device-presence query; isDeviceHere resets it to false and
        /// onDeviceHere fills it in later.
        /// </summary>
        private bool _isDeviceHere;
        /// <summary>
        /// Milliseconds GetApiLock waits for the semaphore before the caller reports the device as
        /// busy.
        /// </summary>
        private static readonly int OPERATION_TIMEOUT = 5000;

        private EmvEventsListenersCollection _emvEventlListenerCollection;
        /// <summary>
        /// One-count semaphore, so at most one operation owns the device at a time; calling Release
        /// while it is already free throws inside Release.
        /// </summary>
        private Semaphore _apiExecuteLock;
        /// <summary>
        /// Vendor token fetched by InitializeSession and reused for later sessions once it is
        /// non-empty.
        /// </summary>
        private string _sessionToken;

        /// <summary>
        /// Fields start as empty strings or None, so the getters return empty values before any
        /// card is read. EmvWorkFlowState and EmvConnectionModeState are not created here, so
        /// callbacks that touch them need ConnectUsb, InitializeSession or getEmvDeviceInfo to have
        /// run first.
        /// </summary>
        protected EmvProcessor()
        {
            // The controller is obtained with this object as its listener, which is how the SDK's
            // callbacks reach the on* methods of this class.
            _wisePadController = BBDeviceController.getInstance(this);
            m_sAmount = string.Empty;
            CardData = string.Empty;
            CheckCardMode = CheckCardMode.SWIPE_INSERT_ONLY;
            m_sBatchData = string.Empty;
            _isDeviceHere = false;
            _emvEventlListenerCollection = new EmvEventsListenersCollection();
            Logger = new EmvLogger();
            _apiExecuteLock = new Semaphore(1, 1);
            _inProgressEmvOperation = EmvOperationType.None;
            _sessionToken = string.Empty;
        }

        /// <summary>
        /// Single shared processor, created on the first Instance call.
        /// </summary>
        private static EmvProcessor _emvProcessor = null;
        public static EmvProcessor Instance()
        {
            if (_emvProcessor == null)
            {
                _emvProcessor = new EmvProcessor();
            }
            // Every Instance call resets the transaction type to GOODS. A different type must
            // therefore be set after the last Instance call and before onRequestSetAmount reads
            // it.
            _emvProcessor.EmvTransactionType = TransactionType.GOODS;
            return _emvProcessor;
        }

        public void SetDeviceController(BBDeviceController deviceController)
        {
            _wisePadController = deviceController;
        }

        /// <summary>
        /// Registration is keyed by name, and UnregisterCustomEmvEventsListener removes a listener
        /// by the same name.
        /// </summary>
        public void RegisterCustomEmvEventsListener(string name, EmvEventsListener emvEventsListener)
        {
            _emvEventlListenerCollection.RegisterListener(name, emvEventsListener);
        }

        public void UnregisterCustomEmvEventsListener(string name)
        {
            _emvEventlListenerCollection.UnRegisterListener(name);
        }


        /// <summary>
        /// Starts a fresh USB connection under the lock. The workflow and connection-mode states
        /// are recreated, and cached card, batch and presence data cleared, before startUsb runs,
        /// so the onUsbConnected or onError callback that follows writes into the new objects. The
        /// default operation, PCCP, is the one StartEmv uses, so a later StartEmv in the same flow
        /// passes GetApiLock without waiting.
        /// </summary>
        public void ConnectUsb(EmvOperationType operation = EmvOperationType.PCCP)
        {
            bool gotApiLock = GetApiLock(operation);
            {
                if (!gotApiLock)
                {
                    // Busy is reported through the listeners rather than thrown, tagged with the
                    // operation that asked.
                    _emvEventlListenerCollection.onError(Error.Device_BUSY, "device is busy", operation);
                    return;
                }
                EmvWorkFlowState = new EmvState();
                CardData = string.Empty;
                m_sBatchData = string.Empty;
                _isDeviceHere = false;
                Logger.Info("EMV: USB Connecting...");
                EmvConnectionModeState = new EmvConnectionMode();
                UsbConnect();  // this function call will not be done, if any other task is in progress
            }
        }

        /// <summary>
        /// Virtual so subclasses can replace the SDK call; ConnectUsb reaches the device only
        /// through this method.
        /// </summary>
        public virtual void UsbConnect()
        {
            _wisePadController.startUsb();
        }

        /// <summary>
        /// Leaves the lock alone; it is released when the onUsbDisconnected callback arrives.
        /// </summary>
        public virtual void DisconnectUsb()
        {
            Logger.Info("EMV: USB Disconnecting...");
            _wisePadController.stopUsb();
        }

        /// <summary>
        /// If api returns true, caller can start operation.
        /// If you try to acquire lock while already holding a lock,
        /// upon success, will return true. So caller need to release twice.
        /// </summary>
        /// <returns></returns>
        public virtual bool GetApiLock(EmvOperationType emvOperation)
        {
            // Re-entry is decided by operation type only. Asking again for the operation that
            // already owns the lock returns true without touching the semaphore. Because None is
            // the idle value, a request for None also succeeds at once without locking.
            if (emvOperation == _inProgressEmvOperation)
                return true;

            bool hasLock = false;
            try
            {
                // Waits up to five seconds. On timeout hasLock stays false and the owner is left
                // unchanged, so the caller reports busy.
                hasLock = _apiExecuteLock.WaitOne(OPERATION_TIMEOUT);
                if (hasLock)
                {
                    _inProgressEmvOperation = emvOperation;
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, and the method returns false, the same as on a
                // timeout.
                Logger.Warning("Failed to acquire API lock for EMV operation " + emvOperation.ToString());
            }
            return hasLock;
        }

        public virtual void ReleaseApiLock()
        {
            // The owner is cleared before the release, so the next GetApiLock cannot take the
            // re-entry shortcut for the finished operation.
            _inProgressEmvOperation = EmvOperationType.None;
            try
            {
                // Releasing a semaphore that is already free throws, and the empty catch absorbs
                // it. Calling this when nothing holds the lock, or twice after one acquire,
                // therefore leaves the count at one.
                _apiExecuteLock.Release();
            }
            catch (Exception ex)
            {

            }
        }

        //Function: isDeviceHere
        //Purpose: This function will check if ANY device is connected via both USB or Bluetooth. This function
        //         should be called when one wants to make sure that a device is connected
        //Precondition: None
        //Post Condition: The application will get the isDeviceHere callback, with the value of true or false stored in isHere
        public virtual void isDeviceHere()
        {
            // Reset first, so EMVIsDeviceConnected reports false until the onDeviceHere answer
            // arrives.
            _isDeviceHere = false;
            _wisePadController.isDeviceHere();
        }

        public virtual bool IsSessionInitialized()
        {
            return _wisePadController.isSessionInitialized();
        }

        //Function: InitializeSession
        //Purpose: Initializes the device session with the vendor token, or reports an already initialized session.
        public virtual void InitializeSession()
        {
            // An existing session is reported to listeners at once, with the same status the
            // onSessionInitialized callback sets, and the current workflow state is kept.
            // Otherwise a fresh state carries the current card-check mode, and the SDK answers
            // later through onSessionInitialized or onSessionError.
            if (_wisePadController.isSessionInitialized())
            {
                EmvWorkFlowState.Status = EmvStatus.SessionInitialized;
                _emvEventlListenerCollection.onSessionInitialized(_inProgressEmvOperation);
            }
            else
            {
                EmvWorkFlowState = new EmvState();
                EmvWorkFlowState.CheckCardMode = CheckCardMode;
                // The settings lookup runs only while the cached token is empty, so a non-empty
                // token is fetched once and reused.
                if (_sessionToken == string.Empty)
                {
                        // This token value is used by the BBPOS EMV device to uniquely identify the hardware reader. 
                        ProxyToQB proxytoqb = new ProxyToQB();
                        _sessionToken = proxytoqb.GetSBSSettingsParameterFor("EMV.VendorToken");
                }
                    Logger.Info("EMV: Initialize Session..");     
                _wisePadController.initSession(_sessionToken);
            }
        }
        /// <summary>
        /// Resets only when the SDK reports an initialized session; otherwise nothing is sent.
        /// </summary>
        public virtual void ResetSession()
        {
            if (_wisePadController.isSessionInitialized())
            {
                _wisePadController.resetSession();
            }
        }

        //Function: CancelCheckCard
        //Purpose: This function will interrupt the checking state of the card in Bt or Usb device
        public virtual void CancelCheckCard()
        {
            Logger.Info("EMV: Cancel CheckCard..");
            {
                // The lock is released right after the cancel request, without waiting for
                // onReturnCancelCheckCardResult.
                _wisePadController.cancelCheckCard();
                ReleaseApiLock();
            }
        }

        //Function: StartEmv
        //Purpose: This function will provide the set amount and start the final transaction work flow on the device
        public virtual void StartEmv(string sAmount)
        {
            // Uses PCCP, so a flow that connected with the default ConnectUsb operation re-enters
            // the lock it already owns.
            bool gotApiLock = GetApiLock(EmvOperationType.PCCP);
            if (!gotApiLock)
            {
                // The busy error carries the operation that currently owns the lock, not PCCP.
                _emvEventlListenerCollection.onError(Error.Device_BUSY, "device is busy", _inProgressEmvOperation);
                return;
            }

            Logger.Info("EMV: StartEMV Mode:" + CheckCardMode);
            CardData = string.Empty;
            // Local time as two-digit year, month, day, hour, minute and second, twelve digits in
            // all.
            string sTerminalTime = DateTime.Now.ToString("yyMMddHHmmss");
            Dictionary<string, object> configDict = new Dictionary<string, object>();
            configDict["emvOption"] = EmvOption.START;
            configDict["terminalTime"] = sTerminalTime;
            // Flags and modes go in as objects, while the timeouts below go in as strings.
            configDict["enableDisplayText"] = (Object)IsDisplayText;
            configDict["checkCardMode"] = CheckCardMode;

            configDict["checkCardTimeout"] = "" + CheckCardTimeout;
            configDict["setAmountTimeout"] = "" + SetAmountTimeout;
            configDict["selectApplicationTimeout"] = "" + SelectAppTimeout;
            configDict["finalConfirmTimeout"] = "" + FinalConfirmTimeout;
            configDict["onlineProcessTimeout"] = "" + OnlineProcessTimeout;
            configDict["pinEntryTimeout"] = "" + PinEntryTimeout;

            // The amount is only stored here; the SDK asks for it through onRequestSetAmount when
            // the card flow reaches that step.
            m_sAmount = sAmount;
            _wisePadController.startEmv(configDict);
        }

        // Function: EMVIsDeviceConnected
        // Purpose:  Returns true if device is connected.
        public bool EMVIsDeviceConnected()
        {
            // Returns the cached presence answer; it changes only after isDeviceHere is called and
            // onDeviceHere arrives.
            return _isDeviceHere;
        }

        // Function: EMVGetCardParameters
        // Purpose:  Returns the card tracking parameter encoded in a string.
        public string EMVGetCardParameters()
        {
            return CardData;

        }

        // Function: EMVGetBatchData
        // Purpose:  Returns the batch data from the device.
        public string EMVGetBatchData()
        {
            return m_sBatchData;
        }

        public string GetConnectionMode()
        {
            // The cached connection mode wins when it records a USB outcome. The SDK is asked
            // directly only when that state is missing or holds some other mode.
            if (EmvConnectionModeState != null && (EmvConnectionModeState.Mode == EmvConnectMode.UsbConnected || EmvConnectionModeState.Mode == EmvConnectMode.UsbAlreadyConnected))
            {
                return "USB";
            }

            else if (EmvConnectionModeState != null && EmvConnectionModeState.Mode == EmvConnectMode.UsbNotConnected)
            {
                return "NOTUSB";
            }

            //if SDK initilized state is wrong
            ConnectionMode cm = _wisePadController.getConnectionMode();
            // Anything other than USB from the SDK maps to NOTUSB.
            if (cm != ConnectionMode.USB)
                return "NOTUSB";
            return "USB";

        }

        /////////////
        //All listener call back functions here
        //
        //////////
        //
        public virtual void SendOnlineProcessResult(string processingRes)
        {
            // Turns the host's response TLV into the reply for the device. Only the tags listed
            // below are re-encoded, in sorted order and with one-byte lengths, and all others are
            // dropped. Batch data is cleared first, so EMVGetBatchData returns only what the next
            // onReturnBatchData produces.
            m_sBatchData = string.Empty;

            string[] refundTags = "8A,91,71,72,CA,CB,9F10,9F14,9F23,9F26,9F27,9F36,9F70,9F71,9F72,9F73,9F74,9F75,9F76,9F77,9F78,9F79".Split(',');
            Dictionary<string, bool> reqdTags = new Dictionary<string, bool>();
            Dictionary<string, string> parmsDict = new Dictionary<string, string>();
            // The dictionary serves as a set; it only answers whether a tag is in the list.
            Array.ForEach(refundTags, tag => reqdTags[tag] = true);

            Dictionary<string, string> dict = BBDeviceController.decodeTlv(processingRes);

            List<string> keyList = dict.Keys.ToList();
            keyList.Sort();
            string refundTlv = string.Empty;

            foreach (string tag in keyList)
            {
                // A key containing a lowercase letter is skipped when its uppercase form is also
                // present, so 9f26 and 9F26 are not both emitted. A key that exists only in
                // lowercase is kept, but it misses the uppercase list lookup below.
                if (Regex.Match(tag, ".*[a-z].*").Success && dict.ContainsKey(tag.ToUpper()))
                    continue;
                string s = dict[tag];

                if (reqdTags.ContainsKey(tag))
                {
                    // A value starting with 'a' is treated as text: the rest becomes ASCII bytes
                    // and then hex, so "aAB" becomes "4142". Any other value is taken as hex
                    // already. An empty value throws here because s[0] does not exist.
                    string tagVal = s[0] == 'a' ? toHexString(System.Text.Encoding.ASCII.GetBytes(s.Remove(0, 1))) : s;
                    // The length byte counts hex pairs, so 12 hex digits give 6, written as "06".
                    // An odd digit count rounds down, and values over 255 bytes wrap because of
                    // the byte cast.
                    string tagValLen = toHexString((byte)(tagVal.Length / 2));
                    refundTlv += tag + tagValLen + tagVal;
                    // Kept separately so the 8A check below can see which tags made it into the
                    // reply.
                    parmsDict.Add(tag, tagVal);
                }
            }

            // If 8A is not present, create it from the last two bytes of 91
            if (!parmsDict.ContainsKey("8A") && parmsDict.ContainsKey("91"))
            {
                string tag91 = parmsDict["91"];

                // Needs at least two bytes of 91. The Range yields the last four character
                // positions, and the even filter keeps the two byte starts. For 91 =
                // "1122334455667788", positions 12 and 14 give bytes 0x77 and 0x88, and "8A02" +
                // "7788" is appended after the sorted tags.
                if (tag91.Length >= 4)
                {
                    byte[] var8A =
                        Enumerable.Range(tag91.Length - 4, 4)
                            .Where(x => x % 2 == 0)
                            .Select(x => Convert.ToByte(tag91.Substring(x, 2), 16))
                            .ToArray();
                    refundTlv += "8A02" + toHexString(var8A);
                }

            }

            // The reply goes out before it is logged, and no status change is recorded here.
            _wisePadController.sendOnlineProcessResult(refundTlv);
            Logger.Info("Response to device: " + refundTlv);
        }

        public void DoFinalConfirmation()
        {
            // Always confirms, and skips the status update that SendFinalConfirmResult and
            // ShowFinalConfirmationWindow perform.
            _wisePadController.sendFinalConfirmResult(true);
        }

        /// <summary>
        /// Counterpart of RequestSelectApplication for callers that run their own selection UI
        /// instead of HandleAidSelecttion.
        /// </summary>
        public virtual void CancelSelectApplication()
        {
            EmvWorkFlowState.Status = EmvStatus.RequestSelectApplicationFalse;
            _wisePadController.cancelSelectApplication();
        }

        /// <summary>
        /// nIndex is a position in the list last received by onRequestSelectApplication.
        /// </summary>
        public virtual void RequestSelectApplication(int nIndex)
        {
            EmvWorkFlowState.Status = EmvStatus.RequestSelectApplicationTrue;
            _wisePadController.selectApplication(nIndex);
        }

        /// <summary>
        /// Candidate applications from the latest onRequestSelectApplication, shown by
        /// HandleAidSelecttion; null until that callback runs.
        /// </summary>
        List<string> m_aidList;

        /// <summary>
        /// Only records and forwards the list. The device's request is answered through
        /// RequestSelectApplication, CancelSelectApplication or HandleAidSelecttion.
        /// </summary>
        public void onRequestSelectApplication(List<string> appList)
        {
            EmvWorkFlowState.Status = EmvStatus.RequestSelectApplication;
            m_aidList = appList;
            _emvEventlListenerCollection.onRequestSelectApplication(appList);
            return;
        }

        public void onReturnCAPKList(List<CAPK> capkList)
        {
            _emvEventlListenerCollection.onReturnCAPKList(capkList);
        }

        /// <summary>
        /// The list arrives later through onReturnCAPKList.
        /// </summary>
        public virtual void FetchCAPKList()
        {
            EmvWorkFlowState.Status = EmvStatus.RequestCapkList;
            _wisePadController.getCAPKList();
        }

        public void onReturnUpdateCAPKResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnUpdateCAPKResult(isSuccess);
        }

        /// <summary>
        /// The outcome arrives later through onReturnUpdateCAPKResult.
        /// </summary>
        public virtual void UpdateCapkInfo(CAPK capk)
        {
            EmvWorkFlowState.Status = EmvStatus.RequestCapkUpdate;
            _wisePadController.updateCAPK(capk);
        }

        /// <summary>
        /// Records the choice as a status, then lets the overridable SendConfirmation deliver it.
        /// </summary>
        public void SendFinalConfirmResult(bool bVal)
        {
            if (bVal)
            {
                EmvWorkFlowState.Status = EmvStatus.FinalConfirmFormTrue;
            }
            else
            {
                EmvWorkFlowState.Status = EmvStatus.FinalConfirmFormFalse;
            }
            SendConfirmation(bVal);
        }

        public virtual void SendConfirmation(bool bVal)
        {
            _wisePadController.sendFinalConfirmResult(bVal);
        }

        public void ShowFinalConfirmationWindow()
        {
            // && binds tighter than ||, so the card counts as absent when the last status was a
            // NO_CARD check-card result or a TRANSACTION_TERMINATED transaction result. Any later
            // status makes it count as present.
            bool cardNotPresent = EmvWorkFlowState.Status == EmvStatus.ReturnCheckCardResult
                             && EmvWorkFlowState.CheckCardResult.Equals("NO_CARD")
                             || EmvWorkFlowState.Status == EmvStatus.ReturnTransactionResult
                             && EmvWorkFlowState.transactionResult == TransactionResult.TRANSACTION_TERMINATED;

            if (cardNotPresent)
            {
                EmvWorkFlowState.Status = EmvStatus.FinalConfirmFormFalse;
                // Declines on the device when no card is there and confirms otherwise; the status
                // is set to match either way.
                _wisePadController.sendFinalConfirmResult(false);
            }
            else
            {
                EmvWorkFlowState.Status = EmvStatus.FinalConfirmFormTrue;
                _wisePadController.sendFinalConfirmResult(true);
            }
        }

        /// <summary>
        /// Records the request and leaves the answer to listeners, which reply through
        /// SendFinalConfirmResult, DoFinalConfirmation or ShowFinalConfirmationWindow.
        /// </summary>
        public void onRequestFinalConfirm()
        {
            EmvWorkFlowState.Status = EmvStatus.RequestFinalConfirm;
            _emvEventlListenerCollection.onRequestFinalConfirm();
        }

        public void HandleAidSelecttion()
        {
            // The form shows the list from onRequestSelectApplication. The card-presence test runs
            // only after Display returns, so it sees any status the callbacks changed in the
            // meantime.
            SelectApplicationForm selectApplicationForm = new SelectApplicationForm();
            selectApplicationForm.Display(m_aidList);


            bool cardNotPresent = EmvWorkFlowState.Status == EmvStatus.ReturnCheckCardResult
                             && EmvWorkFlowState.CheckCardResult.Equals("NO_CARD")
                             || EmvWorkFlowState.Status == EmvStatus.ReturnTransactionResult
                             && EmvWorkFlowState.transactionResult == TransactionResult.TRANSACTION_TERMINATED;


            // Cancel or an absent card cancels the selection on the device, and SET sends the
            // chosen index. Any other exit state sends nothing.
            if (selectApplicationForm.exitState == SelectApplicationForm.ExitState.CANCEL || cardNotPresent)
            {
                EmvWorkFlowState.Status = EmvStatus.RequestSelectApplicationFalse;
                _wisePadController.cancelSelectApplication();
            }
            else if (selectApplicationForm.exitState == SelectApplicationForm.ExitState.SET)
            {
                EmvWorkFlowState.Status = EmvStatus.RequestSelectApplicationTrue;
                _wisePadController.selectApplication(selectApplicationForm.selectedIndex);
            }
        }

        public virtual void getEmvDeviceInfo()
        {
            Logger.Info("EMV: Get Device Info");
            // A fresh state drops the previous status and device info before onReturnDeviceInfo
            // fills them in again.
            EmvWorkFlowState = new EmvState();
            _wisePadController.getDeviceInfo();
        }

        /// <summary>
        /// Counts only a recorded USB connect or already-connected result. Unlike
        /// GetConnectionMode, it never asks the SDK.
        /// </summary>
        public bool IsConnected()
        {
            if (EmvConnectionModeState == null)
                return false;
            return (EmvConnectionModeState.Mode == EmvConnectMode.UsbAlreadyConnected || EmvConnectionModeState.Mode == EmvConnectMode.UsbConnected);
        }

        //other states going on
        public void onBTConnected()
        {
            _emvEventlListenerCollection.onBTConnected();
        }

        public void onBTDisconnected()
        {
            _emvEventlListenerCollection.onBTDisconnected();
        }

        // This callback occurs whenever the
        // application receives an isDeviceHere query.
        //
        public void onDeviceHere(bool isHere)
        {
            // Cached for EMVIsDeviceConnected before listeners hear about it.
            _isDeviceHere = isHere;
            _emvEventlListenerCollection.onDeviceHere(isHere);
        }

        public void onUsbConnected()
        {
            // Needs EmvConnectionModeState from ConnectUsb. Listeners are given the operation
            // holding the lock, which after ConnectUsb is the one it was called with.
            EmvWorkFlowState.Status = EmvStatus.UsbConnected;
            EmvConnectionModeState.Mode = EmvConnectMode.UsbConnected;
            _emvEventlListenerCollection.onUsbConnected(_inProgressEmvOperation);
            Logger.Info("EMV: USB Connected");
        }

        public void onUsbDisconnected()
        {
            EmvWorkFlowState.Status = EmvStatus.UsbDisConnected;
            // A disconnect ends whatever operation was running, so the lock is freed before
            // listeners are told.
            ReleaseApiLock();
            _emvEventlListenerCollection.onUsbDisconnected();
            Logger.Info("EMV: USB Disconnected");
        }

        public void onWaitingForCard(Bbpos.BBDevice.ClassicDesktop.CheckCardMode checkCardMode)
        {
            EmvWorkFlowState.Status = EmvStatus.WaitingForCard;
            // Stores the mode reported by the device in the workflow state and leaves the
            // CheckCardMode field unchanged.
            EmvWorkFlowState.CheckCardMode = checkCardMode;
            _emvEventlListenerCollection.onWaitingForCard(checkCardMode);
            Logger.Info("EMV: Waiting for Card, Mode:" + checkCardMode.ToString());
        }

        //END states

        //START all callback results
        public void onReturnTransactionResult(TransactionResult transResult)
        {
            // Listeners are notified before the lock is released. An operation of a different type
            // started from inside their callback therefore waits on the held lock and gets busy
            // after the timeout.
            EmvWorkFlowState.Status = EmvStatus.ReturnTransactionResult;
            EmvWorkFlowState.transactionResult = transResult;
            Logger.Info("EMV: transaction result: " + transResult.ToString());
            _emvEventlListenerCollection.onReturnTransactionResult(transResult);
            ReleaseApiLock();
        }

        public void onReturnBatchData(string tlv)
        {
            // Rebuilds batch data from the tags listed below into m_sBatchData, while listeners
            // receive the raw TLV unchanged.
            EmvWorkFlowState.Status = EmvStatus.ReturnBatchData;

            #region BatchData
            // 9F10 is listed twice; the set built next holds it once, so it is emitted once.
            string[] batchTags = "82,95,9A,9B,9C,5F20,5F24,5F2A,5F34,9F02,9F03,9F09,9F10,9F1A,9F1E,9F26,9F27,9F33,9F34,9F35,9F36,9F37,9F39,9F41,9F53,84,9F10,5A,57,8A,DF11".Split(',');
            Dictionary<string, bool> dict = new Dictionary<string, bool>();
            Array.ForEach(batchTags, tag => dict[tag] = true);
            #endregion

            Dictionary<string, string> tlvMap = BBDeviceController.decodeTlv(tlv);
            List<string> keyList = tlvMap.Keys.ToList();
            keyList.Sort();
            string tlvResult = string.Empty;
            string track2str = string.Empty;
            string track2KsnStr = string.Empty;

            foreach (string tag in keyList)
            {
                // Same lowercase-duplicate skip as in SendOnlineProcessResult.
                if (Regex.Match(tag, ".*[a-z].*").Success && tlvMap.ContainsKey(tag.ToUpper()))
                    continue;
                string s = tlvMap[tag];

                if (dict.ContainsKey(tag))
                {
                    // Same text-to-hex and length-byte rules as SendOnlineProcessResult; an empty
                    // value throws here too.
                    string tagVal = s[0] == 'a' ? toHexString(System.Text.Encoding.ASCII.GetBytes(s.Remove(0, 1))) : s;
                    string tagValLen = toHexString((byte)(tagVal.Length / 2));
                    tlvResult += tag + tagValLen + tagVal;
                }

                // The encrypted track-2 equivalent is written as tag 57 with its own length byte.
                // A plain 57 from the listed tags is written as well, each at its own sorted
                // position.
                if (tag == "encTrack2Eq")
                {
                    track2str = s;
                    string track2Len = (toHexString((byte)(s.Length / 2)));
                    tlvResult += "57" + track2Len + s;
                }

                if (tag == "track2EqKsn")
                {
                    track2KsnStr = s;
                }
            }

            // Only the filtered TLV is kept; the raw input is what gets logged and forwarded.
            m_sBatchData = tlvResult;
            Logger.Info("TLV: " + tlv);
            _emvEventlListenerCollection.onReturnBatchData(tlv);
        }

        public void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData)
        {
            // Listeners are notified before CardData is rebuilt, so reading EMVGetCardParameters
            // inside their callback returns the previous value.
            EmvWorkFlowState.Status = EmvStatus.ReturnCheckCardResult;
            EmvWorkFlowState.CheckCardResult = checkCardResult.ToString();
            Logger.Info("EMV: CheckcardResult: " + EmvWorkFlowState.CheckCardResult);
            _emvEventlListenerCollection.onReturnCheckCardResult(checkCardResult, decodeData);

            // With an empty map CardData keeps its earlier value, which after StartEmv is the
            // empty string.
            if (decodeData.Count > 0)
            {
                // Missing keys become empty strings, so each JSON field is present even when the
                // device did not supply it.
                Func<string, string> fetchTagValue = (x) => decodeData.ContainsKey(x) ? decodeData[x] : string.Empty;

                string track2data = fetchTagValue("encTrack2");
                string serviceCode = fetchTagValue("serviceCode");
                string cardHolderName = fetchTagValue("cardholderName");
                string ksn = fetchTagValue("ksn");
                string expDate = fetchTagValue("expiryDate");
                string cardNum = fetchTagValue("maskedPAN");

                // ReadMode 0 marks data from the check-card path, while onRequestOnlineProcess
                // writes 1. Values are inserted as they are, without JSON escaping.
                CardData = string.Format("{{\"ReadMode\":\"{0}\",\"TrackData\":\"{1}\",\"Ksn\":\"{2}\",\"ExpDate\":\"{3}\",\"CardNum\":\"{4}\",\"ServiceCode\":\"{5}\",\"CardHolderName\":\"{6}\"}}",
                   "0", track2data, ksn, expDate, cardNum, serviceCode, cardHolderName);
            }
        }

        public void onRequestSetAmount()
        {
            // Answers the device with the amount stored by StartEmv, an empty cashback, the
            // transaction type and the fixed currency settings.
            EmvWorkFlowState.Status = EmvStatus.RequestSetAmount;

            Dictionary<string, object> configDict = new Dictionary<string, object>();
            configDict.Add("amount", m_sAmount);
            configDict.Add("cashbackAmount", "");
            configDict.Add("transactionType", EmvTransactionType);
            configDict.Add("currencyCode", CURRENCY_CODE_DOLLAR);
            configDict.Add("currencyCharacters", CurrencyCharacters);

            _wisePadController.setAmount(configDict);
        }

        public void onRequestDisplayText(DisplayText displayText)
        {
            // Stores the prompt's name as text in the state before forwarding it.
            EmvWorkFlowState.DisplayText = displayText.ToString();
            _emvEventlListenerCollection.onRequestDisplayText(displayText);
        }


        /// <summary>
        /// Returns the TLV as a flat JSON-style object of tag to value, sorted by tag. tagsRequired
        /// is an optional comma list matched case-insensitively but not trimmed, so "9f02,5F20"
        /// keeps those two tags while " 5F20" matches nothing. A null or empty filter keeps every
        /// tag. An empty decode returns the empty string, and a filter that matches nothing returns
        /// "{}".
        /// </summary>
        public string getDecodedTlvData(string tlv, string tagsRequired)
        {
            Dictionary<string, string> dict = BBDeviceController.decodeTlv(tlv);

            if (dict.Count == 0)
                return string.Empty;

            #region BatchData
            string[] hexEncodedTags = "50,5F20,9F39,9F12".Split(',');
            Dictionary<string, bool> tagsDict = new Dictionary<string, bool>();
            Array.ForEach(hexEncodedTags, tag => tagsDict[tag] = true);
            #endregion

            string[] requestedTags = null;
            Dictionary<string, bool> tagsRequiredDict = new Dictionary<string, bool>();
            if (tagsRequired != null && tagsRequired != "")
            {
                requestedTags = tagsRequired.Split(',');
                Array.ForEach(requestedTags, tag => tagsRequiredDict[tag.ToUpper()] = true);
            }

            List<string> keyList = dict.Keys.ToList();
            keyList.Sort();
            string strTlvMap = "{";

            foreach (string s in keyList)
            {
                if (Regex.Match(s, ".*[a-z].*").Success && dict.ContainsKey(s.ToUpper()))
                    continue;
                if (tagsRequiredDict.Count > 0 && !tagsRequiredDict.ContainsKey(s.ToUpper()))
                    continue;

                string tag = dict[s];
                if (tagsDict.ContainsKey(s))
                {
                    // These four tags are decoded from hex to characters, so "414243" becomes
                    // "ABC"; all other values stay hex.
                    tag = toCharString(tag); //// catch all hex-encoded value here
                }

                strTlvMap += string.Format("\"{0}\" : \"{1}\",", s, tag);
            }

            // Drops the comma left by the last entry. When nothing was written the string is just
            // "{" and is left alone.
            if (strTlvMap.Last() == ',')
                strTlvMap = strTlvMap.Remove(strTlvMap.Length - 1);
            strTlvMap += "}";

            return strTlvMap;
        }

        public void onError(Error errorState, string errorMessage)
        {
            EmvWorkFlowState.Status = EmvStatus.EmvError;
            EmvWorkFlowState.ErrorCode = errorState;
            EmvWorkFlowState.ErrorDetails = errorMessage;
            // Already connected is treated as a successful connection: the mode becomes
            // UsbAlreadyConnected, listeners get onUsbConnected, and the lock stays with the
            // current operation.
            if (errorState == Error.Device_AlreadyConnected)
            {
                EmvConnectionModeState.Mode = EmvConnectMode.UsbAlreadyConnected;
                _emvEventlListenerCollection.onUsbConnected(_inProgressEmvOperation);
            }
            else
            {
                Logger.Error("EMV: ErrorState:" + errorState + " ErrorMessage: " + errorMessage + " State transition:" + EmvWorkFlowState.GetStateTransition());

                // The owner is captured first because ReleaseApiLock resets it to None, and
                // listeners need the operation that failed.
                EmvOperationType currentOperation = _inProgressEmvOperation;
                ReleaseApiLock();
                _emvEventlListenerCollection.onError(errorState, errorMessage, currentOperation);
                // The mode is set after the listeners run, so IsConnected inside their callback
                // still reports the old mode. This branch runs for every error except
                // already-connected, not only USB ones.
                EmvConnectionModeState.Mode = EmvConnectMode.UsbNotConnected;
            }
        }

        /// <summary>
        /// Forward the onlien process request back to the caller
        /// TagList : http://www.openemv.org/Tags
        /// </summary>
        /// <param name="tlv"></param>
        public void onRequestOnlineProcess(string tlv)
        {
            #region BatchData
            // Builds CardData for the online request. Listed tags are re-encoded as in batch data,
            // the encrypted track-2 equivalent becomes tag 57, and a few values are pulled out as
            // separate JSON fields. Unlike onReturnCheckCardResult, CardData is complete before
            // listeners are called.
            string[] batchTags =
            "4F,50,57,5A,5F20,5F24,5F2A,5F34,82,84,8A,95,9A,9B,9C,9F02,9F03,9F09,9F0D,9F0E,9F10,9F11,9F12,9F1A,9F1C,9F1E,9F26,9F27,9F33,9F34,9F35,9F36,9F37,9F39,9F41,9F49,9F53,BF0C,DF11,DF8362".Split(',');
            Dictionary<string, bool> dict = new Dictionary<string, bool>();
            Array.ForEach(batchTags, tag => dict[tag] = true);
            #endregion

            Dictionary<string, string> tlvMap = BBDeviceController.decodeTlv(tlv);
            List<string> keyList = tlvMap.Keys.ToList();
            keyList.Sort();
            string processingTlv = string.Empty;
            string track2str = string.Empty;
            string track2KsnStr = string.Empty;
            string expStr = string.Empty;
            string cardVerificationStr = string.Empty;
            string cardNumStr = string.Empty;
            string cardHolderNameStr = string.Empty;
            string posEntry = string.Empty;
            foreach (string tag in keyList)
            {
                if (Regex.Match(tag, ".*[a-z].*").Success && tlvMap.ContainsKey(tag.ToUpper()))
                    continue;
                string s = tlvMap[tag];

                if (dict.ContainsKey(tag))
                {
                    string tagVal = s[0] == 'a' ? toHexString(System.Text.Encoding.ASCII.GetBytes(s.Remove(0, 1))) : s;
                    string tagValLen = toHexString((byte)(tagVal.Length / 2));
                    processingTlv += tag + tagValLen + tagVal;
                }

                if (tag == "encTrack2Eq")
                {
                    track2str = s;
                    string track2Len = (toHexString((byte)(s.Length / 2)));
                    processingTlv += "57" + track2Len + s;
                }

                if (tag == "track2EqKsn")
                {
                    track2KsnStr = s;
                }

                if (tag == "5F24")
                    expStr = s;
                if (tag == "C4")
                    cardNumStr = s;
                // The cardholder name arrives hex-encoded and is turned into characters; the other
                // extracted fields stay as returned.
                if (tag == "5F20")
                    cardHolderNameStr = toCharString(s);
                if (tag == "9F39")
                    posEntry = s;

                if (tag == "9F34")  // CVM
                {
                    // Keeps the low five bits of the first byte of a three-byte value. "1E0300"
                    // gives 0x1E0300 & 0x1F0000 = 0x1E0000, which is SIGNATURE, and "1F0000" gives
                    // NONE. "420300" gives 0x020000 and falls to the default. A value of another
                    // length puts the mask on a different byte, and non-hex text throws.
                    switch (Convert.ToInt32(s, 16) & 0x1F0000) //1F
                    {
                        case 0x1E0000:
                            cardVerificationStr = "SIGNATURE";
                            break;
                        case 0x1F0000:
                            cardVerificationStr = "NONE";
                            break;
                        default:
                            Logger.Warning("Unknown CVM from device: " + s + ", defaulting to SIGNATURE");
                            cardVerificationStr = "SIGNATURE";
                            break;
                    }
                }
            }



            // ReadMode 1 marks the online-process path; ICCRequestData holds the rebuilt TLV.
            CardData = string.Format("{{\"ReadMode\":\"{0}\",\"TrackData\":\"{1}\",\"Ksn\":\"{2}\",\"ICCRequestData\":\"{3}\",\"ExpDate\":\"{4}\",\"CardVerificationMethod\":\"{5}\",\"CardNum\":\"{6}\",\"CardHolderName\":\"{7}\",\"PosEntryMode\":\"{8}\"}}",
                "1", track2str, track2KsnStr, processingTlv, expStr, cardVerificationStr, cardNumStr, cardHolderNameStr, posEntry);

            EmvWorkFlowState.Status = EmvStatus.RequestOnlineProcess;
            Logger.Info("TLV from device: " + tlv);
            Logger.Info(CardData);
            // Passes the raw TLV, the summary, the expiry and the card number. No reply is sent
            // here; the device's request is answered later through SendOnlineProcessResult.
            _emvEventlListenerCollection.onRequestOnlineProcess(tlv, CardData,
                expStr, cardNumStr//to comply with SDK signature even though they are not required
                );
        }

        /// <summary>
        /// Records the cancel outcome; CancelCheckCard has already freed the lock.
        /// </summary>
        public void onReturnCancelCheckCardResult(bool isSuccess)
        {
            EmvWorkFlowState.Status = EmvStatus.ReturnCancelCheckCardResult;
            _emvEventlListenerCollection.onReturnCancelCheckCardResult(isSuccess);
        }

        public void onReturnEncryptPinResult(bool isSuccess, Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnEncryptPinResult(isSuccess, data);
        }

        public void onReturnEncryptDataResult(bool isSuccess, Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnEncryptDataResult(isSuccess, data);
        }

        /// <summary>
        /// Chooses tap only when device info reports NFC as the exact string "True" and the
        /// TapEnabled switch is on. Missing device info, any other value, or the switch being off
        /// all give swipe/insert. A device-info table without the isSupportedNfc key throws here.
        /// </summary>
        private CheckCardMode getCheckCardMode()
        {
            /* TapEnabled kill switch is used to manage BBPOS newer D2 hardware with NFC tap capability. */
            CheckCardMode mode = CheckCardMode.SWIPE_INSERT_ONLY;
            if (EmvWorkFlowState.DeviceInfo != null)
            {
                string isNFC = EmvWorkFlowState.DeviceInfo["isSupportedNfc"];
                if (isNFC == "True")
                {
                    if (!KillSwitchHelper.IsFeatureEnabled("PAYMENTS_EMV", "TapEnabled"))
                    {
                        mode = CheckCardMode.SWIPE_INSERT_ONLY;  // caller will assume mode;
                    }
                    else
                    {
                        mode = CheckCardMode.SWIPE_INSERT_TAP; // with NFC, add tab mode
                    }
                }
                else
                {
                    mode = CheckCardMode.SWIPE_INSERT_ONLY;  // no NFC, caller will assume mode;
                }
            }
            return mode;
        }

        /// <summary>
        ///  BBPOS  serial number prefix check
        ///  CHB13 to BT21
        ///  CHB21 to BT31
        ///  CHB80 to BTNode
        /// </summary>
        /// <returns></returns>
        public EMVDeviceType getEMVDeviceType()
        {
            EMVDeviceType deviceType = EMVDeviceType.UNKNOWN;
            if (EmvWorkFlowState.DeviceInfo != null)
            {
                try
                {
                    string serialNumber = EmvWorkFlowState.DeviceInfo["serialNumber"];
                    // Length > 5 means a serial of exactly five characters gets an empty prefix
                    // and maps to UNKNOWN. A missing key or a null serial throws, the empty catch
                    // absorbs it, and the result is UNKNOWN too.
                    string serialPrefix = serialNumber.Length > 5 ? serialNumber.Substring(0, 5) : "";
                    switch (serialPrefix)
                    {
                        case "CHB13":
                            return EMVDeviceType.BBPOS_BT21;

                        case "CHB21":
                            return EMVDeviceType.BBPOS_BT31;

                        case "CHB80":
                            return EMVDeviceType.BBPOS_BTNODE;
                    }
                }
                catch
                {

                }
            }
            return deviceType;
        }

        public void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable)
        {
            // Device info is stored first because getCheckCardMode and getEMVDeviceType both read
            // it from the state. The recomputed mode then applies to the next StartEmv and
            // InitializeSession.
            EmvWorkFlowState.DeviceInfo = deviceInfoTable;
            CheckCardMode = getCheckCardMode();
            EmvWorkFlowState.Status = EmvStatus.ReturnDeviceInfo;
            EmvWorkFlowState.CheckCardMode = CheckCardMode;
            EmvWorkFlowState.EMVDeviceType = getEMVDeviceType();
            _emvEventlListenerCollection.onReturnDeviceInfo(deviceInfoTable);
            // A null table is logged as empty, and getCheckCardMode and getEMVDeviceType skip
            // their lookups for it.
            Logger.Info(String.Format("EMV: onReturnDeviceInfo CardMode={0}, DeviceType={1}, DeviceInfo={2}", CheckCardMode, EmvWorkFlowState.EMVDeviceType, deviceInfoTable != null ? deviceInfoTable.ToJsonString() : ""));
        }

        public void onReturnReversalData(string tlv)
        {
            _emvEventlListenerCollection.onReturnReversalData(tlv);
        }

        public void onReturnAmountConfirmResult(bool isConfirmed)
        {
            EmvWorkFlowState.Status = EmvStatus.ReturnAmountConfirmResult;
            _emvEventlListenerCollection.onReturnAmountConfirmResult(isConfirmed);
        }

        public void onReturnPinEntryResult(PinEntryResult pinEntryResult, Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnPinEntryResult(pinEntryResult, data);
        }

        public void onReturnPrintResult(PrintResult printResult)
        {
            _emvEventlListenerCollection.onReturnPrintResult(printResult);
        }

        public void onReturnAmount(Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnAmount(data);
        }

        public void onReturnUpdateGprsSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data)
        {
            _emvEventlListenerCollection.onReturnUpdateGprsSettingsResult(isSuccess, data);
        }

        public void onReturnUpdateTerminalSettingResult(TerminalSettingStatus terminalSettingStatus)
        {
            _emvEventlListenerCollection.onReturnUpdateTerminalSettingResult(terminalSettingStatus);
        }

        public void onReturnUpdateWiFiSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data)
        {
            _emvEventlListenerCollection.onReturnUpdateWiFiSettingsResult(isSuccess, data);
        }

        public void onReturnReadGprsSettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
            _emvEventlListenerCollection.onReturnReadGprsSettingsResult(isSuccess, data);
        }

        public void onReturnReadTerminalSettingResult(TerminalSettingStatus terminalSettingStatus, string value)
        {
            _emvEventlListenerCollection.onReturnReadTerminalSettingResult(terminalSettingStatus, value);
        }

        public void onReturnReadWiFiSettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
            _emvEventlListenerCollection.onReturnReadWiFiSettingsResult(isSuccess, data);
        }

        public void onReturnEnableInputAmountResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnEnableInputAmountResult(isSuccess);
        }

        public void onReturnCAPKDetail(CAPK capk)
        {
            _emvEventlListenerCollection.onReturnCAPKDetail(capk);
        }

        public void onReturnCAPKLocation(string location)
        {
            _emvEventlListenerCollection.onReturnCAPKLocation(location);
        }

        public void onReturnEmvReportList(Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnEmvReportList(data);
        }

        public void onReturnEmvReport(string tlv)
        {
            _emvEventlListenerCollection.onReturnEmvReport(tlv);
        }


        public void onReturnDisableInputAmountResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnDisableInputAmountResult(isSuccess);
        }

        public void onReturnPhoneNumber(PhoneEntryResult phoneEntryResult, string phoneNumber)
        {
            _emvEventlListenerCollection.onReturnPhoneNumber(phoneEntryResult, phoneNumber);
        }

        public void onReturnEmvCardDataResult(bool isSuccess, string tlv)
        {
            _emvEventlListenerCollection.onReturnEmvCardDataResult(isSuccess, tlv);
        }

        public void onReturnEmvCardNumber(bool isSuccess, string cardNumber)
        {
            _emvEventlListenerCollection.onReturnEmvCardNumber(isSuccess, cardNumber);
        }

        public void onReturnInjectSessionKeyResult(bool isSuccess, Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnInjectSessionKeyResult(isSuccess, data);
        }

        public void onReturnPowerOnIccResult(bool isSuccess, string ksn, string atr, int atrLength)
        {
            _emvEventlListenerCollection.onReturnPowerOnIccResult(isSuccess, ksn, atr, atrLength);
        }

        public void onReturnPowerOffIccResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnPowerOffIccResult(isSuccess);
        }

        public void onReturnApduResult(bool isSuccess, Dictionary<string, object> data)
        {
            _emvEventlListenerCollection.onReturnApduResult(isSuccess, data);
        }

        public void onRequestPinEntry(PinEntrySource pinEntrySource)
        {
            _emvEventlListenerCollection.onRequestPinEntry(pinEntrySource);
        }

        public void onReturnAccountSelectionResult(AccountSelectionResult accountSelectionResult, int selectedAccountType)
        {
            _emvEventlListenerCollection.onReturnAccountSelectionResult(accountSelectionResult, selectedAccountType);
        }

        public void onReturnEnableAccountSelectionResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnEnableAccountSelectionResult(isSuccess);
        }

        public void onReturnDisableAccountSelectionResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnDisableAccountSelectionResult(isSuccess);
        }

        public void onReturnControlLEDResult(bool isSuccess, string errorMessage)
        {
            _emvEventlListenerCollection.onReturnControlLEDResult(isSuccess, errorMessage);
        }

        public void onReturnVasResult(VASResult result, Dictionary<string, object> data)
        {
            _emvEventlListenerCollection.onReturnVasResult(result, data);
        }

        public void onRequestStartEmv()
        {
            _emvEventlListenerCollection.onRequestStartEmv();
        }

        public void onEnterStandbyMode()
        {
            _emvEventlListenerCollection.onEnterStandbyMode();
        }

        public void onRequestTerminalTime()
        {
            // Only records the status; the reply is left to listeners.
            EmvWorkFlowState.Status = EmvStatus.RequestTerminalTime;
            _emvEventlListenerCollection.onRequestTerminalTime();
        }

        public void onRequestClearDisplay()
        {
            _emvEventlListenerCollection.onRequestClearDisplay();
        }

        public void onRequestPrintData(int index, bool isReprint)
        {
            _emvEventlListenerCollection.onRequestPrintData(index, isReprint);
        }

        public void onPrintDataCancelled()
        {
            _emvEventlListenerCollection.onPrintDataCancelled();
        }

        /// <summary>
        /// Required by the listener interface; these print and battery events are ignored and not
        /// forwarded.
        /// </summary>
        public void onPrintDataEnd()
        {
        }

        public void onWaitingReprintOrPrintNext()
        {
        }

        public void onBatteryLow(BatteryStatus batteryStatus)
        {
        }

        public void onSessionInitialized()
        {
            EmvWorkFlowState.Status = EmvStatus.SessionInitialized;
            // Listeners get the operation holding the lock, matching the immediate report
            // InitializeSession makes for an already initialized session.
            _emvEventlListenerCollection.onSessionInitialized(_inProgressEmvOperation);
            Logger.Info("EMV: SessionInitialized" + _inProgressEmvOperation);
        }

        public void onSessionError(SessionError sessionError, string errorMessage)
        {
            // Session errors are only recorded and logged: listeners are not told and the lock is
            // not released, unlike in onError.
            EmvWorkFlowState.Status = EmvStatus.SessionError;
            EmvWorkFlowState.SessionErrorCode = sessionError;
            EmvWorkFlowState.ErrorDetails = errorMessage;
            Logger.Info("EMV: SessionError:" + sessionError + " ErrorMessage:" + errorMessage);
        }

        public void onSessionReset()
        {
            // Only the status changes; the token cached by InitializeSession is kept for the next
            // session.
            EmvWorkFlowState.Status = EmvStatus.SessionReset;
        }

        /// <summary>
        /// This and the other empty callbacks below exist to satisfy the listener interface; their
        /// events reach neither the state nor the listeners.
        /// </summary>
        public void onReturnNfcDataExchangeResult(bool isSuccess, Dictionary<string, string> data)
        {
            //nothing to do here
        }

        public void onReturnNfcDetectCardResult(NfcDetectCardResult nfcDetectCardResult, Dictionary<string, object> data)
        {
            //nothing to do here
        }

        public void onReturnUpdateAIDResult(Dictionary<string, TerminalSettingStatus> data)
        {
            //nothing to do here
        }

        public void onReturnReadAIDResult(Dictionary<string, object> data)
        {
            //nothing to do here
        }

        public void onPowerDown()
        {
            //nothing to do here
        }

        public void onPowerButtonPressed()
        {
            //nothing to do here
        }

        public void onDeviceReset()
        {
            //nothing to do here
        }

        /// <summary>
        /// Formats one byte as two uppercase hex digits. Adding 0x100 forces a leading 1 that
        /// Substring drops, so 0x05 becomes "105" and then "05".
        /// </summary>
        internal static string toHexString(byte b)
        {
            return Convert.ToString((b & 0xff) + 0x100, 16).Substring(1).ToUpper();
        }

        /// <summary>
        /// Uses the same padding per byte but leaves the result lowercase, so {0xAB, 0x01} gives
        /// "ab01"; null yields an empty string.
        /// </summary>
        internal static string toHexString(byte[] b)
        {
            string result = "";
            if (b == null)
            {
                return result;
            }

            for (int index = 0; index < b.Length; ++index)
            {
                result += Convert.ToString((b[index] & 0xff) + 0x100, 16).Substring(1);
            }

            return result;
        }

        /// <summary>
        /// Decodes hex pairs into one character per byte value, so "414243" gives "ABC". An odd
        /// trailing digit is ignored because the loop stops before it, null or whitespace input
        /// returns empty, and a non-hex pair throws.
        /// </summary>
        internal static string toCharString(string str)
        {
            string result = string.Empty;
            if (str.IsNullOrWhiteSpace())
            {
                return result;
            }

            for (int i = 0; i < str.Length - 1; i = i + 2)
            {
                string hexChar = str.Substring(i, 2);
                int value = Convert.ToInt32(hexChar, 16);
                result += ((char)value).ToString();
            }

            return result;
        }

        public void onReturnUpdateTerminalSettingsResult(Dictionary<string, TerminalSettingStatus> data)
        {
            //nothing to do here
        }

        public void onReturnUpdateDisplayStringResult(bool isSuccess, string errorMessage)
        {
            //nothing to do here
        }

        public void onReturnReadDisplayStringResult(bool isSuccess, Dictionary<string, string> data)
        {
            //nothing to do here
        }

        public void onReturnReadDisplaySettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
            //nothing to do here
        }

        public void onReturnReadTerminalSettingResult(Dictionary<string, object> data)
        {
            //nothing to do here
        }

        public void onReturnRemoveCAPKResult(bool isSuccess)
        {
            //nothing to do here
        }

        public void onRequestSelectAccountType()
        {
            //nothing to do here
        }

        public void onRequestOtherAmount(AmountInputType amountInputType)
        {
            //nothing to do here
        }

        public void onReturnUpdateDisplaySettingsProgress(double percentage)
        {
            //nothing to do here
        }

        public void onReturnUpdateDisplaySettingsResult(bool isSuccess, string message)
        {
            //nothing to do here
        }

        /// <summary>
        /// This overload with a language is ignored; only the single-argument onRequestDisplayText
        /// records and forwards the prompt.
        /// </summary>
        public void onRequestDisplayText(DisplayText displayText, string displayTextLanguage)
        {
            //nothing to do here
        }

        public void onRequestDisplayLEDIndicator(ContactlessStatus status)
        {
            //nothing to do here
        }

        public void onRequestProduceAudioTone(ContactlessStatusTone tone)
        {
            //nothing to do here
        }

        /// <summary>
        /// Amount-confirm requests are dropped; only onReturnAmountConfirmResult updates the state
        /// for amount confirmation.
        /// </summary>
        public void onRequestAmountConfirm(Dictionary<string, string> data)
        {
            //nothing to do here
        }

        public void onDeviceDisplayingPrompt()
        {
            //nothing to do here
        }

        public void onRequestKeypadResponse()
        {
            //nothing to do here
        }

        public void onReturnDisplayPromptResult(DisplayPromptResult result)
        {
            //nothing to do here
        }

        public void onReturnFunctionKey(FunctionKey funcKey)
        {
            //nothing to do here
        }

        public void onPowerConnected(PowerSource powerSource, BatteryStatus batteryStatus)
        {
            //nothing to do here
        }

        public void onPowerDisconnected(PowerSource powerSource)
        {
            //nothing to do here
        }

        public void onDeviceReset(bool isSuccess, DeviceResetReason reason)
        {
            //nothing to do here
        }

        public void onDeviceResetAlert(int timeBeforeReset)
        {

            //nothing to do here
        }

        public void onHardwareFunctionalTestResult(int result, int itemIndex, string errorMessage)
        {
            //nothing to do here
        }

        public void onReturnDebugLog(Dictionary<string, object> data)
        {
            //nothing to do here
        }
    }
}
