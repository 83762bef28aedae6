// Stands in for the BBPOS SDK's value types: the reader's key record and the codes it reports.
namespace Bbpos.BBDevice.ClassicDesktop
{
    /// <summary>A certification authority public key held in a slot (location) of the reader.</summary>
    public class CAPK
    {
        public string location;
        public string rid;
        public string index;
        public string exponent;
        public string modulus;
        public string checksum;
        public string size;
    }

    public enum CheckCardMode { SWIPE, INSERT, TAP, SWIPE_OR_INSERT, SWIPE_INSERT_ONLY, SWIPE_INSERT_TAP }

    public enum CheckCardResult { NONE, NO_CARD, INSERTED_CARD, NOT_ICC, BAD_SWIPE, MSR, TAP_CARD_DETECTED }

    public enum TransactionType { GOODS, SERVICES, CASHBACK, REFUND }

    public enum EmvOption { START, START_WITH_FORCE_ONLINE }

    public enum TransactionResult { APPROVED, DECLINED, CANCEL, CARD_REMOVED, TRANSACTION_TERMINATED }

    public enum DisplayText { PRESENT_CARD, PROCESSING, APPROVED, DECLINED, REMOVE_CARD, TRANSACTION_TERMINATED }

    public enum Error { UNKNOWN, Device_BUSY, Device_AlreadyConnected, USB_DEVICE_NOT_FOUND, INPUT_INVALID, COMM_ERROR, CMD_NOT_AVAILABLE }

    public enum ConnectionMode { NONE, USB, BLUETOOTH }

    public enum SessionError { INVALID_VENDOR_TOKEN, DEVICE_NOT_INITIALIZED }

    public enum CurrencyCharacter { MINOR_UNIT_1 }

    public enum TerminalSettingStatus { SUCCESS, FAILED }

    public enum PinEntryResult { ENTERED, CANCEL }

    public enum PrintResult { SUCCESS }

    public enum VASResult { SUCCESS }

    public enum PinEntrySource { KEYPAD }

    public enum AccountSelectionResult { SUCCESS }

    public enum ContactlessStatus { NOT_READY }

    public enum ContactlessStatusTone { NONE }

    public enum DisplayPromptResult { OK }

    public enum FunctionKey { NONE }

    public enum BatteryStatus { LOW }

    public enum PowerSource { BATTERY }

    public enum DeviceResetReason { UNKNOWN }

    public enum NfcDetectCardResult { NONE }

    public enum AmountInputType { AMOUNT_ONLY }

    public enum PhoneEntryResult { ENTERED }
}
