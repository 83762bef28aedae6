/*
 * Enumerations for the EMV card reader flow: reader models, USB connect outcomes, the operation
 * using the reader, refund screen images and the status steps of an EMV session.
 */
namespace BrareTro
{
    public enum EMVDeviceType
    {
        UNKNOWN = 0,
        BBPOS_BT21 = 1,
        BBPOS_BT31 = 2,
        BBPOS_BTNODE = 3,
    }

    public enum EmvConnectMode
    {
        None = 0,
        UsbConnected = 1,
        UsbAlreadyConnected = 2,
        UsbNotConnected = 3,
    }

    /// <summary>
    /// The parameter download passes ParameterDownload both when connecting over USB and when
    /// asking for the API lock, marking which operation is using the reader.
    /// </summary>
    public enum EmvOperationType
    {
        None = 0,
        PCCP = 1,
        ParameterDownload = 2,
    }

    public enum EmvRefundTransactionIndicatorImage
    {
        BeginEmvTransaction = 0,
        TransactionInProgress = 1,
        DipError = 2,
        CardReadError = 3,
        RemoveCard = 4,
        ReInsertCard = 5,
        InsertChipCard = 6,
        DeviceIsBusy = 7,
        DeviceNotSupported = 8,
    }

    /// <summary>
    /// Statuses run from USB connect and session setup, through card reading and the transaction
    /// result, to CAPK list and update requests and device info.
    /// </summary>
    public enum EmvStatus
    {
        None = 0,
        UsbDisConnected = 1,
        UsbConnected = 2,
        SessionInitialized = 3,
        SessionReset = 4,
        SessionError = 5,
        WaitingForCard = 6,
        ReturnTransactionResult = 7,
        ReturnBatchData = 8,
        RequestOnlineProcess = 9,
        RequestSetAmount = 10,
        RequestTerminalTime = 11,
        ReturnAmountConfirmResult = 12,
        ReturnCheckCardResult = 13,
        ReturnCancelCheckCardResult = 14,
        RequestFinalConfirm = 15,
        FinalConfirmFormFalse = 16,
        FinalConfirmFormTrue = 17,
        RequestSelectApplication = 18,
        RequestSelectApplicationFalse = 19,
        RequestSelectApplicationTrue = 20,
        RequestCapkList = 21,
        RequestCapkUpdate = 22,
        EmvError = 23,
        ReturnDeviceInfo = 24,
    }
}
