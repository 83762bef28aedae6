using System.Collections.Generic;

namespace HBServiceEngine
{
    /// <summary>
    /// Where a tile stands among the HomeBase tiles. The payroll plug-in uses the first name set, the
    /// order-checks plug-in the second.
    /// </summary>
    public enum APP_PRIORITY
    {
        AP_NORMAL = 5,
        APP_PRIORITY_7 = 7
    }

    /// <summary>
    /// What a service's Execute did. Both name sets are in use: SS_* by the payroll plug-in,
    /// SERVICE_STATUS_* by the order-checks plug-in.
    /// </summary>
    public enum SERVICE_STATUS
    {
        SS_INVALID,
        SS_SUCCESS,
        SS_INPROGRESS,
        SERVICE_STATUS_INVALID = SS_INVALID,
        SERVICE_STATUS_SUCCESS = SS_SUCCESS,
        SERVICE_STATUS_INPROGRESS = SS_INPROGRESS
    }

    /// <summary>Payment methods a purchase offers (SupportedPaymentType) or uses (PaymentType).</summary>
    public enum PAYMENT_TYPE
    {
        PAYMENT_TYPE_ECHECK,
        PAYMENT_TYPE_CC,
        PAYMENT_TYPE_ECHECK_CC
    }

    /// <summary>
    /// One HomeBase tile of a service. A struct: services fill a member copy field by field and add
    /// it to their list.
    /// </summary>
    public struct srvMetaData
    {
        public string serviceID;
        public string subTypeID;
        public APP_PRIORITY priority;
        public string srvIcon;
        public string srvText4Image;
        public string srvTextunderImage;
        public bool isSubscribed;
    }

    /// <summary>A service hands the engine its current tiles through this callback.</summary>
    public delegate void WorkCompletedCallBack(List<srvMetaData> srvmetadatalist);
}
