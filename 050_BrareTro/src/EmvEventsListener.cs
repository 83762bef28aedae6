/*
 * Provides a base for device-event handlers: it derives from the BBDevice listener type and gives
 * every callback an empty virtual body. A subclass overrides only the events it needs, and any
 * other event is silently dropped. Several callbacks come as overload pairs, one with and one
 * without extra arguments such as an EmvOperationType, a language string or a reset reason. The
 * two members of a pair are separate methods, so overriding one leaves the other doing nothing. No
 * state is stored and no call order is enforced here; any sequencing lives in subclasses and
 * callers.
 */
using System.Collections.Generic;
using Bbpos.BBDevice.ClassicDesktop;

namespace BrareTro
{
    /// <summary>
    /// Abstract only so it cannot be created directly; it declares no abstract members, so a
    /// subclass compiles without overriding anything.
    /// </summary>
    public abstract class EmvEventsListener : BBDeviceControllerListener
    {
        public virtual void onBTConnected()
        {
        }


        public virtual void onBTDisconnected()
        {
        }

        /// <summary>
        /// Parameterless form; a handler that overrides only the EmvOperationType overload below
        /// gets nothing when this form is raised.
        /// </summary>
        public virtual void onUsbConnected()
        {
        }
        /// <summary>
        /// Carries the target operation and is independent of the parameterless form above, so
        /// override both if either may be raised.
        /// </summary>
        public virtual void onUsbConnected(EmvOperationType targetEMVOperation)
        {
        }

        public virtual void onUsbDisconnected()
        {
        }

        public virtual void onWaitingForCard(CheckCardMode checkCardMode)
        {
        }

        /// <summary>
        /// The default body discards both the result and the decoded string map, so unless a
        /// subclass overrides this the outcome is lost.
        /// </summary>
        public virtual void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData)
        {
        }

        public virtual void onReturnCancelCheckCardResult(bool isSuccess)
        {
        }

        public virtual void onReturnEncryptPinResult(bool isSuccess, Dictionary<string, string> data)
        {
        }

        public virtual void onReturnEncryptDataResult(bool isSuccess, Dictionary<string, string> data)
        {
        }

        /// <summary>
        /// The table arrives as string keys and string values; the default does not keep it
        /// anywhere.
        /// </summary>
        public virtual void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable)
        {
        }

        public virtual void onReturnTransactionResult(TransactionResult transResult)
        {
        }

        public virtual void onReturnBatchData(string tlv)
        {
        }

        public virtual void onReturnReversalData(string tlv)
        {
        }

        public virtual void onReturnAmountConfirmResult(bool isConfirmed)
        {
        }

        public virtual void onReturnPinEntryResult(PinEntryResult pinEntryResult, Dictionary<string, string> data)
        {
        }

        public virtual void onReturnPrintResult(PrintResult printResult)
        {
        }

        public virtual void onReturnAccountSelectionResult(AccountSelectionResult accountSelectionResult, int selectedAccountType)
        {
        }

        public virtual void onReturnAmount(Dictionary<string, string> data)
        {
        }

        /// <summary>
        /// Update results map each key to its own TerminalSettingStatus, so one call can report a
        /// mix of per-key outcomes.
        /// </summary>
        public virtual void onReturnUpdateAIDResult(Dictionary<string, TerminalSettingStatus> data)
        {
        }

        public virtual void onReturnUpdateGprsSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data)
        {
        }

        public virtual void onReturnUpdateTerminalSettingResult(TerminalSettingStatus terminalSettingStatus)
        {
        }

        public virtual void onReturnUpdateWiFiSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data)
        {
        }

        /// <summary>
        /// Read results use object-valued dictionaries, unlike the string-valued maps of most other
        /// callbacks, so an override must cast each value before use.
        /// </summary>
        public virtual void onReturnReadAIDResult(Dictionary<string, object> data)
        {
        }

        public virtual void onReturnReadGprsSettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// First of two overloads with this name: this one gets a single status and value, and the
        /// one further down gets an object map. Override the one the library actually raises, or
        /// both.
        /// </summary>
        public virtual void onReturnReadTerminalSettingResult(TerminalSettingStatus terminalSettingStatus, string value)
        {
        }

        public virtual void onReturnReadWiFiSettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
        }

        public virtual void onReturnEnableAccountSelectionResult(bool isSuccess)
        {
        }

        public virtual void onReturnEnableInputAmountResult(bool isSuccess)
        {
        }

        public virtual void onReturnCAPKList(List<CAPK> capkList)
        {
        }

        public virtual void onReturnCAPKDetail(CAPK capk)
        {
        }

        public virtual void onReturnCAPKLocation(string location)
        {
        }

        public virtual void onReturnUpdateCAPKResult(bool isSuccess)
        {
        }

        public virtual void onReturnEmvReportList(Dictionary<string, string> data)
        {
        }

        public virtual void onReturnEmvReport(string tlv)
        {
        }

        public virtual void onReturnDisableAccountSelectionResult(bool isSuccess)
        {
        }

        public virtual void onReturnDisableInputAmountResult(bool isSuccess)
        {
        }

        public virtual void onReturnPhoneNumber(PhoneEntryResult phoneEntryResult, string phoneNumber)
        {
        }

        public virtual void onReturnEmvCardDataResult(bool isSuccess, string tlv)
        {
        }

        public virtual void onReturnEmvCardNumber(bool isSuccess, string cardNumber)
        {
        }

        public virtual void onReturnInjectSessionKeyResult(bool isSuccess, Dictionary<string, string> data)
        {
        }

        public virtual void onReturnPowerOnIccResult(bool isSuccess, string ksn, string atr, int atrLength)
        {
        }

        public virtual void onReturnPowerOffIccResult(bool isSuccess)
        {
        }

        public virtual void onReturnApduResult(bool isSuccess, Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// Request-style callbacks return void, so a handler cannot answer through the return
        /// value, and the empty default makes no response at all.
        /// </summary>
        public virtual void onRequestSelectApplication(List<string> appList)
        {
        }

        public virtual void onRequestSetAmount()
        {
        }

        public virtual void onRequestPinEntry(PinEntrySource pinEntrySource)
        {
        }

        /// <summary>
        /// Short form with only the TLV string; the overload below also passes card data, expiry
        /// date and card number as separate strings.
        /// </summary>
        public virtual void onRequestOnlineProcess(string tlv)
        {
        }

        /// <summary>
        /// Separate from the single-argument form above; overriding one does not route calls of the
        /// other.
        /// </summary>
        public virtual void onRequestOnlineProcess(string tlv, string cardData, string expiryDate, string cardNumber)
        {
        }

        public virtual void onRequestTerminalTime()
        {
        }

        public virtual void onRequestDisplayText(DisplayText displayText)
        {
        }

        public virtual void onRequestClearDisplay()
        {
        }

        public virtual void onRequestFinalConfirm()
        {
        }

        public virtual void onRequestPrintData(int index, bool isReprint)
        {
        }

        public virtual void onPrintDataCancelled()
        {
        }

        public virtual void onPrintDataEnd()
        {
        }

        public virtual void onWaitingReprintOrPrintNext()
        {
        }

        public virtual void onBatteryLow(BatteryStatus batteryStatus)
        {
        }

        /// <summary>
        /// Shorter of two error overloads; a subclass that tracks failures should override both, or
        /// errors raised through the other form are dropped by the empty default.
        /// </summary>
        public virtual void onError(Error errorState, string errorMessage)
        {
        }
        /// <summary>
        /// Adds the operation that failed; still independent of the two-argument form above.
        /// </summary>
        public virtual void onError(Error errorState, string errorMessage, EmvOperationType targetEMVOperation)
        {
        }
        public virtual void onSessionInitialized()
        {
        }
        /// <summary>
        /// Pairs with the parameterless form above; each must be overridden on its own.
        /// </summary>
        public virtual void onSessionInitialized(EmvOperationType targetEMVOperation)
        {
        }
        public virtual void onSessionError(SessionError sessionError, string errorMessage)
        {
        }

        public virtual void onDeviceHere(bool isHere)
        {
        }

        public virtual void onReturnNfcDataExchangeResult(bool isSuccess, Dictionary<string, string> data)
        {
        }

        public virtual void onReturnNfcDetectCardResult(NfcDetectCardResult nfcDetectCardResult, Dictionary<string, object> data)
        {
        }

        public virtual void onReturnControlLEDResult(bool isSuccess, string errorMessage)
        {
        }

        public virtual void onReturnVasResult(VASResult result, Dictionary<string, object> data)
        {
        }

        public virtual void onRequestStartEmv()
        {
        }

        public virtual void onPowerDown()
        {
        }

        public virtual void onPowerButtonPressed()
        {
        }

        /// <summary>
        /// Parameterless reset event; a second overload with a success flag and reason appears
        /// further down.
        /// </summary>
        public virtual void onDeviceReset()
        {
        }

        public virtual void onEnterStandbyMode()
        {
        }

        public virtual void onReturnUpdateTerminalSettingsResult(Dictionary<string, TerminalSettingStatus> data)
        {
        }

        public virtual void onReturnUpdateDisplayStringResult(bool isSuccess, string errorMessage)
        {
        }

        public virtual void onReturnReadDisplayStringResult(bool isSuccess, Dictionary<string, string> data)
        {
        }

        public virtual void onReturnReadDisplaySettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// Map-based overload of the earlier read-setting callback; its values are objects, as with
        /// the other read results.
        /// </summary>
        public virtual void onReturnReadTerminalSettingResult(Dictionary<string, object> data)
        {
        }

        public virtual void onReturnRemoveCAPKResult(bool isSuccess)
        {
        }

        public virtual void onRequestSelectAccountType()
        {
        }

        public virtual void onRequestOtherAmount(AmountInputType amountInputType)
        {
        }

        /// <summary>
        /// Progress arrives as a double; the default ignores it, so nothing tracks progress unless
        /// a subclass does.
        /// </summary>
        public virtual void onReturnUpdateDisplaySettingsProgress(double percentage)
        {
        }

        public virtual void onReturnUpdateDisplaySettingsResult(bool isSuccess, string message)
        {
        }

        /// <summary>
        /// Overload of the display-text request with a language string; overriding only the
        /// one-argument form leaves this form doing nothing.
        /// </summary>
        public virtual void onRequestDisplayText(DisplayText displayText, string displayTextLanguage)
        {
        }
        public virtual void onRequestDisplayLEDIndicator(ContactlessStatus status)
        {
        }

        public virtual void onRequestProduceAudioTone(ContactlessStatusTone tone)
        {
        }

        public virtual void onRequestAmountConfirm(Dictionary<string, string> data)
        {
        }

        public virtual void onDeviceDisplayingPrompt()
        {
        }

        public virtual void onRequestKeypadResponse()
        {
        }

        public virtual void onReturnDisplayPromptResult(DisplayPromptResult result)
        {
        }

        public virtual void onReturnFunctionKey(FunctionKey funcKey)
        {
        }

        public virtual void onPowerConnected(PowerSource powerSource, BatteryStatus batteryStatus)
        {
        }

        public virtual void onPowerDisconnected(PowerSource powerSource)
        {
        }

        /// <summary>
        /// Overload of the parameterless reset callback, carrying a success flag and reason.
        /// </summary>
        public virtual void onDeviceReset(bool isSuccess, DeviceResetReason reason)
        {
        }

        public virtual void onDeviceResetAlert(int timeBeforeReset)
        {
        }

        /// <summary>
        /// result and itemIndex are plain ints with no meaning defined here, so an override must
        /// read them against the device library's definitions.
        /// </summary>
        public virtual void onHardwareFunctionalTestResult(int result, int itemIndex, string errorMessage)
        {
        }
        /// <summary>
        /// Last callback; its data map is object-valued like the read results, so values need
        /// casting.
        /// </summary>
        public virtual void onReturnDebugLog(Dictionary<string, object> data)
        {
        }
    }
}
