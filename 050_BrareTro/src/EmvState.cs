/*
 * Holds a device connection mode and a mutable snapshot of device session state. Callers set
 * status, errors, display text, card-check results and device info, and ToString renders them as a
 * JSON-shaped string. Every set of Status also appends to a transition log that starts at
 * "connect".
 */
using System.Collections.Generic;
using Bbpos.BBDevice.ClassicDesktop;

namespace BrareTro
{
    public class EmvConnectionMode
    {
        public EmvConnectionMode()
        {
            // Starts at None until a caller assigns a mode.
            Mode = EmvConnectMode.None;
        }

        public EmvConnectMode Mode { get; set; }
    }

    public class EmvState
    {
        /// <summary>
        /// Never cleared; e.g. setting Status to A then B gives "connect =&gt; A =&gt; B".
        /// </summary>
        private string _stateTransitionLog;

        public EmvState()
        {
            ErrorDetails = string.Empty;
            DisplayText = string.Empty;
            CheckCardResult = string.Empty;
            CheckCardMode = CheckCardMode.SWIPE;
            EMVDeviceType = EMVDeviceType.UNKNOWN;
            //for debugging purposes
            _stateTransitionLog = "connect";
        }

        private EmvStatus _status;

        public EmvStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                // Appended even when the new value equals the old one, so repeats appear in the
                // log.
                _stateTransitionLog += " => " + _status.ToString();
            }
        }

        public string GetStateTransition()
        {
            return _stateTransitionLog;
        }

        
        public Error ErrorCode { get; set; }
        
        public SessionError SessionErrorCode { get; set; }

        public TransactionResult transactionResult { get; set; }

        public string ErrorDetails { get; set; }

        public string DisplayText { get; set; }

        public CheckCardMode CheckCardMode { get; set; }

        public EMVDeviceType EMVDeviceType { get; set; }

        public string CheckCardResult { get; set; }

        public Dictionary<string, string> DeviceInfo { get; set; }

        public override string ToString()
        {
            // Doubled braces print literal braces. DeviceInfo goes in unquoted as a nested object
            // through ToJsonString, or {} when null. SessionErrorCode and EMVDeviceType are left
            // out.
            return string.Format("{{\"Status\":\"{0}\", \"DisplayText\":\"{1}\", \"ErrorCode\":\"{2}\", \"ErrorDetails\":\"{3}\", \"TxnResult\":\"{4}\", \"CheckCardResult\":\"{5}\", \"DeviceInfo\":{6}, \"State transition\":\"{7}\", \"CheckCardMode\":\"{8}\"}}",
                _status,
                DisplayText,
                ErrorCode,
                ErrorDetails,
                transactionResult,
                CheckCardResult,
                ((DeviceInfo != null) ? DeviceInfo.ToJsonString() : "{}"),
                _stateTransitionLog,
                CheckCardMode);
        }
    }
}
