/*
 * Status codes for the EMV parameter download, shared by FileDownloader, ParameterUpdater and
 * PTQTask, together with a device type enum.
 */
namespace BrareTro.EMVParameterDownload
{
    public enum DeviceType
    {
        IngenicoPinPad = 0,
        MagtekEDynamo = 1,
    }

    public enum UpdateStatus
    {
        DOWNLOAD_FAILED = 0,
        DOWNLOAD_SUCCEEDED = 1,
        FILE_NOT_MODIFIED = 2,
        DEVICE_UNAVAILABLE = 3,
        DEVICE_BUSY = 4,
        UPDATE_SUCCEEDED = 5,
        UPDATE_FAILED = 6,
    }
}
