/*
 * Names the options a client can set on a browser control, as public static strings;
 * ODControlConfig reads URL and AuthRealmRequired through getControlOption.
 */
using System;

namespace FenriVex.Browser.Utils
{
    public class QBBrowserParam
    {
        /// <summary>
        /// All members are static, so an instance carries no state.
        /// </summary>
        public QBBrowserParam()
        {
        }

        /// <summary>
        /// ODControlConfig.isValidURL reads this option, parses it as a Uri and checks only its
        /// host.
        /// </summary>
        public static String URL = "URL";    
        public static String AUTHFAILUREFALLBACKURL = "AuthFailureFallbackUrl";
        public static String WINDOWTYPE = "WINDOWTYPE";
        /// <summary>
        /// Its value "AUTH" differs only in case from ODHydratorCommon.AuthName, "Auth".
        /// </summary>
        public static String AUTHTYPE = "AUTH";
        /// <summary>
        /// Read with Boolean.TryParse; a missing option counts as true, and it matters only for the
        /// QBDT_OII auth type.
        /// </summary>
        public static String AUTHREALMREQUIRED = "AuthRealmRequired";
        public static String HEIGHT = "HEIGHT";                            
        public static String WIDTH = "WIDTH";
        public static String WINDOWTITLE = "WindowTitle";
        public static String ISWINDOWRESIZABLE = "IsWindowResizable";
        public static String HAPID = "HapId";
        public static String AUTHFAILUREREDIRECTIONREQUIRED = "IsAuthFailureRedirectionRequired";
        public static String TITLECHANGESUPPORTED = "TitleChangeSupported";
        public static String SHOWSTATUSBAR = "ShowStatusBar";
        public static String SSLCERTSUPPORTED = "SSLCertSupported";
        public static String SHOWADDRESSBAR = "ShowAddressBar";
        public static String SHOWNAVIGATIONBAR = "ShowNavigationBar";
        public static String SHOWPROGRESSBAR = "ShowProgressBar";
        public static String DOWNLOADANIMATIONSUPPORTED = "DownloadAnimationSupported";
        public static String MINHEIGHT = "MINHEIGHT";
        public static String MINWIDTH = "MINWIDTH";
        public static String ENABLEBROWSEREXPERIENCE = "EnableBrowserExperience";
        public static String PREROAURL = "PreRoaUrl";
        public static String RFAPREROAURL = "RFAPreROAURL";
        public static String RFAURL = "RFAUrl";
        public static String RFAPOINTOFNEED = "RFAPointOfNeed";
        public static String RFABUSINESSROLES = "RFABusinessRoles";
        public static String RFAOFFERINGROLES = "RFAOfferingRoles";
        public static String RFAEDUCATIONPOPUP = "RFAShowEducationPopUp";
        public static String RFASHOWRFA = "RFAShowRFA";
        public static String AUTHMMACAROLECHECKREQUIRED = "AuthMMACARoleCheckRequired";
        public static String AUTHURLREALMMARKERENABLED = "AuthUrlRealmMarkerEnabled";
        /// <summary>
        /// Unlike the option names around it, this value is a hash-delimited marker string.
        /// </summary>
        public static String AUTHURLREALMMARKER = "#RealmId#";
        public static String HIDEMODALTITLEBAR = "HideModalTitleBar";
        public static string WINDOWENABLEMAXIMIZEBUTTON = "WindowEnableMaximizeButton";


    }
}
