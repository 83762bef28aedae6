using System;
using System.ServiceModel;
using ManagedCommon.Utils.Tracing;
using ManagedConfigEngine;
using System.Net.NetworkInformation;
using ManagedCommon.QBEnvironment;
using ManagedCommon.Process;
using ManagedCommon.Utils;

namespace OLBCustomerCentralClient
{
    // This class is responsible for loading and managing config parameters
    // from the Config Engine.
    public class CCConfigurationManager
    {

        #region managedConfig_strings

        //DCE keys
        const string DCE_OLBEWC_V2_KEY = "OLBEWC_V2";
        /// <summary>
        /// The lookups below use two-key entries under the OLBEWC_V2 section for global settings.
        /// They use three-key entries (section, kbankID, key) for per-bank settings.
        /// </summary>
        const string DCE_OLBEWC_ENDPOINTURL_KEY = "EWCEndpointURL";
        const string DCE_OLBEWC_BINDINGCONFIG_KEY = "EWCBindingConfig";
        const string DCE_OLBEWC_AGGCLASSICDISABLED_KEY = "aggClassic_Disabled";
        const string DCE_OLBEWC_AGGCLASSIC_DISABLEDMSG_KEY = "aggClassic_Disabled_Msg";
        const string DCE_OLBEWC_AGGCLASSIC_DISABLEDKBLink_KEY = "aggClassic_Disabled_KBLink";
        const string DCE_OLBEWC_V2_BankMap_KEY = "BankIDMap";
        const string DCE_EWC_DEFAULT_ERRORMSG_KEY = "EWC_Default_ErrorMsg";
        const string DCE_institutionID_KEY = "institutionID";
        const string DCE_OLBEWC_FDPENABLED_KEY = "isFDPSupported";
        const string DCE_providerID_KEY = "providerID";
        const string DCE_FDP_ADD_CONNECTION_URL_KEY = "FdpAddConnectionUrl";
        const string DCE_FDP_REFRESH_CONNECTION_URL_KEY = "FdpRefreshConnectionUrl";
        const string DCE_FDP_STATUS_CONNECTION_URL_KEY = "FdpStatusConnectionUrl";
        const string DCE_FDP_MANAGE_CONNECTION_URL_KEY = "FdpManageConnectionsUrl";
        const string DCE_disableEWC_KEY = "disableEWC";
        const string DCE_disableEWC_Message_KEY = "disableEWC_Message";
        const string DCE_disableEWC_KBLink_KEY = "disableEWC_KBLink";
        //Disable EWC warning Dialog 
        const string DCE_showEWCDiscoWarning_KEY = "showEWCDiscoWarning";
        const string DCE_disableEWCDiscoWarning_Message_KEY = "disableEWCDiscoWarning_Message";
        const string DCE_disableEWCDiscoWarning_KBLink_KEY = "disableEWCDiscoWarning_KBLink";

        const string DCE_disableDC_KEY = "disableDC";
        const string DCE_DC_deactivationMessage_KEY = "DCDeactivationMessage";
        const string DCE_DC_dactivationURL_KEY = "DCDeactivationURL";
        const string DCE_enableSS_on_Setup_KEY = "enableSS_Setup";
        const string DCE_enableWSI_on_Setup_KEY = "enableWSI_Setup";

        const string DCE_PAUTH_INTUITPROPERTY_KEY = "PAuth_IntuitProperty";
        const string DCE_PAUTH_PARTNERUID_KEY = "PAuth_PartnerUID";
        const string DCE_PAUTH_USE_IE_KEY = "PAuth_UseIE";
        const string DCE_PAUTH_SCOPE_KEY = "PAuth_Scope";
        const string DCE_PAUTH_REDIRECTURL_KEY = "PAuth_RedirectURL";

        const string DCE_enableSS_WSI_Migration_KEY = "enableSSToWSI_Migration";
        const string DCE_SS_WSI_MigrationMsg_KEY = "SSToWSI_MigrationMessage";
        const string DCE_WSI_Error198Msg_KEY = "WSI_Error198Message";
        const string DCE_WSI_Error324Msg_KEY = "WSI_Error324Message";
        const string DCE_WSI_Error350Msg_KEY = "WSI_Error350Message";
        const string DCE_WSIMigrationKBLink_KEY = "WSIMigrationKBLink";
        const string DCE_WSI_Error198_KBLink_KEY = "WSI_Error198_KBLink";
        const string DCE_WSI_Error324_KBLink_KEY = "WSI_Error324_KBLink";
        const string DCE_WSI_Error350_KBLink_KEY = "WSI_Error350_KBLink";
        const string DCE_QBPROACTIVEEWC_ENABLE_KEY = "QBProactiveEnableEWC";
        const string DCE_QBPROACTIVEDC_ENABLE_KEY = "QBProactiveEnableDC";
        const string DCE_QBPROACTIVE_MESSAGE_KEY = "QBProactiveMessage";
        const string DCE_QBPROACTIVE_ENDDATE_KEY = "QBProactiveEndDate";
        #endregion

        /// <summary>
        /// This is the bank key resolved by Initialize. When it is empty, every per-bank lookup is
        /// skipped: string getters return their built-in defaults, and flags take their
        /// unknown-bank result. That result differs between methods.
        /// </summary>
        string kbankID = System.String.Empty;

        string pauth_IntuitProperty = System.String.Empty;
        string pauth_PartnerUID = System.String.Empty;
        string pauth_Scope = System.String.Empty; 
        string pauth_RedirectURL = System.String.Empty;
        /// <summary>
        /// This starts true and can only ever be set to false. Once a read turns it off, it stays
        /// off for the life of this instance.
        /// </summary>
        bool pauth_isIEBrowser = true;
        /// <summary>
        /// These static fields are shared by all instances. Nothing in this class reads or writes
        /// them.
        /// </summary>
        static string pauth_authorizationUrl = System.String.Empty;
        static string pauth_TokenURL = System.String.Empty;

        string CCInstitutionID = System.String.Empty;
        string CCProviderID = System.String.Empty;

        /// <summary>
        /// Each call builds a new instance and reads the bank map again. Nothing is cached between
        /// calls.
        /// </summary>
        public  static CCConfigurationManager GetInstance(string BID) {
            return new CCConfigurationManager(BID);
        }

        // This ctor reads the settings for the given bankID from the Config Engine.
        public CCConfigurationManager(string BID)
        {
            // Resolution happens once, here. Config changes made after construction are not seen
            // by kbankID, but later per-bank getters still read current values.
            Initialize(BID);
        }
              
        // init the contents of this object
        private void Initialize(string BID) {
            try
            {
                // -1 is only a placeholder. TryParse overwrites it on both success and failure.
                decimal bankid = -1;
                decimal diskbankid = -1;

                //Construct BID and kbankID from  BankIDMap

                string[] bankids = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_OLBEWC_V2_BankMap_KEY).Split(',');

                // A numeric BID is matched by value, not by text. For example, BID "0123" matches
                // a map entry "123", and kbankID takes the map's spelling, "123". Default decimal
                // parsing also accepts surrounding spaces, so " 123" in the map matches too.
                if (decimal.TryParse(BID, out bankid))
                {
                    //passed BID is  GBID
                    foreach(string diskid in bankids)
                    {
                        // Entries that do not parse as numbers are skipped. The first numeric
                        // match wins, so a duplicate entry later in the map is never used.
                        if (decimal.TryParse(diskid, out diskbankid))
                        {
                            if (diskbankid == bankid)
                            {
                                kbankID = diskid;
                                break;
                            }
                        }

                    }

                }
                else if(GetConfigValue(DCE_OLBEWC_V2_KEY, BID)!= null)
                {
                    //passed BID is kbankID
                    kbankID = BID;
                }
                else
                {
                    // A numeric BID that is not in the map also ends with kbankID empty, because
                    // the field keeps its initial value.
                    kbankID = System.String.Empty;
                }
            }
            catch (System.Exception e)
            {
                // Any failure during resolution is logged and swallowed. The object is still
                // usable, but it behaves as an unknown bank.
                TraceMessage.Error("IDX::DCE Error" + e.ToString());
                kbankID = System.String.Empty;
            }
        }
        
        // Returns the config value with the specified keys from the Config Engine.
        static protected string GetConfigValue(string key1, string key2)
        {
            // Missing keys are handled by callers as null or empty. Every caller checks with
            // IsNullOrEmpty before using the value.
            return ConfigEngine.Instance.GetValue(key1, key2);
        }

        // Returns the config value with the specified 3 keys from the Config Engine.
        static protected string GetConfigValue(string key1, string key2, string key3)
        {
           return ConfigEngine.Instance.GetValue(key1, key2, key3);
        }

        // read base url from Cloud Services. This method will
        // throw a Exception if the key is not found in  Cloud Services.
        static protected string ReadFromCloudServices(string key) {
            // Exceptions from the environment helper propagate to the caller. Only a missing
            // helper or an empty URL produces an empty-string result.
            try {
                QBEnvironment helper = QBEnvironment.CreateQBEnvironment();
                if (null != helper) {
                    string url = helper.ReadBaseURLForKey(key);
                    if (!string.IsNullOrEmpty(url)) {
                        return url;
                    }
                }
            } catch (System.Exception e) {
                throw e;
            }

            return string.Empty;
        }

        //This function will Get the agg Classic button status
        public static bool isAggClassicEnabled()
        {
            bool isEWCEnabled = true;
            // Only "1", "true" in any case, or an exact "T" turns the feature off. Any other
            // value, including "t" or "yes", leaves it enabled, as does a missing key.
            string isAggClassicDisabled = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_OLBEWC_AGGCLASSICDISABLED_KEY);

            if (!string.IsNullOrEmpty(isAggClassicDisabled))
            {
                if (isAggClassicDisabled.Equals("1") || String.Equals(isAggClassicDisabled, "true", StringComparison.OrdinalIgnoreCase) || isAggClassicDisabled.Equals("T"))
                {
                    isEWCEnabled = false;
                }
            }
            return isEWCEnabled;
        }

        //This function will return the EWCEndpointURL From DCE
        public static string GetEWCEndpointURL()
        {
            // Unlike the message getters, this returns null rather than a default when the key is
            // absent or empty. Callers must handle null.
            string EndpointURL = null;

            string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_OLBEWC_ENDPOINTURL_KEY);

            if (!string.IsNullOrEmpty(readvalue))
            {
                EndpointURL = readvalue;
            }

            return EndpointURL;
        }

        //This function will return the EWCBindingConfig From DCE
        public static string GetEWCBindingConfig()
        {
            // This returns null when the key is absent or empty. No built-in binding default
            // exists.
            string EWCBindingConfig = null;

            string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_OLBEWC_BINDINGCONFIG_KEY);

            if (!string.IsNullOrEmpty(readvalue))
            {
                EWCBindingConfig = readvalue;
            }
            return EWCBindingConfig;
        }
//This function will return the AggClassic DisabledMessage From DCE
         public static string GetAggClassicDisabledMessage()
        {
            // This default is used when the config value is missing or empty. A configured empty
            // string cannot blank the message.
            string DisabledMessage = "Express Web Connect isn't supported. Please remove this feed.";
            string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_OLBEWC_AGGCLASSIC_DISABLEDMSG_KEY);

            if (!string.IsNullOrEmpty(readvalue))
            {
                DisabledMessage = readvalue;
            }
            return DisabledMessage;
        }

        //This function will return the Generic OLBEWC service error Message
        public static string GetEWCDefaultErrorMessage()
        {
            string EWCDefaultError = "We couldn't setup your account. Please try again.";
            string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_EWC_DEFAULT_ERRORMSG_KEY);

            if (!string.IsNullOrEmpty(readvalue))
            {
                EWCDefaultError = readvalue;
            }
            return EWCDefaultError;
        }

        //This function will return the AggClassic Disabled KB Link From DCE
        public static string GetAggClassicDisabledKBLink()
        {
            // Help-link getters follow the same rule: the configured link wins when it is
            // non-empty, otherwise this fallback is returned.
            string DisabledKBLink = "https://help.example/articles/1638552";
            string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_OLBEWC_AGGCLASSIC_DISABLEDKBLink_KEY);

            if (!string.IsNullOrEmpty(readvalue))
            {
                DisabledKBLink = readvalue;
            }
            return DisabledKBLink;
        }
        //This function will be used to check if a kBID is available from DCE
        public bool IsBIDAvailableInConfig(string bId,bool suppressMsg = false)
        {
            //check if the bankID is availble in DCE
            if (string.IsNullOrEmpty(kbankID))
            {
                if(!suppressMsg)
                    TraceMessage.Info("IDX::Failed to get the bankID :" + bId + " from DCE");
                // This assignment changes nothing, because this branch is reached only when
                // kbankID is already empty.
                kbankID = System.String.Empty;
                return false;
            }
            else
                return true;
        }

        //This function will get the institutionID for bankID from DCE this is used during BA
        public bool GetInstitutionID(string bid, ref string  CCInstitutionID,bool suppressMsg = false)
        {
            try
            {
                // No institution ID is returned for a bank whose EWC is disabled, even if one is
                // configured. In that case the ref argument is left untouched and the result is
                // false.
                if (!string.IsNullOrEmpty(kbankID) && this.isEWCEnabledForBID())
                {
                    CCInstitutionID = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_institutionID_KEY);
                    if (string.IsNullOrEmpty(CCInstitutionID))
                    {
                        if (!suppressMsg)
                            TraceMessage.Error("IDX::Failed to get the Institution ID for : " + bid + " from DCE");
                        return false;
                    }
                    else
                    {
                        this.CCInstitutionID = CCInstitutionID;
                        return true;
                    }
                }

                return false;
            }

            catch (System.Exception e)
            {
                // Config errors are rethrown wrapped, unlike Initialize, which swallows them.
                throw new CCExceptionHandling.CCExceptionBase("IDX::DCE Error", e.ToString());
            }
        }
        //This function will get the enableFDP feature availability from DCE
        public bool isFDPEnabledForBID()
        {
            // The default here is off. A missing key or an unknown bank means FDP is not
            // supported.
            bool isFDPEnabled = false;

            try
            {
                //check if the bankID is availble in DCE
                if (!string.IsNullOrEmpty(kbankID))
                {
                    string isFDPSupported = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID,DCE_OLBEWC_FDPENABLED_KEY);

                    
                    if (!string.IsNullOrEmpty(isFDPSupported))
                    {
                        // The logic is inverted compared with the disable flags. Only "0", "false"
                        // in any case, or an exact "F" means off. Any other non-empty value, such
                        // as "yes", means on.
                        if (isFDPSupported.Equals("0") || String.Equals(isFDPSupported, "false", StringComparison.OrdinalIgnoreCase) || isFDPSupported.Equals("F"))
                        {
                            isFDPEnabled = false;
                        }
                        else
                        {
                            isFDPEnabled = true;
                        }
                    }
                   
                }

                return isFDPEnabled;
            }

            catch (System.Exception e)
            {
                throw new CCExceptionHandling.CCExceptionBase("IDX::DCE Error", e.ToString());
            }
        }

        //This function will get the providerID for bankID from DCE  this is used during BA
        public bool GetProviderID(string bid, ref string CCProviderID, bool suppressMsg = false)
        {
            try
            {
                if (!string.IsNullOrEmpty(kbankID))
                {
                    CCProviderID = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_providerID_KEY);
                    if (string.IsNullOrEmpty(CCProviderID))
                    {
                        if (!suppressMsg)
                            TraceMessage.Error("IDX::Failed to get the Provider ID for : " + bid + " from DCE");
                        return false;
                    }
                    else
                    {
                        this.CCProviderID = CCProviderID;
                        return true;
                    }
                }

                return false;
            }

            catch (System.Exception e)
            {
                throw new CCExceptionHandling.CCExceptionBase("IDX::DCE Error", e.ToString());
            }
        }

        //This function will get the add connection url from Cloud Services or DCE
        public static string GetFDPAddConnectionUrl()
        {
            // All four FDP URL getters use the same three-step fallback: the cloud base URL plus a
            // path suffix, then the DCE value, then a built-in URL.
            string readvalue = System.String.Empty;

            try
            {
                if (!Helper.IsNullOrEmpty(readvalue = ReadFromCloudServices("BANKFEEDS_CONNECTION_URL"))) {
                    readvalue = readvalue + "/addConnection";
                }
                else {
                    readvalue = string.Empty;
                }
                // This runs only when the cloud lookup returned nothing. If that lookup throws,
                // the DCE lookup is skipped and the built-in URL is used.
                if (string.IsNullOrEmpty(readvalue))
                    readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_FDP_ADD_CONNECTION_URL_KEY);
            }

            catch (System.Exception)
            {
                TraceMessage.Info("IDX::Failed to get the FDPAddConnectionUrl from DCE. Using the Fallback Url");
            }

           // Reaching this point with nothing means both sources were empty or failed. The
           // hard-coded URL guarantees a non-empty result.
           if (Helper.IsNullOrEmpty(readvalue))
                return "https://bankfeeds.example/qbdt-olb-idx-ui/addConnection";

            return readvalue;
        }

        //This function will get the manage connection url from Cloud Services or DCE
        public static string GetFDPManageConnectionUrl()
        {
            string readvalue = System.String.Empty;

            try
            {
                // The same fallback order applies here, with the /manageConnections suffix on the
                // cloud base only.
                if (!Helper.IsNullOrEmpty(readvalue = ReadFromCloudServices("BANKFEEDS_CONNECTION_URL"))) {
                    readvalue = readvalue + "/manageConnections";
                }
                else {
                    readvalue = string.Empty;
                }
                if (string.IsNullOrEmpty(readvalue))
                    readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_FDP_MANAGE_CONNECTION_URL_KEY);
            }

            catch (System.Exception)
            {
                TraceMessage.Info("IDX::Failed to get the FDPManageConnectionUrl from DCE. Using the Fallback Url");
            }

            if (Helper.IsNullOrEmpty(readvalue))
                return "https://bankfeeds.example/qbdt-olb-idx-ui/manageConnections";

            return readvalue;
        }

        //This function will get the status connection url from Cloud Services or DCE
        public static string GetFDPStatusConnectionUrl()
        {
            string readvalue = System.String.Empty;

            try
            {
                // The same fallback order applies here, with the /statusConnection suffix on the
                // cloud base only.
                if (!Helper.IsNullOrEmpty(readvalue = ReadFromCloudServices("BANKFEEDS_CONNECTION_URL"))) {
                    readvalue = readvalue + "/statusConnection";
                }
                else {
                    readvalue = string.Empty;
                }
                if (string.IsNullOrEmpty(readvalue))
                    readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_FDP_STATUS_CONNECTION_URL_KEY);
            }

            catch (System.Exception)
            {
                TraceMessage.Info("IDX::Failed to get the FDPStatusConnectionUrl from DCE. Using the Fallback Url");
            }

            if (Helper.IsNullOrEmpty(readvalue))
                return "https://bankfeeds.example/qbdt-olb-idx-ui/statusConnection";

            return readvalue;
        }

        //This function will get the refresh connection url from Cloud Services or DCE
        public static string GetFDPRefreshConnectionUrl()
        {
            string readvalue = System.String.Empty;

            try
            {
                // The same fallback order applies here, with the /refreshConnection suffix on the
                // cloud base only.
                if (!Helper.IsNullOrEmpty(readvalue = ReadFromCloudServices("BANKFEEDS_CONNECTION_URL"))) {
                    readvalue = readvalue + "/refreshConnection";
                }
                else {
                    readvalue = string.Empty;
                }
                if (string.IsNullOrEmpty(readvalue))
                    readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, DCE_FDP_REFRESH_CONNECTION_URL_KEY);
            }

            catch (System.Exception)
            {
                TraceMessage.Info("IDX::Failed to get the FDPRefreshConnectionUrl from DCE. Using the Fallback Url");

            }

            if (Helper.IsNullOrEmpty(readvalue))
                return "https://bankfeeds.example/qbdt-olb-idx-ui/refreshConnection";

            return readvalue;
        }

        //This function is used to decides if EWC is enabled or disabled for a bankID
        public bool isEWCEnabledForBID()
        {
            //check if EWC agg classic is enabled or not first
            if (!isAggClassicEnabled())
                return false;

            bool isEWCEnabled = true;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
               

                // A missing or empty key means enabled. Only "1", "true" in any case, or an exact
                // "T" disables it.
                string disableEWC = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_disableEWC_KEY);

                if (!string.IsNullOrEmpty(disableEWC))
                {
                    if (disableEWC.Equals("1") || String.Equals(disableEWC, "true", StringComparison.OrdinalIgnoreCase) || disableEWC.Equals("T"))
                    {
                        isEWCEnabled = false;
                    }
                    else
                    {
                        isEWCEnabled = true;
                    }
                }
                else
                    isEWCEnabled = true;
                return isEWCEnabled;
            }

            //bankID is not available. return false
            return false;

        }
        //This function is used to decides if EWC disable warning diog popup needs to be shown or not
        public bool isShowEWCDiscoWarningEnabledForBID()
        {
            bool isEWCDiscoWarning = false;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                // The warning is shown only for "1", "true" in any case, or "T". Unrecognised
                // values, a missing key, or an unknown bank mean it is not shown.
                string showEWCDiscoWarning = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_showEWCDiscoWarning_KEY);
                if (!string.IsNullOrEmpty(showEWCDiscoWarning))
                {
                    if (showEWCDiscoWarning.Equals("1") || String.Equals(showEWCDiscoWarning, "true", StringComparison.OrdinalIgnoreCase) || showEWCDiscoWarning.Equals("T"))
                    {
                        isEWCDiscoWarning = true;
                    }
                    else if (showEWCDiscoWarning.Equals("0") || String.Equals(showEWCDiscoWarning, "false", StringComparison.OrdinalIgnoreCase) || showEWCDiscoWarning.Equals("F"))
                    {
                        isEWCDiscoWarning = false;
                    }


                }
                return isEWCDiscoWarning;
               
            }
            return isEWCDiscoWarning;

        }
        //This function is used to decides if EWC is enabled or disabled for a bankID for proactive during OLB
        public bool isQBProactiveEWCEnabledForBID()
        {
            // The default is on. An unknown bank or a missing key gives true, which is the
            // opposite of isEWCEnabledForBID for unknown banks.
            bool isEWCEnabled = true;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {


                string isQBProactiveEnableEWC = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_QBPROACTIVEEWC_ENABLE_KEY);

                if (!string.IsNullOrEmpty(isQBProactiveEnableEWC))
                {
                    // Only "0", "false" in any case, or an exact "F" turns this off. Any other
                    // value leaves it on.
                    if (isQBProactiveEnableEWC.Equals("0") || String.Equals(isQBProactiveEnableEWC, "false", StringComparison.OrdinalIgnoreCase) || isQBProactiveEnableEWC.Equals("F"))
                    {
                        isEWCEnabled = false;
                    }
                    else
                    {
                        isEWCEnabled = true;
                    }
                }
            }

            return isEWCEnabled;

        }

        //This function is used to decides if DC is enabled or disabled for a bankID  during OLB
        public bool isQBProactiveDCEnabledForBID()
        {
                       

            // This follows the same rule as the EWC check: on by default, with an unknown bank
            // also treated as on.
            bool isDCEnabled = true;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                string isQBProactiveEnableDC = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_QBPROACTIVEDC_ENABLE_KEY);

                if (!string.IsNullOrEmpty(isQBProactiveEnableDC))
                {
                    if (isQBProactiveEnableDC.Equals("0") || String.Equals(isQBProactiveEnableDC, "false", StringComparison.OrdinalIgnoreCase) || isQBProactiveEnableDC.Equals("F"))
                    {
                        isDCEnabled = false;
                    }
                    else
                    {
                        isDCEnabled = true;
                    }
                }
            }

            return isDCEnabled;
        }
        //This function will be used to get the EWC disable message
        public string GetEWCDisabledMessageForBID()
        {
            string EWCDisabledMessage = "Express Web Connect isn't supported for your bank. Please remove this feed.";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_disableEWC_Message_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    EWCDisabledMessage = readvalue;
                }

            }
            return EWCDisabledMessage;
        }
        //This function will be used to get the EWC disable Warning message
        public string GetEWCDiscoWarningMessageForBID()
        {
            // This default text is returned whenever no per-bank message is configured.
            string EWCDisablePopUpMessage = "We’ve updated Bank Feeds to make for a more secure and enhanced banking experience. You’ll need to set up your connection again, on or before 04/30/2021, to apply the updates.";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_disableEWCDiscoWarning_Message_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    EWCDisablePopUpMessage = readvalue;
                }

            }
            return EWCDisablePopUpMessage;
        }

        //This function will be used to get the EWC disable KB Link
        public string GetEWCDisabledKBLinkForBID()
        {
            string EWCDisabledKBLink = "https://help.example/articles/1638552";

            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_disableEWC_KBLink_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    EWCDisabledKBLink = readvalue;
                }
            }
            return EWCDisabledKBLink;
        }

               
        //This function will be used to get the EWC disable KB Link  for Disco  warning dialog
        public string GetEWCDiscoWarningKBLinkForBID()
        {
            string EWCDisabledKBLink = "https://help.example/bank-connectivity/switch-direct-connect-express-web-connect-online";

            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_disableEWCDiscoWarning_KBLink_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    EWCDisabledKBLink = readvalue;
                }
            }
            return EWCDisabledKBLink;
        }

        //This function will be used to get the QBProactive EWC enddate
        public string GetQBproactiveEndDate()
        {
           // The value is returned as text, not parsed, so callers get whatever is configured,
           // unvalidated. The default is in seconds since the Unix epoch.
           string QBProactiveboardAccstartdate =     "1525132800"; //epoch time in sec
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_QBPROACTIVE_ENDDATE_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    QBProactiveboardAccstartdate = readvalue;
                }

            }
            return QBProactiveboardAccstartdate;
        }

        //This function is used to decides if DC is deactivated for a bankID
        public bool IsDCDisabled()
        {
            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                // This initial true is always replaced below. A missing key leaves DC active.
                bool isDCDisabled = true;

                string disableDC = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_disableDC_KEY);

                if (!string.IsNullOrEmpty(disableDC))
                {
                    // Only "1", "true" in any case, or an exact "T" marks DC as deactivated. An
                    // unknown bank also reports it as not deactivated.
                    if (disableDC.Equals("1") || String.Equals(disableDC, "true", StringComparison.OrdinalIgnoreCase) || disableDC.Equals("T"))
                    {
                        isDCDisabled = true;
                    }
                    else
                    {
                        isDCDisabled = false;
                    }

                }
                else
                    isDCDisabled = false;

                return isDCDisabled;
            }

            //bankID is not available. return false
            return false;

        }

        //This function will be used to get DC deactivation message  for BID
        public string GetDCDeactiavtionMessage()
        {
            string DCDeactivationMessage = "Example Bank stopped supporting your connection method. Set up this feed again to keep importing your transactions to FenriVex.";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_DC_deactivationMessage_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    DCDeactivationMessage = readvalue;
                }

            }
            return DCDeactivationMessage;
        }

        //This function will be used to get DC deactivation URL  for BID
        public string GetDCDeactivationURL()
        {
            string DCDeactivationURL = "https://help.example/articles/1638552";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_DC_dactivationURL_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    DCDeactivationURL = readvalue;
                }
            }
            return DCDeactivationURL;
        }

        //This function is used to decides if SS is enabled or disabled for a bankID on setup
        public bool isSScrapeEnabledOnSetupForBID()
        {
            //check if EWC or EWC agg classic is enabled or not first
            if (!isEWCEnabledForBID() || !isAggClassicEnabled())
                return false;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                bool isSStyped = true;

                string enableSS = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_enableSS_on_Setup_KEY);

                if (!string.IsNullOrEmpty(enableSS))
                {
                    // Only "1" or "true" in any case enables this. Unlike the disable flags, "T"
                    // is not recognised and counts as off. A missing key counts as on.
                    if (enableSS.Equals("1") || String.Equals(enableSS, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        isSStyped = true;
                    }
                    else
                    {
                        isSStyped = false;
                    }
                }
                else
                    isSStyped = true;

                return isSStyped;
            }

            //bankID is not available. return false
            return false;
        }

        //This function is used to decides if WSI is enabled or disabled for a bankID on setup
        public bool isWSIEnabledOnSetupForBID()
        {
            //check if EWC or EWC agg classic is enabled or not first
            if (!isEWCEnabledForBID() || !isAggClassicEnabled())
                return false;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                bool isWSItyped = true;

                string enableWSI = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_enableWSI_on_Setup_KEY);

                if (!string.IsNullOrEmpty(enableWSI))
                {
                    // This follows the same rule as screen-scrape setup: "1" or "true" means on,
                    // any other non-empty value means off, and a missing key means on.
                    if (enableWSI.Equals("1") || String.Equals(enableWSI, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        isWSItyped = true;
                    }
                    else
                    {
                        isWSItyped = false;
                    }
                }
                else
                    isWSItyped = true;

                return isWSItyped;
            }

            //bankID is not available. return false
            return false;
        }

        //This function is used to decides if SS to WSI Migration Feature is Available
        public bool isSS_WSIMigrationEnabledForBID()
        {
            //check if EWC or EWC agg classic is enabled or not first
            if (!isEWCEnabledForBID() || !isAggClassicEnabled())
                return false;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                bool isSSToWSIAvailable = true;

                string enableSS_WSI_Migration = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_enableSS_WSI_Migration_KEY);

                if (!string.IsNullOrEmpty(enableSS_WSI_Migration))
                {
                    // Migration follows the same rule: "1" or "true" means on, any other non-empty
                    // value means off, and a missing key means on. It also requires EWC to be
                    // enabled.
                    if (enableSS_WSI_Migration.Equals("1") || String.Equals(enableSS_WSI_Migration, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        isSSToWSIAvailable = true;
                    }
                    else
                    {
                        isSSToWSIAvailable = false;
                    }
                }
                else
                    isSSToWSIAvailable = true;

                return isSSToWSIAvailable;
            }

            //bankID is not available. return false
            return false;
        }

        //This function will be used to get SS to WSI Migration  message  for BID
        public string GetSS_WSIMigrationMessage()
        {
            string SS_WSIMigrationMessage = "Example Bank stopped supporting your connection method. Set up this feed again to keep importing your transactions to FenriVex.";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_SS_WSI_MigrationMsg_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    SS_WSIMigrationMessage = readvalue;
                }

            }
            return SS_WSIMigrationMessage;
        }

        //This function will be used to get WSI Error 198 message  for BID
        public string GetWSI_Error198Message()
        {
            string WSI_Error198Message = "You're signed in with a different Intuit ID than the one used to set up this account. Sign in with the right ID to download transactions.";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_WSI_Error198Msg_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    WSI_Error198Message = readvalue;
                }

            }
            return WSI_Error198Message;
        }

        //This function will be used to get WSI Error 324 message  for BID
        public string GetWSI_Error324Message()
        {
            string WSI_Error324Message = "FenriVex doesn't have permission to download account data. Set up this feed again to give us access.";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_WSI_Error324Msg_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    WSI_Error324Message = readvalue;
                }

            }
            return WSI_Error324Message;
        }

        //This function will be used to get WSI Error 350 message  for BID
        public string GetWSI_Error350Message()
        {
            string WSI_Error350Message = "Your access to this feed is deactivated. You have either removed access to this account via your bank or using this account with another FenriVex company file. Setup this feed again to give us access.";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_WSI_Error350Msg_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    WSI_Error350Message = readvalue;
                }

            }
            return WSI_Error350Message;
        }

        //This function will be used to get SS to WSI Migration  KBArticle  for BID
        public string GetSS_WSIMigrationKBLink(bool suppressMsg = false)
        {
            string SS_WSIMigrationKBLink = "https://help.example/articles/1638552";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_WSIMigrationKBLink_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    SS_WSIMigrationKBLink = readvalue;
                }

            }
            return SS_WSIMigrationKBLink;
        }
        //This function will be used to get WSI Error 198 KBArticle  for BID
        public string GetWSI_Error198_KBLink(bool suppressMsg = false)
        {
            string WSIError198KBLink = "https://help.example/articles/1638552";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_WSI_Error198_KBLink_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    WSIError198KBLink = readvalue;
                }

            }
            return WSIError198KBLink;
        }
        //This function will be used to get WSI Error 324 KBArticle  for BID
        public string GetWSI_Error324_KBLink(bool suppressMsg = false)
        {
            string WSIError324KBLink = "https://help.example/articles/1638552";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_WSI_Error324_KBLink_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    WSIError324KBLink = readvalue;
                }

            }
            return WSIError324KBLink;
        }
        //This function will be used to get WSI Error 350 KBArticle  for BID
        public string GetWSI_Error350_KBLink(bool suppressMsg = false)
        {
            string WSIError350KBLink = "https://help.example/articles/1638552";
            if (!string.IsNullOrEmpty(kbankID))
            {
                string readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_WSI_Error350_KBLink_KEY);

                if (!string.IsNullOrEmpty(readvalue))
                {
                    WSIError350KBLink = readvalue;
                }

            }
            return WSIError350KBLink;
        }

        #region Pauth_Properties
        //Get the PartnerUID and IntuitProperty from DCE 
        public string Pauth_PartnerUID
        {
                get
                {
                return GetPauthPartnerUID();
                }
        }
        
        public string Pauth_IntuitProperty
        {
                get
                {
                return GetIntuitProperty();
                }
        }

        public string Pauth_Scope
        {
                get
                {
                return GetPauthScope();
                }
        }

        public string Pauth_RedirectURL
        {
                get
                {
                return GetRedirectURL();
                }

        }
        /// <summary>
        /// This reads the config each time, but once the result becomes false it cannot become true
        /// again on this instance.
        /// </summary>
        public bool Pauth_isIEBrowser
        {
                get
                {
                return getPauthBrowserType();
                }

        }
        bool getPauthBrowserType()
        {
            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {


                string readvalueIE = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_PAUTH_USE_IE_KEY);

                if (!string.IsNullOrEmpty(readvalueIE))
                {
                    // "F" is matched case-insensitively here, unlike the other flag checks in this
                    // class, so "f" also turns this off.
                    if (readvalueIE.Equals("0") || String.Equals(readvalueIE, "false", StringComparison.OrdinalIgnoreCase) ||
                            String.Equals(readvalueIE, "F", StringComparison.OrdinalIgnoreCase))
                    {
                        pauth_isIEBrowser = false;
                    }
                }
            }

            return pauth_isIEBrowser;
        }
            string GetPauthPartnerUID()
            {
            string readvalue = System.String.Empty;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_PAUTH_PARTNERUID_KEY);
            }
            

            // A missing value or an unknown bank falls back to the built-in partner ID, not an
            // empty string.
            if (!String.IsNullOrEmpty(readvalue))
                pauth_PartnerUID = readvalue;
            else
                pauth_PartnerUID = "capitalone";

            return pauth_PartnerUID;

        }

        string GetIntuitProperty()
        {

            string readvalue = System.String.Empty;
            if (!string.IsNullOrEmpty(kbankID))
            {
                readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_PAUTH_INTUITPROPERTY_KEY);
            }

            // A missing value or an unknown bank falls back to the built-in property name.
            if (!String.IsNullOrEmpty(readvalue))
                pauth_IntuitProperty = readvalue;
            else
                pauth_IntuitProperty = "qbdt";

            return pauth_IntuitProperty;
        }

        string GetPauthScope()
        {
            string readvalue = System.String.Empty;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_PAUTH_SCOPE_KEY);
            }

            // Scope has no built-in default, so callers receive an empty string when none is
            // configured.
            if (!String.IsNullOrEmpty(readvalue))
                pauth_Scope = readvalue;
            else
                pauth_Scope = "";

            return pauth_Scope;

        }

        string GetRedirectURL()
        {
            string readvalue = System.String.Empty;

            //check if the bankID is availble in DCE
            if (!string.IsNullOrEmpty(kbankID))
            {
                readvalue = GetConfigValue(DCE_OLBEWC_V2_KEY, kbankID, DCE_PAUTH_REDIRECTURL_KEY);
            }

            // A missing value or an unknown bank falls back to the built-in app redirect URI.
            if (!String.IsNullOrEmpty(readvalue))
                pauth_RedirectURL = readvalue;
            else
                pauth_RedirectURL = "com.fenrivexdesktop.app://oauth2redirect";

            return pauth_RedirectURL;

        }

        #endregion //Pauth_Properties

    }
}
