namespace BrareTro.EMVParameterDownload
{
    /// <summary>The EMV parameter download task's queue settings.</summary>
    public static class EMVDownloadTaskGeneric
    {
        /// <summary>Minutes after plug-in before the queue first runs the task.</summary>
        public const int START_DELAY_MINS = 1;

        /// <summary>Days the queued task stays valid.</summary>
        public const int VALIDITY_DAYS = 30;

        public const int RETRY_CNT = 3;

        /// <summary>The task's data, which the task does not read.</summary>
        public const string DUMMY_TQ_DATA = "";
    }

    public static class Utils
    {
        /// <summary>The chip card (EMV) feature switch of the config engine.</summary>
        public static bool IsEmvFeatureEnabled()
        {
            return KillSwitchHelper.IsFeatureEnabled("PAYMENTS_EMV", "EMVEnabled");
        }
    }
}
