/*
 * Serves as a COM-visible bridge that script in the payments sign-in window calls to run the
 * sign-in flow, read company, login and token values, store preferences and run host-application
 * commands. Most public methods log a trace line and then forward to the WPF window, to one of two
 * proxy objects, or to singletons such as PaymentsIdentityManager. Reads go through GetValueByKey,
 * which maps a lower-cased key to a single lookup. The aggregate keys build JSON dictionaries by
 * calling GetValueByKey again for their members. AuthenticateUser stores the script's response
 * handler, and AuthenticateUserResponse reads it later, so the first call must come before the
 * second.
 */
using BBDeviceManager;
using Intuit.SDP.BlueBottle.ConfigEngine;
using IUSWrapper;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Misc;
using ManagedCommon.Utils.Network;
using ManagedCommon.Utils.Tracing;
using PaymentsDeviceDiagnostics;
using BrareTro.Deprecated;
using BrareTro.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Windows;

namespace BrareTro.PaymentsIdentity
{
    /// <summary>
    /// Script reaches this object through COM, so the class has to stay COM-visible, and its public
    /// methods form the surface that script can call. The permission attribute demands full trust
    /// from callers.
    /// </summary>
    [ComVisibleAttribute(true)]
    [PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class PaymentsIdentityScriptBridge
    {
        /// <summary>
        /// This is the window whose browser, grids and buttons this bridge drives. It is set once
        /// by the constructor.
        /// </summary>
        private PaymentsIdentityUI _wpfWindow;
        /// <summary>
        /// AuthenticateUser stores this value, and AuthenticateUserResponse reads it. It holds
        /// either an absolute URL to navigate to or the name of a script function to invoke, and it
        /// stays null until AuthenticateUser runs.
        /// </summary>
        private string _responseHandler;
        /// <summary>
        /// Most company, user, preference and command calls go through this proxy.
        /// </summary>
        private ProxyToQB proxyToQb;
        /// <summary>
        /// In the shown code this proxy is used only for the "companyrealmid" lookup.
        /// </summary>
        private ManagedCommon.Utils.ProxyToQb managedProxy;
        /// <summary>
        /// GetValueByKey returns this for "objectversion", which makes it the first field of the
        /// basic-data JSON.
        /// </summary>
        private const string SCRIPT_DATA_VERSION = "3.0";

        public PaymentsIdentityScriptBridge(PaymentsIdentityUI wpfWindow)
        {
            _wpfWindow = wpfWindow;
            proxyToQb = new ProxyToQB();
            managedProxy = new ManagedCommon.Utils.ProxyToQb();
        }

        /// <summary>
        /// Width and height arrive as strings from script.
        /// </summary>
        public void SetWindowSize(string width, string height)
        {
            // Any exception from the window is logged as a warning and not passed back to script.
            try
            {
                double dwidth;
                double dheight;

                // A failed parse leaves the value at 0 and does not throw. For example, ("800",
                // "abc") calls SetWindowSize(800, 0).
                double.TryParse(width, out dwidth);
                double.TryParse(height, out dheight);

                _wpfWindow.SetWindowSize(dwidth, dheight);
                TraceMessage.Info("WASABI: Setting window size: (" + width + " x " + height + ")");

            }
            catch (Exception e)
            {
                TraceMessage.Warning("WASABI: Setting window size failed" + e.Message);
            }
        }


        public void SetWindowTitle(string title)
        {
            // There is no try block here, so an exception from the window reaches the calling
            // script.
            _wpfWindow.SetTitle(title);
        }


        /*
         * Called by the script side, 
         * to ask for user to authenticate
         */
        public string AuthenticateUser(string email, bool email_readonly, bool openWithSignUpPage, string responseHandler)
        {
            try
            {
                TraceMessage.Info("WASABI: Authenticate User Login: readonly:" + email_readonly.ToString() + " sign up:" + openWithSignUpPage.ToString());
                // The handler is saved before the control loads, so AuthenticateUserResponse can
                // find it. It stays saved even when loading fails and "failure" is returned.
                _responseHandler = responseHandler;
                _wpfWindow.LoadIUSControl(email, email_readonly, openWithSignUpPage);
            }
            catch (Exception e)
            {
                TraceMessage.Warning("WASABI: Loading IUS Control failed :" + e.Message);
                return "failure";
            }
            return "success";
        }

        public void ShowLoginWindowNonPaymentsAccount()
        {
            // This forwards directly to the window, with no logging or error handling.
            _wpfWindow.ShowLoginWindowNonPaymentsAccount();
        }

        /*
         * Called by the script side, 
         * to ask for ECR page to be shown
         */
        public string ShowECRPage(string url)
        {
            try
            {
                TraceMessage.Info("WASABI: Initiating ECR Workflow");
                // Any exception while starting the flow turns into the string "failure" instead of
                // reaching script.
                _wpfWindow.InitiateECRFlow(url);
            }
            catch (Exception e)
            {
                TraceMessage.Warning("WASABI: Initiate ECR Workflow failed :" + e.Message);
                return "failure";
            }
            return "success";

        }


        /*
         * Passes the authentication result on to the response handler
         */
        public void AuthenticateUserResponse(string result)
        {
            try
            {
                // The handler chooses how the result is delivered. An absolute URL is navigated
                // to, and the result is only logged. Any other string is treated as a script
                // function name and invoked with the result as its single argument.
                bool isWellFormedURIResult = Uri.IsWellFormedUriString(_responseHandler, UriKind.Absolute);
                if (isWellFormedURIResult == true)
                {
                    TraceMessage.Info("WASABI: AuthenticateUserResponse :" + result);
                    _wpfWindow.NavigateToURL(_responseHandler);
                }
                else
                {
                    _wpfWindow.Browser.InvokeScript(_responseHandler, new String[] { result });
                }
            }
            catch (Exception e)
            {
                // Navigation and script failures are logged together with the handler value and
                // are not rethrown.
                TraceMessage.Warning("WASABI: Failed to Navigate: Exception: " + e.Message + "Handler: " + _responseHandler);
            }

        }

        /* 
         * Logoff the payments user
         */
        public int SignOut(string fromWhere)
        {
            // A null or empty source is reported as "none", both in the trace and in the reason
            // string passed to PaymentsSignOut. That method's integer result goes back to script
            // unchanged.
            string tmp = "none";
            if (fromWhere != null && fromWhere.Length > 0)
            {
                tmp = fromWhere;
            }
            TraceMessage.Info("WASABI: Logging off current user. Triggered from: " + tmp);
            return PaymentsIdentityManager.Instance.PaymentsSignOut("From Script: " + tmp);
        }

        public void ClearSession()
        {
            TraceMessage.Info("WASABI: Clearing Session variables");
            // This only delegates to PaymentsIdentityManager.ClearSession.
            PaymentsIdentityManager.Instance.ClearSession();
        }

        /// <summary>
        /// Builds a JSON object with five fields, each filled through GetValueByKey, so a failed
        /// lookup becomes "" and does not throw. The elapsed wall-clock time is logged in seconds.
        /// The keys must stay distinct, because Dictionary.Add throws on a duplicate.
        /// </summary>
        private string GetPaymentAccountCenterInfo()
        {
            DateTime start = DateTime.Now;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            string key;

            key = "loginstatus";
            dict.Add(key, GetValueByKey(key));

            key = "paymentsidentitystatus";
            dict.Add(key, GetValueByKey(key));

            key = "hasrealmaccess";
            dict.Add(key, GetValueByKey(key));

            key = "ispaymentsaccountactive";
            dict.Add(key, GetValueByKey(key));

            key = "paymentsemailid";
            dict.Add(key, GetValueByKey(key));

            DateTime end = DateTime.Now;
            TimeSpan ts = end.Subtract(start);
            string timetaken = ts.TotalSeconds.ToString();
            TraceMessage.Info("WASABI: Time taken to execute GetPaymentAccountCenterInfo (in seconds) : " + timetaken);

            return dict.ToJsonString();
        }

        // This function generates a 128bit (16bytes) key
        // DO NOT CHANGE!
        private byte[] GetHashKey()
        {
            // Builds 16 fixed ASCII characters and returns them as 16 bytes. GetBasicData passes
            // them as the key to PaymentsCrypto.GetHash, so changing any character changes every
            // hash it produces.
            char[] chars = new char[16];

            chars[0] = 'H'; chars[1] = 'A'; chars[2] = 'S'; chars[3] = 'H'; chars[4] = 'K'; chars[5] = 'E'; chars[6] = 'Y'; chars[7] = 'P'; chars[8] = 'L'; chars[9] = 'A';
            chars[10] = 'C'; chars[11] = 'E'; chars[12] = 'H'; chars[13] = 'O'; chars[14] = 'L'; chars[15] = 'D';

            return Encoding.ASCII.GetBytes(chars);
        }

        // Similarly here..
        // DO NOT CHANGE
        private byte[] GetPw()
        {
            // Returns 8 fixed ASCII bytes that GetBasicData passes to AESEncryptToBase64. Changing
            // them changes every ciphertext GetBasicData produces.
            char[] chars = new char[8];

            chars[0] = 'P'; chars[1] = 'W'; chars[2] = 'P'; chars[3] = 'L'; chars[4] = 'A'; chars[5] = 'C'; chars[6] = 'E'; chars[7] = 'H';

            return Encoding.ASCII.GetBytes(chars);
        }

        /// <summary>
        /// Collects twelve fields into a dictionary and serializes it with ToJsonString. Eleven
        /// fields come from GetValueByKey, and the last is the current local time. GetBasicData
        /// hashes and encrypts the result.
        /// </summary>
        private string GetBasicDataJson()
        {
            string value;

            DateTime start = DateTime.Now;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            string key;

            key = "objectversion";
            dict.Add(key, GetValueByKey(key));

            key = "companyauthid";
            dict.Add(key, GetValueByKey(key));

            key = "companyrealmid";
            dict.Add(key, GetValueByKey(key));

            key = "companyfilename";
            // The three free-text values (file name, company name and user name) go through
            // JavaScriptStringEncode, so quotes and backslashes are escaped. For example, A"B
            // becomes A\"B.
            value = HttpUtility.JavaScriptStringEncode(GetValueByKey(key));
            dict.Add(key, value);

            key = "companyname";
            value = HttpUtility.JavaScriptStringEncode(GetValueByKey(key));
            dict.Add(key, value);

            key = "currentusername";
            value = HttpUtility.JavaScriptStringEncode(GetValueByKey(key));
            dict.Add(key, value);

            key = "companyuid";
            dict.Add(key, GetValueByKey(key));

            key = "licensenumber";
            dict.Add(key, GetValueByKey(key));

            key = "oauthenabledpaymentsactivation";
            dict.Add(key, GetValueByKey(key));

            key = "isRealmMergeEnabled";
            // The JSON key keeps its mixed case, while the lookup still matches because
            // GetValueByKey lower-cases keys.
            dict.Add(key, GetValueByKey(key));

            key = "getcoreauthid";
            dict.Add(key, GetValueByKey(key));

            key = "currenttime";
            // This reuses the timestamp taken at the start, formatted as short date plus long time
            // in the current culture.
            dict.Add(key, start.ToShortDateString() + " " + start.ToLongTimeString());

            return dict.ToJsonString();
        }

        /// <summary>
        /// Produces the "readbasicinfo" value. It is the fixed text "100", then a three-digit
        /// length, then that many hash characters, then the Base64 AES ciphertext of the basic-data
        /// JSON. The length field tells the reader where the hash ends and the ciphertext begins.
        /// </summary>
        private string GetBasicData()
        {
            byte[] pw = GetPw();
            string jsonstr = GetBasicDataJson();
            PaymentsCrypto pc = new PaymentsCrypto();

            // Encoding.ASCII turns any non-ASCII character into '?', so the same bytes feed both
            // the hash and the encryption.
            byte[] plainbytes = Encoding.ASCII.GetBytes(jsonstr);

            // firs get the hash
            string hash = PaymentsCrypto.GetHash(plainbytes, GetHashKey());
            int tmp = hash.Length;
            tmp = tmp / 2;
            hash = hash.Substring(tmp);

            tmp = hash.Length;
            // Example: a kept hash of 32 characters gives "100" + "032" + the 32 characters + the
            // ciphertext. "D3" pads the length to three digits.
            jsonstr = "100" + tmp.ToString("D3") + hash + pc.AESEncryptToBase64(plainbytes, pw);

            return jsonstr;
        }

        /// <summary>
        /// Builds the token-expiry JSON returned for "alltokensexpiryinfo", with seven fields. Each
        /// span is read once, and its date string is derived from that same span, so each
        /// millisecond field and its date field describe the same instant. Only the forced-expiry
        /// date goes through GetValueByKey.
        /// </summary>
        private string GetAllExpiryInfo()
        {
            DateTime start = DateTime.Now;
            Dictionary<string, string> dict = new Dictionary<string, string>();

            string key;
            // The automatic shared-token span comes from BrareTroSignIn. The maximum span and both
            // date strings come from PaymentsIdentityManager.
            TimeSpan sharedTokenAutoValidity = BrareTroSignIn.Instance.GetSharedTokenExpiryTimeSpan();
            TimeSpan sharedTokenMaxValidity = PaymentsIdentityManager.Instance.GetSharedTokenMaxValidity();
            string sharedTokenAutoValidity_dateTime = PaymentsIdentityManager.Instance.GetSharedTokenAutoExpiryTime_String(sharedTokenAutoValidity);
            string sharedTokenMaxValidity_dateTime = PaymentsIdentityManager.Instance.GetSharedTokenMaxValidityDate_String(sharedTokenMaxValidity);

            TimeSpan tokenveracity = PaymentsIdentityManager.Instance.GetTokenExpiryTimeSpan();
            string tokenveracity_dateTime = PaymentsIdentityManager.Instance.GetTokenExpiryDateTime_String(tokenveracity);
            key = "sharedtokenexpiryinmilliseconds";
            dict.Add(key, sharedTokenMaxValidity.TotalMilliseconds.ToString());

            key = "sharedtokenforcedexpirydate";
            dict.Add(key, GetValueByKey(key));

            key = "sharedtokenmaxvaliditydate";
            dict.Add(key, sharedTokenMaxValidity_dateTime);

            key = "sharedtokenautoexpirydate";
            dict.Add(key, sharedTokenAutoValidity_dateTime);

            key = "sharedtokenautoexpiryinmilliseconds";
            dict.Add(key, sharedTokenAutoValidity.TotalMilliseconds.ToString());

            key = "usertokenexpiry";
            // Under this key the JSON carries the date string. GetValueByKey("usertokenexpiry")
            // returns the TimeSpan's own ToString instead.
            dict.Add(key, tokenveracity_dateTime);

            key = "usertokenexpiryinmilliseconds";
            dict.Add(key, tokenveracity.TotalMilliseconds.ToString());


            // The elapsed time is logged in seconds, the same way as in
            // GetPaymentAccountCenterInfo.
            DateTime end = DateTime.Now;
            TimeSpan ts = end.Subtract(start);
            string timetaken = ts.TotalSeconds.ToString();

            TraceMessage.Info("WASABI: Time taken to execute GetAllExpiryInfo (in seconds) : " + timetaken);

            return dict.ToJsonString();
        }

        /* 
         * Called by the script side, to Read the properties
         */
        public string GetValueByKey(string key)
        {
            // This is the single read path for script and for the JSON builders in this class. The
            // key is lower-cased, so matching ignores case. An unknown key, a failing lookup or a
            // null key (ToLower throws inside the try) all return "", so callers cannot tell a
            // failure from an empty value.
            TraceMessage.Info("WASABI: Executing GetValueByKey: " + key);
            // This empty string is what comes back when no case assigns a value or an exception is
            // caught.
            string value = "";
            int tmp = 0;

            try
            {
                TimeSpan tmpTime;
                switch (key.ToLower())
                {
                    case "psid":
                        value = proxyToQb.GetPSID();
                        break;

                    case "ddenabled":
                        value = proxyToQb.CheckDDEnabled(true).ToString() ?? "";
                        break;

                    case "ddenabledactive":
                        value = proxyToQb.CheckDDEnabled(false).ToString() ?? "";
                        break;

                    case "objectversion":
                        value = SCRIPT_DATA_VERSION;
                        break;

                    case "companyauthid":
                        value = proxyToQb.GetAuthId();
                        break;

                    case "companyfilename":
                        value = proxyToQb.GetCompanyFileName();
                        break;

                    case "companyname":
                        value = proxyToQb.GetCompanyName();
                        break;

                    case "companyuid":
                        value = proxyToQb.GetCompanyUID();
                        break;

                    case "companyrealmid":
                        value = managedProxy.GetIUSRealmId();
                        break;

                    case "licensenumber":
                        // The license number is read as the application's
                        // "Application.LicenseNumber" ACE value, not through a dedicated proxy
                        // method.
                        value = proxyToQb.GetACEValue("Application.LicenseNumber");
                        break;

                    case "currentusername":
                        value = proxyToQb.GetCurrentUserName();
                        break;

                    case "ipnemailid":
                        value = proxyToQb.GetIPNEmail();
                        break;

                    case "ippemailid":
                        value = proxyToQb.GetIPPEmail();
                        break;

                    case "companyemailid":
                        value = proxyToQb.GetCompanyEmailID();
                        break;

                    case "companyinfo":
                        value = proxyToQb.GetCompanyInfo();
                        break;

                    case "paymentsemailid":
                        value = PaymentsIdentityManager.Instance.GetPaymentsUserEmailId();
                        break;

                    case "skipcount":
                        // Integer results are turned into decimal strings by concatenating with
                        // "".
                        tmp = PaymentsIdentityManager.Instance.GetRemainingSkipCount();
                        value = tmp + "";
                        break;
                    case "readbasicinfo":
                        // This returns the encrypted blob built by GetBasicData, not plain JSON.
                        value = GetBasicData();
                        break;

                    case "maxskipcount":
                        tmp = PaymentsIdentityManager.Instance.GetMaxSkipCount();
                        value = tmp + "";
                        break;

                    case "loginstatus":
                        // The login state is cast to int, so script receives its numeric value,
                        // for example "0" and not an enum name.
                        value = ((int)PaymentsIdentitySignIn.Instance.LoginState(false)) + "";
                        break;

                    case "paymentsidentitystatus":
                        value = PaymentsIdentityManager.Instance.GetStatusFromCache();
                        break;

                    case "isdtuseradmin":
                        // IsAdminUser returns a bool, so this key yields "True" or "False" with a
                        // capital initial, from bool.ToString.
                        value = proxyToQb.IsAdminUser().ToString() ?? "";
                        break;

                    case "hasrealmaccess":
                        // The value stays "0" only for SIGNIN_NO_REALM. Any other login state
                        // yields "1".
                        value = "0";
                        if (PaymentsLoginState.SIGNIN_NO_REALM != PaymentsIdentitySignIn.Instance.LoginState(false))
                        {
                            value = "1";
                        }
                        break;

                    case "paymentscompanyhasrealmma":
                        value = PaymentsIdentityManager.Instance.IsRealUserAsMMAMode().ToString() ?? "";
                        break;

                    case "ispaymentsaccountactive":
                        value = PaymentsIdentityManager.Instance.IsPaymentsAccountActive().ToString() ?? "";
                        break;

                    case "paymentsaccountstatus":
                        value = PaymentsIdentityManager.Instance.GetPaymentsAccountStatus() + "";
                        break;

                    case "paymentsidentitysetupaccesspoint":
                        value = PaymentsIdentityManager.Instance.AccessPoint;
                        break;

                    case "sharedtokenautoexpirydate":
                        // This uses the same BrareTroSignIn span that GetAllExpiryInfo uses for
                        // its automatic-expiry date.
                        value = PaymentsIdentityManager.Instance.GetSharedTokenAutoExpiryTime_String(BrareTroSignIn.Instance.GetSharedTokenExpiryTimeSpan());
                        break;

                    case "sharedtokenautoexpiryinmilliseconds":
                        tmpTime = BrareTroSignIn.Instance.GetSharedTokenExpiryTimeSpan();
                        value = tmpTime.TotalMilliseconds.ToString();
                        break;

                    case "sharedtokenexpiryinmilliseconds":
                        value = PaymentsIdentityManager.Instance.GetSharedTokenMaxValidity().TotalMilliseconds.ToString();
                        break;

                    case "sharedtokenforcedexpirydate":
                        value = PaymentsIdentityConfiguration.Instance.GetSharedTokenForcedExpiry_AsString();
                        break;

                    case "sharedtokenmaxvaliditydate":
                        // This calls the parameterless overload, while GetAllExpiryInfo passes in
                        // the span it has already read.
                        value = PaymentsIdentityManager.Instance.GetSharedTokenMaxValidityDate_String();
                        break;

                    case "usertokenexpirydate":
                        value = PaymentsIdentityManager.Instance.GetTokenExpiryDateTime_String();
                        break;

                    case "usertokenexpiry":
                        value = PaymentsIdentityManager.Instance.GetTokenExpiryTimeSpan().ToString();
                        break;

                    case "usertokenexpiryinmilliseconds":
                        value = PaymentsIdentityManager.Instance.GetTokenExpiryTimeSpan().TotalMilliseconds.ToString();
                        break;

                    case "alltokensexpiryinfo":
                        // The aggregate keys call the builders above, and those builders call back
                        // into this method for their members. An exception in the builder's own
                        // code is caught below and yields "".
                        value = GetAllExpiryInfo();
                        break;

                    case "paymentaccountinfo":
                        value = GetPaymentAccountCenterInfo();
                        break;

                    case "paymentsidentityswitch":
                        value = PaymentsIdentityConfiguration.Instance.IsFeatureEnabled().ToString() ?? "";
                        break;

                    case "usepaymentsidentity":
                        value = PaymentsIdentityConfiguration.Instance.UsePaymentsIdentity().ToString() ?? "";
                        break;

                    case "oauthenabledpaymentsactivation":
                        // This is the same read that script can make directly through
                        // ReadOAuthEnabledPaymentsActivation.
                        value = ReadOAuthEnabledPaymentsActivation();
                        break;

                    case "isrealmmergeenabled":
                        value = PaymentsIdentityConfiguration.Instance.isRealmMergeLinkingEnabled() ?? "";
                        break;
                    
                    case "isrealmmergeenabledforpaaf":
                        value = PaymentsIdentityConfiguration.Instance.isRealmMergePAAFEnabled() ?? "";
                        break;
                    case "getcoreauthid":
                        value = PaymentsIdentityConfiguration.Instance.getCoreAuthID() ?? "";
                        break;
                    default:
                        // An unknown key only logs a warning, and "" is returned.
                        TraceMessage.Warning("Unknown Key specified while executing GetValueByKey : Key = " + key);
                        break;
                }
            }
            catch (Exception e)
            {
                // Every lookup failure is logged with the key and the message and then swallowed.
                TraceMessage.Warning("Error while executing GetValueByKey : Key = " + key + ":  Exception" + e.Message);
            }

            return value;
        }

        public string GetOriginal(string inData)
        {
            try
            {
                // The decryption key is derived from the company UID and the license number, both
                // read through GetValueByKey. A failed read passes "" into the key derivation.
                string cuid = GetValueByKey("companyuid");
                string skip = GetValueByKey("licensenumber");

                string key = PaymentsCryptoDecodeFromServer.GetKeyToDecodeOriginalData(cuid, skip);
                // The first four characters are split off, and everything after them is
                // Base64-decoded and AES-decrypted with the ASCII bytes of the derived key.
                string firstFour = inData.Substring(0, 4);
                string remainder = inData.Substring(4);

                byte[] rBytes = Convert.FromBase64String(remainder);
                string vals = PaymentsCryptoDecodeFromServer.AESDecrypt(rBytes, Encoding.ASCII.GetBytes(key));

                return vals;
            }
            catch (Exception e)
            {
                // Input shorter than four characters, invalid Base64 and decryption errors all end
                // here, and "" is returned.
                TraceMessage.Error("WASABI: Failed to get [Original]. Exception = " + e);
            }

            return "";
        }

        /*
         * Launch new browser window
         */
        public bool LaunchNewBrowserWindowEx(string tag, string command)
        {
            // The tag only appears in the trace. The command text is appended unchanged after
            // "qbw:browser?".
            TraceMessage.Info("WASABI: Launch new browser window Ex: Tag = " + tag);
            string cmd = "qbw:browser?" + command;
            return proxyToQb.RunQBCommand(cmd);

        }

        public bool LaunchNewBrowserWindow(string tag, string url, string windowTitle, string windowDims, string windowWidth, string windowHeight, string modal)
        {
            TraceMessage.Info("WASABI: Launch new browser window: Tag = " + tag + ", URL = " + url + ", Window Dimensions = " + windowDims + ", Window width = " + windowWidth + ", windowHeight = " + windowHeight);
            // Every window gets unique, centered and hidden-URL flags, and the url is appended
            // without encoding. For example, url "page.html", modal "Modal", title "Pay" and dims
            // "medium" give
            // ...url=page.html&unique=y&center=y&HideURL=y&Modal=y&title=Pay&Width=600&Height=450.
            string cmd = "qbw:browser?url=" + url + "&unique=y&center=y&HideURL=y";        //default url and unique settings for all windows

            if (modal != null)
            {
                // Only the word "modal", in any case, adds the modal flag. Null or any other value
                // leaves the window non-modal.
                if (modal.Equals("modal", StringComparison.OrdinalIgnoreCase))
                {
                    cmd = cmd + "&Modal=y";
                }
            }

            // A title must be longer than one character to be added, so a single-character title
            // is dropped.
            if (windowTitle != null && windowTitle.Length > 1)
            {
                cmd = cmd + "&title=" + windowTitle;
            }


            // A preset name longer than one character picks a fixed size. An unrecognized name
            // adds no size at all.
            if (windowDims != null && windowDims.Length > 1)
            {
                if (windowDims.Equals("small", StringComparison.OrdinalIgnoreCase))
                {
                    cmd = cmd + "&Width=400";
                    cmd = cmd + "&Height=300";
                }
                else if (windowDims.Equals("medium", StringComparison.OrdinalIgnoreCase))
                {
                    cmd = cmd + "&Width=600";
                    cmd = cmd + "&Height=450";
                }
                else if (windowDims.Equals("large", StringComparison.OrdinalIgnoreCase))
                {
                    cmd = cmd + "&Width=800";
                    cmd = cmd + "&Height=600";
                }
                else if (windowDims.Equals("xlarge", StringComparison.OrdinalIgnoreCase))
                {
                    cmd = cmd + "&Width=1024";
                    cmd = cmd + "&Height=768";
                }
                else if (windowDims.Equals("xllarge", StringComparison.OrdinalIgnoreCase))
                {
                    cmd = cmd + "&Width=1200";
                    cmd = cmd + "&Height=900";
                }
            }


            // Explicit width and height apply only when both are non-null and windowDims is null
            // or empty. A one-character windowDims therefore adds neither a preset nor an explicit
            // size.
            if (windowWidth != null && windowHeight != null)
            {
                if (windowDims == null || windowDims.Length < 1)
                {
                    cmd = cmd + "&Width=" + windowWidth;
                    cmd = cmd + "&Height=" + windowHeight;
                }
            }
            // The proxy's result for the built command is passed back to script.
            return proxyToQb.RunQBCommand(cmd);
        }

        /*
         * To set PaymentsIdentitySetupStatus
         */
        public void SetPaymentsIdentitySetupStatus(string status)
        {
            TraceMessage.Info("WASABI: Setting Status: " + status);
            // The status string goes to PaymentsIdentityManager as is.
            PaymentsIdentityManager.Instance.SetStatus(status);
        }

        /*
         * To set MMA Status
         */
        public void SetMMAStatus(string status)
        {
            TraceMessage.Info("WASABI: Setting MMA Status: " + status);
            // The status string is passed on unchanged.
            PaymentsIdentityManager.Instance.SetMMAStatus(status);
        }

        public void UpdateCoreRealmandAuth(string status)
        {
            // Nothing happens, and nothing is logged, unless the current user is an admin and the
            // status is "true" in any case. The merge event is tracked before the update runs.
            if (proxyToQb.IsAdminUser() && (status.Equals("true", StringComparison.OrdinalIgnoreCase)))
            {
                TraceMessage.Info("PaymentsLinking: Setting Core Realm & Auth");
                PaymentsIdentityManager.Instance.TrackOIIRealmMergeEvent("UpdateCoreRealmandAuth", "UpdateCoreAuthRealmTriggered");
                PaymentsIdentityManager.Instance.UpdateCoreRealmandAuth();
            }
        }

        /*
         * To update PaymentsLinking PIC status
         */
        public void RefreshPaymentsLinkingPICStatus(string status)
        {
            TraceMessage.Info("PaymentsLinking: Refreshing ICON Status: " + status);
            // The status string is forwarded unchanged after being logged.
            PaymentsIdentityManager.Instance.RefreshPaymentsLinkingPICStatus(status);
        }


        /*
         * To force refresh the Payments Identity login status
         */
        public void RefreshPaymentsIdentityLoginStatus()
        {
            TraceMessage.Info("WASABI: Force refreshing ICON status");
            // Takes no arguments from script and always triggers the manager's refresh.
            PaymentsIdentityManager.Instance.RefreshPaymentsIdentityLoginStatus();
        }


        /*
         * Closes the window and reports the linked payments account
         */
        public void LinkedPaymentsAccount()
        {
            // The window is closed first, and the link is then reported with the fixed source
            // "SERVER_POSTLINKING".
            _wpfWindow.Close();
            PaymentsIdentityManager.Instance.LinkedPaymentsAccount("SERVER_POSTLINKING");
        }

        /*
         * Skip Payments Identity Setup
         */
        public void Skip()
        {
            TraceMessage.Info("WASABI: Skiping Payments Identiy Setup for now");
            // The skip decision itself is left to PaymentsIdentityManager.Skip.
            PaymentsIdentityManager.Instance.Skip();
        }

        /*
         * To set UserPreference
         */
        public void SetUserPref(string key, string value)
        {
            // Only the key is logged here. The value goes straight to the user preferences store.
            TraceMessage.Info("WASABI: Setting User Pref: " + key);
            proxyToQb.SetUserPreferences_String(key, value);
        }

        /*
         * To get UserPrefs
         */
        public string GetUserPref(string key)
        {
            TraceMessage.Info("WASABI: Get User Pref: " + key);
            // The preference string comes back exactly as the proxy returns it.
            return proxyToQb.GetUserPreferences_String(key);
        }

        /*
         * To set Company Pref
         */
        public void SetCompanyPref(string key, string value)
        {
            TraceMessage.Info("WASABI: Setting Company Pref: " + key);
            // Only the key is logged, as with user preferences.
            proxyToQb.SetCompanyPreferences_String(key, value);
        }

        /*
         * To Get Company Pref
         */
        public string GetCompanyPref(string key)
        {
            TraceMessage.Info("WASABI: Get Company Pref: " + key);
            // The company preference value is returned unchanged.
            return proxyToQb.GetCompanyPreferences_String(key);
        }

        public string ReadOAuthEnabledPaymentsActivation()
        {
            TraceMessage.Info("WASABI: Reading OAuth Enabled Payments Activation");
            // GetValueByKey also uses this for the "oauthenabledpaymentsactivation" key.
            return PaymentsIdentityManager.Instance.ReadOAuthEnabledPaymentsActivationFromDB();
        }

        public void WriteOAuthEnabledPaymentsActivation(string value)
        {
            TraceMessage.Info("WASABI: Writing OAuth Enabled Payments Activation: " + value);
            // The value is logged and then handed to PaymentsIdentityManager for storage.
            PaymentsIdentityManager.Instance.WriteOAuthEnabledPaymentsActivationToDB(value);
        }


        public string ReadMMACompletedSetup()
        {
            TraceMessage.Info("WASABI: Reading MMA Completed Setup");
            // This reads from PaymentsIdentityStorage, not from PaymentsIdentityManager like the
            // OAuth flag above.
            return PaymentsIdentityStorage.Instance.ReadMMACompletedSetupFromDB();
        }

        public void WriteMMACompletedSetup(string value)
        {
            TraceMessage.Info("WASABI: Writing MMA Completed Setup: " + value);
            // The value is written through PaymentsIdentityStorage after logging.
            PaymentsIdentityStorage.Instance.WriteMMACompletedSetupToDB(value);
        }


        public void CloseWindow()
        {
            TraceMessage.Info("WASABI: Closing window");
            // Closes the window without reporting anything, unlike LinkedPaymentsAccount.
            _wpfWindow.Close();

        }


        public void ShowCloseButton()
        {
            TraceMessage.Info("WASABI: Show close button");
            // Visibility of the button is handled by the window.
            _wpfWindow.ShowCloseButton();
        }


        public void HideCloseButton()
        {
            TraceMessage.Info("WASABI: Hide close button");
            // The window does the actual hiding.
            _wpfWindow.HideCloseButton();
        }


        public void GoBackToPAAF()
        {
            try
            {
                // Calls the page's onROAhelperBack function with no arguments. A failure is logged
                // as an error and not rethrown.
                _wpfWindow.Browser.InvokeScript("onROAhelperBack");
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error while going back to PAAF: " + e.Message);
            }
        }

        public void back_button_clicked()
        {
            try
            {
                // The browser grid is shown before the script call, so the page is visible when it
                // handles the back action. GoBackToPAAF catches its own errors, so this outer
                // catch covers only the grid switch.
                _wpfWindow.SwitchToGrid(_wpfWindow.WebBrowser_Grid);
                GoBackToPAAF();
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error while going back to PAAF: " + e.Message);
            }
        }

        public bool RunQBCommand(string command)
        {
            TraceMessage.Info("WASABI: RunQBCommand" + command);
            // Passes the command through unchanged and returns the proxy's result.
            return proxyToQb.RunQBCommand(command);
        }

        public bool RunQBCommandDelayed(string command)
        {
            TraceMessage.Info("WASABI: RunQBCommandDelayed" + command);
            // Same as RunQBCommand, except it uses the proxy's delayed variant.
            return proxyToQb.RunQBCommandDelayed(command);
        }
    }
}
