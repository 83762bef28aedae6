/*
 * Fans out device callbacks to a set of named listeners. Each EmvEventsListener callback is
 * overridden to relay the call and its arguments to every registered listener through NotifyAll.
 * Listeners are stored in a ConcurrentDictionary, so registration and removal can run on other
 * threads, even during a notification. A listener that throws is logged through EmvLog and
 * dropped, and the remaining listeners still receive the event. Listeners are called in dictionary
 * enumeration order, not in registration order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Bbpos.BBDevice.ClassicDesktop;

namespace BrareTro
{
    public class EmvEventsListenersCollection : EmvEventsListener
    {
        /// <summary>
        /// Keyed by listener name, and names must be unique; a null name throws
        /// ArgumentNullException from the dictionary.
        /// </summary>
        private ConcurrentDictionary<string, EmvEventsListener> _collection;
        /// <summary>
        /// The constructor sets this to an EmvLogger. If it is set to null, listener failures are
        /// no longer logged, but the failing listener is still removed.
        /// </summary>
        public IEmvLogger EmvLog { get; set; }
        public EmvEventsListenersCollection()
        {
            _collection = new ConcurrentDictionary<string, EmvEventsListener>();
            EmvLog = new EmvLogger();
        }
        public void RegisterListener(string listenerName, EmvEventsListener listener)
        {
            // A duplicate name throws rather than replacing the existing listener: registering
            // "ui" twice keeps the first and raises InvalidOperationException on the second.
            if (_collection.ContainsKey(listenerName))
            {
                throw new InvalidOperationException("A emv events listener with name: " + listenerName + " is already registered");
            }
            // A null listener is accepted here. Its first notification then throws
            // NullReferenceException inside NotifyAll, which logs it and removes it.
            _collection.TryAdd(listenerName, listener);
        }
        public void UnRegisterListener(string listenerName)
        {
            // An unknown name is ignored, so unregistering the same name twice is harmless.
            if (_collection.ContainsKey(listenerName))
            {
                EmvEventsListener v;
                _collection.TryRemove(listenerName, out v);
            }
        }
        /// <summary>
        /// Every override relays through this method. It runs synchronously on the caller's thread,
        /// so a slow listener delays the listeners after it and delays the override's return.
        /// </summary>
        private void NotifyAll(Action<EmvEventsListener> func)
        {
            // Enumerating a ConcurrentDictionary does not throw when entries are added or removed
            // during the loop, which lets the catch below remove the current entry mid-iteration.
            foreach (var l in _collection)
            {
                // Listeners are isolated from each other. With listeners A, B and C where B
                // throws, A and C still get the event, and B is logged and removed, so later
                // events skip it.
                try
                {
                    func.Invoke(l.Value);
                }
                catch (Exception r)
                {
                    EmvLog?.Error("Error while notifying " + l.Key + " Details: " + r.ToString());
                    EmvEventsListener v;
                    // Removal is permanent; the listener must be registered again to receive
                    // further events.
                    _collection.TryRemove(l.Key, out v);
                }
            }
        }
        /// <summary>
        /// Every override below builds a lambda that captures its arguments and calls the method of
        /// the same name on each listener, so relaying another callback means adding one more
        /// override of this shape.
        /// </summary>
        public override void onBTConnected()
        {
            Action<EmvEventsListener> f = (x => x.onBTConnected());
            NotifyAll(f);
        }

        /// <summary>
        /// Disconnection is relayed the same way as connection; the collection keeps no connection
        /// state of its own.
        /// </summary>
        public override void onBTDisconnected()
        {
            Action<EmvEventsListener> f = (x => x.onBTDisconnected());
            NotifyAll(f);
        }
        public override void onUsbConnected()
        {
            Action<EmvEventsListener> f = (x => x.onUsbConnected());
            NotifyAll(f);
        }

        /// <summary>
        /// This overload relays to the listener's matching overload with the operation type, and
        /// the parameterless form relays separately, so a listener sees whichever overload was
        /// raised.
        /// </summary>
        public override void onUsbConnected(EmvOperationType targetEMVOperation)
        {
            Action<EmvEventsListener> f = (x => x.onUsbConnected(targetEMVOperation));
            NotifyAll(f);
        }

        public override void onUsbDisconnected()
        {
            Action<EmvEventsListener> f = (x => x.onUsbDisconnected());
            NotifyAll(f);
        }

        /// <summary>
        /// checkCardMode is captured by the lambda and delivered unchanged to each listener.
        /// </summary>
        public override void onWaitingForCard(CheckCardMode checkCardMode)
        {
            Action<EmvEventsListener> f = (x => x.onWaitingForCard(checkCardMode));
            NotifyAll(f);
        }

        /// <summary>
        /// The same decodeData dictionary instance is passed to every listener, so a change one
        /// listener makes to it is visible to the listeners notified after it.
        /// </summary>
        public override void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData)
        {
            Action<EmvEventsListener> f = (x => x.onReturnCheckCardResult(checkCardResult, decodeData));
            NotifyAll(f);
        }

        public override void onReturnCancelCheckCardResult(bool isSuccess)
        {
            Action<EmvEventsListener> f = (x => x.onReturnCancelCheckCardResult(isSuccess));
            NotifyAll(f);
        }

        /// <summary>
        /// As with decodeData above, one data dictionary is handed to every listener in turn.
        /// </summary>
        public override void onReturnEncryptPinResult(bool isSuccess, Dictionary<string, string> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnEncryptPinResult(isSuccess, data));
            NotifyAll(f);
        }

        public override void onReturnEncryptDataResult(bool isSuccess, Dictionary<string, string> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnEncryptDataResult(isSuccess, data));
            NotifyAll(f);
        }

        public override void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable)
        {
            Action<EmvEventsListener> f = (x => x.onReturnDeviceInfo(deviceInfoTable));
            NotifyAll(f);
        }

        public override void onReturnTransactionResult(TransactionResult transResult)
        {
            Action<EmvEventsListener> f = (x => x.onReturnTransactionResult(transResult));
            NotifyAll(f);
        }

        /// <summary>
        /// The tlv string is passed through unparsed, so listeners receive exactly the string the
        /// device supplied.
        /// </summary>
        public override void onReturnBatchData(string tlv)
        {
            Action<EmvEventsListener> f = (x => x.onReturnBatchData(tlv));
            NotifyAll(f);
        }

        public override void onReturnReversalData(string tlv)
        {
            Action<EmvEventsListener> f = (x => x.onReturnReversalData(tlv));
            NotifyAll(f);
        }

        /// <summary>
        /// isConfirmed is relayed as received; the collection does not combine answers from several
        /// listeners.
        /// </summary>
        public override void onReturnAmountConfirmResult(bool isConfirmed)
        {
            Action<EmvEventsListener> f = (x => x.onReturnAmountConfirmResult(isConfirmed));
            NotifyAll(f);
        }

        /// <summary>
        /// pinEntryResult and data are captured together in the lambda, so every listener sees the
        /// same pair.
        /// </summary>
        public override void onReturnPinEntryResult(PinEntryResult pinEntryResult, Dictionary<string, string> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnPinEntryResult(pinEntryResult, data));
            NotifyAll(f);
        }

        public override void onReturnPrintResult(PrintResult printResult)
        {
            Action<EmvEventsListener> f = (x => x.onReturnPrintResult(printResult));
            NotifyAll(f);
        }

        /// <summary>
        /// selectedAccountType is an int captured by value, so every listener gets the same number.
        /// </summary>
        public override void onReturnAccountSelectionResult(AccountSelectionResult accountSelectionResult, int selectedAccountType)
        {
            Action<EmvEventsListener> f = (x => x.onReturnAccountSelectionResult(accountSelectionResult, selectedAccountType));
            NotifyAll(f);
        }

        public override void onReturnAmount(Dictionary<string, string> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnAmount(data));
            NotifyAll(f);
        }

        /// <summary>
        /// Settings-update results carry a dictionary of TerminalSettingStatus values per key,
        /// which all listeners share by reference like the other dictionary arguments.
        /// </summary>
        public override void onReturnUpdateAIDResult(Dictionary<string, TerminalSettingStatus> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnUpdateAIDResult(data));
            NotifyAll(f);
        }

        public override void onReturnUpdateGprsSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnUpdateGprsSettingsResult(isSuccess, data));
            NotifyAll(f);
        }

        public override void onReturnUpdateTerminalSettingResult(TerminalSettingStatus terminalSettingStatus)
        {
            Action<EmvEventsListener> f = (x => x.onReturnUpdateTerminalSettingResult(terminalSettingStatus));
            NotifyAll(f);
        }

        public override void onReturnUpdateWiFiSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnUpdateWiFiSettingsResult(isSuccess, data));
            NotifyAll(f);
        }

        /// <summary>
        /// Read results use Dictionary&lt;string, object&gt;, and the values are forwarded as
        /// objects without casting or copying.
        /// </summary>
        public override void onReturnReadAIDResult(Dictionary<string, object> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnReadAIDResult(data));
            NotifyAll(f);
        }

        public override void onReturnReadGprsSettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnReadGprsSettingsResult(isSuccess, data));
            NotifyAll(f);
        }

        public override void onReturnReadTerminalSettingResult(TerminalSettingStatus terminalSettingStatus, string value)
        {
            Action<EmvEventsListener> f = (x => x.onReturnReadTerminalSettingResult(terminalSettingStatus, value));
            NotifyAll(f);
        }

        public override void onReturnReadWiFiSettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnReadWiFiSettingsResult(isSuccess, data));
            NotifyAll(f);
        }

        /// <summary>
        /// Results for enabling and disabling account selection and amount input arrive as separate
        /// callbacks, and each is relayed on its own.
        /// </summary>
        public override void onReturnEnableAccountSelectionResult(bool isSuccess)
        {
            Action<EmvEventsListener> f = (x => x.onReturnEnableAccountSelectionResult(isSuccess));
            NotifyAll(f);
        }

        public override void onReturnEnableInputAmountResult(bool isSuccess)
        {
            Action<EmvEventsListener> f = (x => x.onReturnEnableInputAmountResult(isSuccess));
            NotifyAll(f);
        }

        /// <summary>
        /// All listeners share the capkList instance, so removing entries in one listener changes
        /// what later listeners see.
        /// </summary>
        public override void onReturnCAPKList(List<CAPK> capkList)
        {
            Action<EmvEventsListener> f = (x => x.onReturnCAPKList(capkList));
            NotifyAll(f);
        }

        public override void onReturnCAPKDetail(CAPK capk)
        {
            Action<EmvEventsListener> f = (x => x.onReturnCAPKDetail(capk));
            NotifyAll(f);
        }

        public override void onReturnCAPKLocation(string location)
        {
            Action<EmvEventsListener> f = (x => x.onReturnCAPKLocation(location));
            NotifyAll(f);
        }

        public override void onReturnUpdateCAPKResult(bool isSuccess)
        {
            Action<EmvEventsListener> f = (x => x.onReturnUpdateCAPKResult(isSuccess));
            NotifyAll(f);
        }

        public override void onReturnEmvReportList(Dictionary<string, string> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnEmvReportList(data));
            NotifyAll(f);
        }

        public override void onReturnEmvReport(string tlv)
        {
            Action<EmvEventsListener> f = (x => x.onReturnEmvReport(tlv));
            NotifyAll(f);
        }

        public override void onReturnDisableAccountSelectionResult(bool isSuccess)
        {
            Action<EmvEventsListener> f = (x => x.onReturnDisableAccountSelectionResult(isSuccess));
            NotifyAll(f);
        }

        public override void onReturnDisableInputAmountResult(bool isSuccess)
        {
            Action<EmvEventsListener> f = (x => x.onReturnDisableInputAmountResult(isSuccess));
            NotifyAll(f);
        }

        public override void onReturnPhoneNumber(PhoneEntryResult phoneEntryResult, string phoneNumber)
        {
            Action<EmvEventsListener> f = (x => x.onReturnPhoneNumber(phoneEntryResult, phoneNumber));
            NotifyAll(f);
        }

        public override void onReturnEmvCardDataResult(bool isSuccess, string tlv)
        {
            Action<EmvEventsListener> f = (x => x.onReturnEmvCardDataResult(isSuccess, tlv));
            NotifyAll(f);
        }

        public override void onReturnEmvCardNumber(bool isSuccess, string cardNumber)
        {
            Action<EmvEventsListener> f = (x => x.onReturnEmvCardNumber(isSuccess, cardNumber));
            NotifyAll(f);
        }

        public override void onReturnInjectSessionKeyResult(bool isSuccess, Dictionary<string, string> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnInjectSessionKeyResult(isSuccess, data));
            NotifyAll(f);
        }

        /// <summary>
        /// All four values are relayed unchanged, including atrLength; atrLength is not compared
        /// with atr here.
        /// </summary>
        public override void onReturnPowerOnIccResult(bool isSuccess, string ksn, string atr, int atrLength)
        {
            Action<EmvEventsListener> f = (x => x.onReturnPowerOnIccResult(isSuccess, ksn, atr, atrLength));
            NotifyAll(f);
        }

        public override void onReturnPowerOffIccResult(bool isSuccess)
        {
            Action<EmvEventsListener> f = (x => x.onReturnPowerOffIccResult(isSuccess));
            NotifyAll(f);
        }

        public override void onReturnApduResult(bool isSuccess, Dictionary<string, object> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnApduResult(isSuccess, data));
            NotifyAll(f);
        }

        /// <summary>
        /// Requests such as application selection go to every listener; the collection does not
        /// pick one listener to answer.
        /// </summary>
        public override void onRequestSelectApplication(List<string> appList)
        {
            Action<EmvEventsListener> f = (x => x.onRequestSelectApplication(appList));
            NotifyAll(f);
        }

        public override void onRequestSetAmount()
        {
            Action<EmvEventsListener> f = (x => x.onRequestSetAmount());
            NotifyAll(f);
        }

        public override void onRequestPinEntry(PinEntrySource pinEntrySource)
        {
            Action<EmvEventsListener> f = (x => x.onRequestPinEntry(pinEntrySource));
            NotifyAll(f);
        }

        /// <summary>
        /// There are two onRequestOnlineProcess overloads, and each relays to the listener overload
        /// with the same parameters.
        /// </summary>
        public override void onRequestOnlineProcess(string tlv)
        {
            Action<EmvEventsListener> f = (x => x.onRequestOnlineProcess(tlv));
            NotifyAll(f);
        }

        /// <summary>
        /// The four string arguments are forwarded in the same order in which they were received.
        /// </summary>
        public override void onRequestOnlineProcess(string tlv, string cardData, string expiryDate, string cardNumber)
        {
            Action<EmvEventsListener> f = (x => x.onRequestOnlineProcess(tlv, cardData, expiryDate, cardNumber));
            NotifyAll(f);
        }

        public override void onRequestTerminalTime()
        {
            Action<EmvEventsListener> f = (x => x.onRequestTerminalTime());
            NotifyAll(f);
        }

        public override void onRequestDisplayText(DisplayText displayText)
        {
            Action<EmvEventsListener> f = (x => x.onRequestDisplayText(displayText));
            NotifyAll(f);
        }

        public override void onRequestClearDisplay()
        {
            Action<EmvEventsListener> f = (x => x.onRequestClearDisplay());
            NotifyAll(f);
        }

        public override void onRequestFinalConfirm()
        {
            Action<EmvEventsListener> f = (x => x.onRequestFinalConfirm());
            NotifyAll(f);
        }

        /// <summary>
        /// index and isReprint are captured for each call, so each listener sees the values for
        /// this print request.
        /// </summary>
        public override void onRequestPrintData(int index, bool isReprint)
        {
            Action<EmvEventsListener> f = (x => x.onRequestPrintData(index, isReprint));
            NotifyAll(f);
        }

        public override void onPrintDataCancelled()
        {
            Action<EmvEventsListener> f = (x => x.onPrintDataCancelled());
            NotifyAll(f);
        }

        public override void onPrintDataEnd()
        {
            Action<EmvEventsListener> f = (x => x.onPrintDataEnd());
            NotifyAll(f);
        }

        public override void onWaitingReprintOrPrintNext()
        {
            Action<EmvEventsListener> f = (x => x.onWaitingReprintOrPrintNext());
            NotifyAll(f);
        }

        /// <summary>
        /// batteryStatus is passed through as received, with no threshold check here.
        /// </summary>
        public override void onBatteryLow(BatteryStatus batteryStatus)
        {
            Action<EmvEventsListener> f = (x => x.onBatteryLow(batteryStatus));
            NotifyAll(f);
        }

        /// <summary>
        /// A listener that throws while handling onError is removed like any other failing
        /// listener, and the error is not delivered to it again.
        /// </summary>
        public override void onError(Error errorState, string errorMessage)
        {
            Action<EmvEventsListener> f = (x => x.onError(errorState, errorMessage));
            NotifyAll(f);
        }

        /// <summary>
        /// The three-argument overload relays to the listener's three-argument onError and keeps
        /// targetEMVOperation.
        /// </summary>
        public override void onError(Error errorState, string errorMessage, EmvOperationType targetEMVOperation)
        {
            Action<EmvEventsListener> f = (x => x.onError(errorState, errorMessage, targetEMVOperation));
            NotifyAll(f);
        }

        public override void onSessionInitialized()
        {
            Action<EmvEventsListener> f = (x => x.onSessionInitialized());
            NotifyAll(f);
        }

        /// <summary>
        /// The parameterless form and the form with an operation type are each relayed to their
        /// matching overload.
        /// </summary>
        public override void onSessionInitialized(EmvOperationType targetEMVOperation)
        {
            Action<EmvEventsListener> f = (x => x.onSessionInitialized(targetEMVOperation));
            NotifyAll(f);
        }

        public override void onSessionError(SessionError sessionError, string errorMessage)
        {
            Action<EmvEventsListener> f = (x => x.onSessionError(sessionError, errorMessage));
            NotifyAll(f);
        }

        public override void onDeviceHere(bool isHere)
        {
            Action<EmvEventsListener> f = (x => x.onDeviceHere(isHere));
            NotifyAll(f);
        }

        public override void onReturnNfcDataExchangeResult(bool isSuccess, Dictionary<string, string> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnNfcDataExchangeResult(isSuccess, data));
            NotifyAll(f);
        }

        /// <summary>
        /// nfcDetectCardResult is relayed together with its data dictionary, which every listener
        /// shares.
        /// </summary>
        public override void onReturnNfcDetectCardResult(NfcDetectCardResult nfcDetectCardResult, Dictionary<string, object> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnNfcDetectCardResult(nfcDetectCardResult, data));
            NotifyAll(f);
        }

        public override void onReturnControlLEDResult(bool isSuccess, string errorMessage)
        {
            Action<EmvEventsListener> f = (x => x.onReturnControlLEDResult(isSuccess, errorMessage));
            NotifyAll(f);
        }

        /// <summary>
        /// VASResult and its data dictionary go to every listener, and the dictionary is shared as
        /// in the other callbacks.
        /// </summary>
        public override void onReturnVasResult(VASResult result, Dictionary<string, object> data)
        {
            Action<EmvEventsListener> f = (x => x.onReturnVasResult(result, data));
            NotifyAll(f);
        }

        public override void onRequestStartEmv()
        {
            Action<EmvEventsListener> f = (x => x.onRequestStartEmv());
            NotifyAll(f);
        }
        /// <summary>
        /// Power and standby notifications are relayed like the rest, and a listener that throws on
        /// one of them is removed and misses all later events.
        /// </summary>
        public override void onPowerDown()
        {
            Action<EmvEventsListener> f = (x => x.onPowerDown());
            NotifyAll(f);
        }

        public override void onPowerButtonPressed()
        {
            Action<EmvEventsListener> f = (x => x.onPowerButtonPressed());
            NotifyAll(f);
        }

        /// <summary>
        /// A device reset does not clear the listener collection; registered listeners stay until
        /// they are unregistered or removed after throwing.
        /// </summary>
        public override void onDeviceReset()
        {
            Action<EmvEventsListener> f = (x => x.onDeviceReset());
            NotifyAll(f);
        }
        public override void onEnterStandbyMode()
        {
            Action<EmvEventsListener> f = (x => x.onEnterStandbyMode());
            NotifyAll(f);
        }
    }
}
