/*
 * Runs a single, process-wide manager for a payments identity setup workflow. It ties together
 * three things: a status string stored through PaymentsIdentityStorage and mirrored in
 * statusCache, the PaymentsLoginState reported by PaymentsIdentitySignIn, and host-side actions
 * such as icons, commands and events sent through ProxyToQB. Entry points like SignIn,
 * SignInUsingPaymentsIdentity, PaymentsSignIn and LinkPaymentsAccount check config gates and the
 * cached status, then read a login state and open modal windows or app-shell plugins, moving the
 * status forward with SetStatus or SetStatusDirect. While the status is REQUESTED_ACCESS, a
 * repeating timer polls sign-in state on a pool thread and posts the COMPLETED transition back
 * through MainThreadHandle. Several methods return their outcome as small JSON dictionaries.
 */
using ManagedCommon.Utils.Tracing;
using ROAHelper.Model;
using ROAHelper.Utils;
using BrareTro.Properties;
using BrareTro.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using IUS_Wrapper;

using TaskQueue;
using Newtonsoft.Json;
using Helper = ROAHelper.Utils.IUSHelper;
using BrareTro.Deprecated;

namespace BrareTro.PaymentsIdentity
{
    public class PaymentsIdentityManager
    {
        /// <summary>
        /// Backing field for Instance. It is created lazily and set back to null by
        /// ClearPaymentsIdentityManagerInstance, so the next Instance access builds a new manager
        /// and rereads the company auth id, the OAuth flag and the stored status.
        /// </summary>
        private static PaymentsIdentityManager _instance = null;

        public PaymentsIdentityConfiguration config;
        public ProxyToQB proxyToQb;
        /// <summary>
        /// Built with a null argument. It is used only by SignOut(string) and GetValueByKey, which
        /// forward their calls to it unchanged.
        /// </summary>
        private PaymentsIdentityScriptBridge bridge = new PaymentsIdentityScriptBridge(null);

        /// <summary>
        /// Read once in the constructor from proxyToQb.GetAuthId() and embedded in every event
        /// string built by TrackPaymentsEvent and TrackOIIRealmMergeEvent. It is read again only
        /// when a new instance is constructed.
        /// </summary>
        private string CompanyAuthID { get; set; }

        /// <summary>
        /// Non-null only while realm-access polling is running. SetStatus checks for null before
        /// starting it, and ClearPaymentsIdentityManagerInstance checks for null before calling
        /// StopAndDisposeTimer, which dereferences it without a check.
        /// </summary>
        private Timer timer = null;
        public string AccessPoint { get; set; }
        public bool IsOAuthEnabledActivation { get; set; }
        /// <summary>
        /// Dispatcher captured by StartRealmAccessCheck, which always overwrites it, or by
        /// InitMainThreadHandle, which sets it only when it is still null. The Set*Status,
        /// UpdateCoreRealmWithPaymentsRealm and CheckAccess paths call Invoke or BeginInvoke on it,
        /// so one of these two methods must have run first on the owning UI thread.
        /// </summary>
        System.Windows.Threading.Dispatcher MainThreadHandle;

        public PaymentsIdentityStatus accountStatus;

        /// <summary>
        /// UNKNOWN doubles as "not loaded yet": GetStatus rereads storage whenever the cache holds
        /// UNKNOWN. A status that is actually stored as UNKNOWN is therefore fetched from storage
        /// on every GetStatus call.
        /// </summary>
        private string statusCache = STATUS_UNKNOWN;

        /// <summary>
        /// Per-user storage key for the workflow status. The code moves TOKEN_DOWNLOADED or
        /// REQUESTED_ACCESS to COMPLETED once a sign-in succeeds
        /// (MarkWorkFlowCompleteIfAlreadySignIn, CheckAccess), and a reset writes UNKNOWN back.
        /// </summary>
        public const string STATUS_KEY = "PAYMENTS_IDENTITY_SETUP";
        public const string STATUS_TOKEN_DOWNLOADED = "TOKEN_DOWNLOADED";
        public const string STATUS_COMPLETED = "COMPLETED";
        public const string STATUS_REQUESTED_ACCESS = "REQUESTED_ACCESS";
        public const string STATUS_UNKNOWN = "UNKNOWN";
        /// <summary>
        /// Stored with the shared (not per-user) key/value calls, so every user of the company file
        /// sees the same case id.
        /// </summary>
        public const string ECR_CASE_KEY = "ECR_CASE_ID";

        public const string PAYMENTS_USER_EMAIL_ID = "PAYMENTS_USER_EMAIL_ID";
        public const string PAYMENTS_USER_AUTH_ID = "PAYMENTS_USER_AUTH_ID";

        /// <summary>
        /// Hour count for the "about to expire" window in HandleIdentitySetupComplete: a signed-in
        /// token with 2 hours or less left makes the login window appear again.
        /// </summary>
        private readonly int DEFAULT_ABOUT_TO_EXPIRE_HOUR = 2;
        /// <summary>
        /// Passed as the third argument of KillSwitchHelper.IsFeatureEnabled in
        /// IsIdentitySetupDeprecated. Many branches below change behaviour on that result.
        /// </summary>
        private readonly bool DEFAULT_IS_IDENTITY_SETUP_DEPRECATED = true;

        /// <summary>
        /// Format for the UTC timestamps returned by the *_String helpers. It uses a 24-hour clock
        /// and no zone suffix, so a time 2 hours after 09:30 UTC renders its time part as 11:30:00.
        /// </summary>
        public const string OUT_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        public const string LOGIN_WINDOW_TITLE = "FenriVex Payments";
        public const string USER_MANAGEMENT_WINDOW_TITLE = "Account center";
        public const string TAG_REALM_MERGE = "RealmMerge";
        public const string TAG_IS_RM_LINKING_ENABLED = "IsRealmMergeLinkingEnabled";
        public const string TAG_IS_RM_PAAF_ENABLED = "IsRealmMergePAAFEnabled";

        /// <summary>
        /// The order matters: proxyToQb must exist before CompanyAuthID is read from it, and the
        /// OAuth activation flag comes from storage. statusCache is not loaded here; the Instance
        /// getter loads it right after construction.
        /// </summary>
        private PaymentsIdentityManager()
        {
            proxyToQb = new ProxyToQB();
            config = new PaymentsIdentityConfiguration();
            accountStatus = new PaymentsIdentityStatus();
            CompanyAuthID = proxyToQb.GetAuthId();
            IsOAuthEnabledActivation = IsOAuthEnabledPaymentsActivation();
        }

        public static PaymentsIdentityManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PaymentsIdentityManager();
                    // Loads the stored status once, so the cache starts with the real value
                    // instead of the UNKNOWN placeholder.
                    _instance.statusCache = _instance.GetStatusFromDB();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Tears down the polling timer, clears the storage and sign-in singletons, and drops
        /// _instance. The field resets that follow act on this object, which stays reachable only
        /// through references callers already hold.
        /// </summary>
        public void ClearPaymentsIdentityManagerInstance()
        {
            if (timer != null)
            {
                StopAndDisposeTimer();
            }
            PaymentsIdentityStorage.Instance.ClearPaymentsIdentityStorageInstance();
            PaymentsIdentitySignIn.Instance.ClearPaymentsIdentityInstance();
            statusCache = STATUS_UNKNOWN;
            _instance = null;
            CompanyAuthID = string.Empty;
            IsOAuthEnabledActivation = false;
        }

        public void WriteMMACompletedSetup(string status)
        {
            PaymentsIdentityStorage.Instance.WriteMMACompletedSetupToDB(status);
        }

        /// <summary>
        /// Case-insensitive match, so "completed" also counts. A null inStatus throws
        /// NullReferenceException, because Equals is called on it.
        /// </summary>
        public static bool IsPaymentsIdentitySetupComplete(string inStatus)
        {
            return inStatus.Equals(STATUS_COMPLETED, StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasCurrentUserRequestedForRealmAccess(string inStatus)
        {
            return inStatus.Equals(STATUS_REQUESTED_ACCESS, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Any status at or past the token download counts: COMPLETED, TOKEN_DOWNLOADED or
        /// REQUESTED_ACCESS, all matched case-insensitively. For example, "requested_access" gives
        /// true, while UNKNOWN or an empty string gives false.
        /// </summary>
        public static bool IsPaymentsUserTokenDownloaded(string inStatus)
        {
            return (inStatus.Equals(STATUS_COMPLETED, StringComparison.OrdinalIgnoreCase) ||
                inStatus.Equals(STATUS_TOKEN_DOWNLOADED, StringComparison.OrdinalIgnoreCase) ||
                inStatus.Equals(STATUS_REQUESTED_ACCESS, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns 1 or 0 instead of a bool. The gates run in order and the first failing one
        /// returns 0: feature enabled, then a non-empty company auth id, then a status with tokens
        /// downloaded.
        /// </summary>
        public int ShouldShowLoginIcon()
        {
            if (!config.IsFeatureEnabled())
            {
                TraceMessage.Info("WASABI: Payments Identity Kill Switch ON - Cannot show icon");
                return 0;
            }

            if (string.IsNullOrEmpty(proxyToQb.GetAuthId()))
            {
                TraceMessage.Info("WASABI: No Company Auth Id found - Cannot show icon");
                return 0;
            }

            if (IsPaymentsUserTokenDownloaded(GetStatus()))
            {
                TraceMessage.Info("WASABI: User has completed signing in to payments identity. Hence icon should be shown.");
                return 1;
            }

            TraceMessage.Info("WASABI: Icon will NOT be shown.");
            return 0;
        }

        /// <summary>
        /// Asks for a forced login-state refresh (true), promotes the stored status to COMPLETED
        /// when the user is already signed in, and returns the enum value as an int.
        /// </summary>
        public int GetLoginStatus()
        {
            PaymentsLoginState state = PaymentsIdentitySignIn.Instance.LoginState(true);
            MarkWorkFlowCompleteIfAlreadySignIn(state);
            return (int)state;  
        }

        /// <summary>
        /// Unconditional write: it logs and tracks the old and new values, updates the cache before
        /// writing, and never compares against the stored value. Unlike SetStatus, it leaves the
        /// login icon alone.
        /// </summary>
        public void SetStatusDirect(string status)
        {
            TraceMessage.Info("WASABI: Set Identity Status: Old=" + statusCache + " New=" + status);
            TrackPaymentsEvent("IdentitySetup", "Set Identity Status: Old=" + statusCache + " New=" + status);
            this.statusCache = status; // we do not want to read each time, we should update this cache cell after a write happens
            PaymentsIdentityStorage.Instance.WriteUserKeyValueToDB(STATUS_KEY, status);
        }

        /// <summary>
        /// Writes only when the new status differs, case-insensitively, from either the stored
        /// value or the cached value, and then shows or hides the icon. For example, with cache and
        /// storage both TOKEN_DOWNLOADED, passing "token_downloaded" writes nothing. The
        /// REQUESTED_ACCESS timer check below runs whether or not a write happened.
        /// </summary>
        public void SetStatus(string status)
        {
            // The storage read comes first. GetStatus can also hit storage when the cache still
            // holds UNKNOWN.
            string currentStatusDB = GetStatusFromDB(), currentStatusCache = GetStatus();
            if (!status.Equals(currentStatusDB, StringComparison.OrdinalIgnoreCase) ||
                !status.Equals(currentStatusCache, StringComparison.OrdinalIgnoreCase))
            {
                SetStatusDirect(status);
                
                // Statuses at or past token download show the icon with a freshly forced login
                // state and the stored email. Anything else, such as UNKNOWN or an empty string,
                // hides it.
                if (IsPaymentsUserTokenDownloaded(status))
                {
                    proxyToQb.DisplayPaymentsLoginIcon((int)PaymentsIdentitySignIn.Instance.LoginState(true), GetPaymentsUserEmailId(), true);
                }
                else
                {
                    proxyToQb.HidePaymentsLoginIcon();
                }
            }
            if (status.Equals(STATUS_REQUESTED_ACCESS, StringComparison.OrdinalIgnoreCase))
            {
                if (timer == null) // used null check to prevent duplicate events
                {
                    StartRealmAccessCheck();
                }
            }
        }

        /// <summary>
        /// Returns the cached value and falls back to storage only on the UNKNOWN placeholder, so a
        /// value written by another process is seen only after the cache returns to UNKNOWN.
        /// </summary>
        public string GetStatus()
        {
            if (statusCache == STATUS_UNKNOWN) // Fetching from DB when needed
            {
                statusCache = GetStatusFromDB();
            }
            return this.statusCache;
        }
        /// <summary>
        /// No storage fallback: after ClearPaymentsIdentityManagerInstance, or before any load,
        /// this returns UNKNOWN even when storage holds another status.
        /// </summary>
        public string GetStatusFromCache()
        {
             return this.statusCache;
        }
        /// <summary>
        /// Always reads storage and neither reads nor updates statusCache.
        /// </summary>
        public string GetStatusFromDB()
        {
            return PaymentsIdentityStorage.Instance.ReadUserKeyValueFromDB(STATUS_KEY);
        }

        /// <summary>
        /// After the shared write, accountStatus.CleanCachedValues is called, so account-status
        /// checks made after this call do not reuse values held from before the case id changed.
        /// </summary>
        public void SetECRCaseID(string caseid)
        {
            TraceMessage.Info("WASABI: Saving ECR Case ID");
            TrackPaymentsEvent("PAYMENTS_ECR", "Saving ECR Case ID");
            PaymentsIdentityStorage.Instance.WriteSharedKeyValueToDB(ECR_CASE_KEY, caseid);
            accountStatus.CleanCachedValues();
        }

        public string GetECRCaseID()
        {
            TraceMessage.Info("WASABI: Get ECR Case ID");
            return PaymentsIdentityStorage.Instance.ReadSharedKeyValueFromDB(ECR_CASE_KEY);
        }
        /// <summary>
        /// Promotes only from REQUESTED_ACCESS or TOKEN_DOWNLOADED, and only when the state is
        /// SIGNIN. For example, SIGNIN with TOKEN_DOWNLOADED writes COMPLETED, while
        /// SIGNIN_NO_REALM or an UNKNOWN status changes nothing. It uses SetStatusDirect, so the
        /// icon is left untouched.
        /// </summary>
        private void MarkWorkFlowCompleteIfAlreadySignIn(PaymentsLoginState loginstatus)
        {
            string currentStatus = GetStatus();
            if (loginstatus == PaymentsLoginState.SIGNIN &&
                (currentStatus.Equals(STATUS_REQUESTED_ACCESS, StringComparison.OrdinalIgnoreCase) ||
                currentStatus.Equals(STATUS_TOKEN_DOWNLOADED, StringComparison.OrdinalIgnoreCase)))
            {               
                SetStatusDirect(STATUS_COMPLETED);
                TraceMessage.Info("WASABI: Marking Payments Identity Setup as Complete: Old Status = " + currentStatus);
            }
        }

        /// <summary>
        /// Clears the stored auth id before writing the email, so the auth id never pairs with a
        /// different email. Reset paths pass "" here to clear both values.
        /// </summary>
        public void SetPaymentsUserEmailId(string email)
        {
            SetPaymentsUserAuthId("");
            PaymentsIdentityStorage.Instance.WriteUserKeyValueToDB(PAYMENTS_USER_EMAIL_ID, email);
        }
        public string GetPaymentsUserEmailId()
        {
            return PaymentsIdentityStorage.Instance.ReadUserKeyValueFromDB(PAYMENTS_USER_EMAIL_ID);
        }
        /// <summary>
        /// The parameter is named email, but the value is stored under the PAYMENTS_USER_AUTH_ID
        /// key.
        /// </summary>
        public void SetPaymentsUserAuthId(string email)
        {
            PaymentsIdentityStorage.Instance.WriteUserKeyValueToDB(PAYMENTS_USER_AUTH_ID, email);
        }
        public string GetPaymentsUserAuthId()
        {
            return PaymentsIdentityStorage.Instance.ReadUserKeyValueFromDB(PAYMENTS_USER_AUTH_ID);
        }

        /// <summary>
        /// The skip counters and their limits live entirely in config. These three methods only
        /// forward to it.
        /// </summary>
        public void Skip()
        {
            config.Skip();
        }
        public int GetRemainingSkipCount()
        {
            return config.GetRemainingSkipCount();
        }
        public int GetMaxSkipCount()
        {
            return config.GetMaxSkipCount();
        }

        /// <summary>
        /// Only "REAL_IDENTITY", compared case-insensitively, triggers a forced login-state
        /// refresh. The returned state is discarded, and any other value is ignored.
        /// </summary>
        public void RefreshPaymentsLinkingPICStatus(string status)
        {            
            if (status.Equals("REAL_IDENTITY", StringComparison.OrdinalIgnoreCase))
            {
                PaymentsIdentitySignIn.Instance.LoginState(true);
            }
        }

        /// <summary>
        /// Invoke is synchronous, so the calling thread waits until the host call finishes on the
        /// dispatcher thread. If MainThreadHandle was never captured, this throws
        /// NullReferenceException.
        /// </summary>
        public void SetServiceSignUpStatus(string key, string value)
        {
            Instance.MainThreadHandle.Invoke((Action)(() =>
            {
                TraceMessage.Info($"SetServiceSignUpStatus Key:{key} Value:{value}");
                Instance.proxyToQb.SetServiceSignUpStatus(key, value);
            }));
        }

        public void SetPaymentsServiceSignupStatus(string value)
        {
            Instance.MainThreadHandle.Invoke((Action)(() =>
            {
                TraceMessage.Info($"SetPaymentsServiceSignupStatus value:{value}");
                Instance.proxyToQb.SetPaymentsServiceSignupStatus(value);
            }));
        }

        public void SetPaymentsServiceUserSPAStatus(string value)
        {
            Instance.MainThreadHandle.Invoke((Action)(() =>
            {
                TraceMessage.Info($"SetPaymentsServiceUserSPAStatus value:{value}");
                Instance.proxyToQb.SetPaymentsServiceUserSPAStatus(value);
            }));
        }
        public void UpdateCoreRealmandAuth()
        {
            PaymentsIdentitySignIn.Instance.UpdateCoreRealmAndAuth();
        }

        /// <summary>
        /// Acts only for admin users and a case-insensitive "true". The update, and the event
        /// tracking it, run synchronously on the captured dispatcher.
        /// </summary>
        public void UpdateCoreRealmWithPaymentsRealm(string status)
        {
            if (proxyToQb.IsAdminUser() && status.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                Instance.MainThreadHandle.Invoke((Action)(() =>
                {
                    TraceMessage.Info("Payments: Setting Core Realm & Auth");
                    TrackOIIRealmMergeEvent("UpdateCoreRealmandAuth", "UpdateCoreAuthRealmTriggered");
                    UpdateCoreRealmandAuth();
                }));
            }
            return;
        }

        public void RefreshPaymentsIdentityLoginStatus()
        {
            PaymentsIdentitySignIn.Instance.LoginState(true);
        }

        /// <summary>
        /// Moves the stored MMA status. Empty or WASABI_IDENTITY can move to REAL_IDENTITY, empty
        /// can move to WASABI_IDENTITY, and RESET writes "". REAL_IDENTITY to WASABI_IDENTITY is
        /// refused and logged. The incoming status is matched case-insensitively, but the stored
        /// value is compared case-sensitively. For example, stored WASABI_IDENTITY plus
        /// "real_identity" writes REAL_IDENTITY and forces a login refresh.
        /// </summary>
        public void SetMMAStatus(string status)
        {
            string cachedStatus = PaymentsIdentityStorage.Instance.ReadMMAStatusFromDB();
            if (status.Equals("REAL_IDENTITY", StringComparison.OrdinalIgnoreCase))
            {
                // Skips the write when the stored value already matches, so repeated REAL_IDENTITY
                // calls cause no storage traffic.
                if (!cachedStatus.Equals("REAL_IDENTITY"))
                {
                    PaymentsIdentityStorage.Instance.WriteMMAStatusToDB("REAL_IDENTITY");
                }

                // User does have valid IPP realm access, hence we need do not use Wasabi as MMA. 
                // Therefore IUS.login needs to happen for auth tokens to be written in IUS cache
                if (cachedStatus.Equals("WASABI_IDENTITY"))
                {
                    PaymentsIdentitySignIn.Instance.LoginState(true);
                }
            }
            else if (status.Equals("WASABI_IDENTITY", StringComparison.OrdinalIgnoreCase))
            {
                // User does NOT have valid IPP realm access, hence we should use Wasabi as MMA
                if (cachedStatus.Equals("REAL_IDENTITY"))
                {
                    TraceMessage.Error("WASABI: Invalid MMA Transition:" + status);
                }
                else
                {
                    // Writes only from a state that is neither REAL_IDENTITY nor WASABI_IDENTITY,
                    // such as an empty value after a reset.
                    if (!cachedStatus.Equals("WASABI_IDENTITY"))
                    {
                        PaymentsIdentityStorage.Instance.WriteMMAStatusToDB("WASABI_IDENTITY");
                    }
                }
            }
            else if (status.Equals("RESET", StringComparison.OrdinalIgnoreCase))
            {
                // Sometimes, MMA status get into error state. Then we can force reset. 
                TraceMessage.Info("WASABI: Force Reset of MMA STATUS");
                PaymentsIdentityStorage.Instance.WriteMMAStatusToDB("");
            }
            else
            {
                TraceMessage.Error("WASABI: Invalid MMA Status:" + status);
            }
        }

        /// <summary>
        /// Returns true only for REAL_IDENTITY; null, empty or WASABI_IDENTITY give false. The raw
        /// stored value comes back through mmastatus so callers can put it in tracking messages.
        /// </summary>
        private bool GetRealUserAsMMAState(out string mmastatus)
        {
            mmastatus = PaymentsIdentityStorage.Instance.ReadMMAStatusFromDB();
            if (string.IsNullOrEmpty(mmastatus))
            {
                return false;
            }

            if (mmastatus.Equals("REAL_IDENTITY", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // always return wasabi identity if it is not real identity.

            return false; // Treating other cases as Wasabi Identity
        }
        public bool IsRealUserAsMMAMode()
        {
            string mmastatus = string.Empty;
            return GetRealUserAsMMAState(out mmastatus);
        }

        public bool IsPaymentsAccountActive()
        {
            return accountStatus.IsActivePaymentsAccount();
        }

        /// <summary>
        /// Always returns the constant 1, whatever the account or login state.
        /// </summary>
        public int GetPaymentsAccountStatus()
        {
            return 1;
        }

        /// <summary>
        /// Runs six checks in order, and the first failure sets result and returns false, so result
        /// is always assigned. For example, with the feature on, an auth id present and status
        /// TOKEN_DOWNLOADED, it stops at the third check with "Payments Identity workflow status =
        /// TOKEN_DOWNLOADED".
        /// </summary>
        public bool CanWeShowPaymentsIdentitySetupWindow(out string result)
        {
            if (!config.IsFeatureEnabled())
            {
                result = "Kill Switch ON";
                TraceMessage.Info("WASABI: Payments Identity Kill Switch ON - Cannot show");
                return false;
            }

            if (string.IsNullOrEmpty(proxyToQb.GetAuthId()))
            {
                result = "Empty Payments Realm Id in company file";
                TraceMessage.Info("WASABI: No Company Auth Id found - Cannot show");
                return false;
            }

            if (IsPaymentsUserTokenDownloaded(GetStatus()))
            {
                result = "Payments Identity workflow status = " + GetStatus();

                TraceMessage.Info("WASABI: Token Downloaded - Cannot show");

                // This is needed if MMA completes the setup after this MDI instance is opened, 
                // the UI will refresh and the user will use this instance to login 
                // - and will find this workflow but reg icon.
                // In this case, we need to mark the workflow as complete. 
                // Scenario: open 2 MDI, login success in one, and reg icon in other
                if (!IsPaymentsIdentitySetupComplete(GetStatus()))
                {
                    // Uses a non-forced login-state read, then may promote the status to COMPLETED
                    // and may show the request-access reminder. In this branch the method still
                    // returns false either way.
                    PaymentsLoginState state = PaymentsIdentitySignIn.Instance.LoginState(false);
                    MarkWorkFlowCompleteIfAlreadySignIn(state);
                    ShowRequestAccessReminderIfNotApproved(state);
                }
                return false;
            }

            // Blocks only when both frequencies fail: either the date rule or the
            // company-file-open count is enough to continue. The stored skip day and open count
            // are added to result for diagnostics.
            if (!config.IsFrequencyOfDateSatisfied() && !config.IsFrequencyOfCFOpenSatisfied())
            {
                result = "Frequency not matching";
                result = result + " Last Skipped Date =" + proxyToQb.GetUserPreferences_String("PAYMENTS_IDENTITY_LAST_SKIP_DAY");
                result = result + " Open Count =" + proxyToQb.GetUserPreferences_Integer("PAYMENTS_IDENTITY_COMPANYFILE_COUNT");
                TraceMessage.Info("WASABI: Frequency not satisfied - Cannot show");
                return false;
            }
            // accountStatus.statusResponseCache supplies the Status and EcrStatus text reported in
            // result on these two failures.
            if(!accountStatus.IsActivePaymentsAccount())
            {
                result = "Account Status = " + accountStatus.statusResponseCache.Status;
                TraceMessage.Info("WASABI: Not Active Payments Account - Cannot show");
                return false;
            }
            if(!accountStatus.IsPendingECR())
            {
                result = " ECR Status = " + accountStatus.statusResponseCache.EcrStatus;
                TraceMessage.Info("WASABI: Pending ECR - Cannot show");
                return false;
            }

            result = "Validation Successfull";
            TraceMessage.Info("WASABI: Show Window");
            return true;
        }

        /// <summary>
        /// Many branches switch on this flag: when it is true, the setup window is never shown from
        /// ShowPaymentsIdentitySetupWindow, and SignIn and linking go straight to login or
        /// account-center paths.
        /// </summary>
        public bool IsIdentitySetupDeprecated()
        {
            return KillSwitchHelper.IsFeatureEnabled("PaymentsCEFConfig", "isIdentitySetupDeprecated", DEFAULT_IS_IDENTITY_SETUP_DEPRECATED);
        }

        /// <summary>
        /// The access point is recorded before validation, so it is kept even when the window is
        /// not shown. After validation the window is shown in one of three ways, depending on the
        /// MMA state and the multi-user mode.
        /// </summary>
        public void ShowPaymentsIdentitySetupWindow(string accesspoint)
        {
            if (IsIdentitySetupDeprecated())
            {
                TraceMessage.Info("WASABI: Payments Identity - Cannot show, Reason=Deprecated");
                return;
            }

            AccessPoint = accesspoint;

            string result;
            if (!CanWeShowPaymentsIdentitySetupWindow(out result))
            {
                TrackPaymentsEvent("IdentitySetup", "Pre-Validation failed, Reason=" + result);
                TraceMessage.Info("WASABI: Payments Identity - Cannot show, Reason = " + result);
                return;
            }

            string mmastatus = string.Empty;
            if (!GetRealUserAsMMAState(out mmastatus))        // Wasabi as only MMA OR Status UNKNOWN or Empty
            {
                TraceMessage.Info("WASABI: Wasabi as only MMA or status unknown");

                bool isMultiUser = proxyToQb.IsMultiUserMode();
                if (isMultiUser)
                {
                    // In multi-user mode only the process that wins the MMA row lock shows the
                    // window; a failed lock is only tracked. ShowIdentitySetupWindow catches its
                    // own exceptions, so the release is reached after the dialog closes.
                    if (PaymentsIdentityStorage.Instance.AcquireRowLockForMMAStatus())
                    {
                        TrackPaymentsEvent("IdentitySetup", "Multiuser mode: Show Window, MMA Status=" + mmastatus);
                        ShowIdentitySetupWindow(true);
                        PaymentsIdentityStorage.Instance.ReleaseRowLockForMMAStatus();
                    }
                    else
                    {
                        TrackPaymentsEvent("IdentitySetup", "Multiuser mode: Unable to acquire row lock, MMA Status=" + mmastatus);
                    }
                }
                else
                {
                    TrackPaymentsEvent("IdentitySetup", "Single User Mode: Show Window, MMA Status=" + mmastatus);
                    ShowIdentitySetupWindow(true);
                }
            }
            else // Real User as MMA 
            {
                // Real user as MMA: the window is shown directly, without taking the row lock.
                TraceMessage.Info("WASABI: MMA Mode : Real user as MMA");
                TrackPaymentsEvent("IdentitySetup", "Single User Mode: Show Window, MMA Status=" + mmastatus);
                ShowIdentitySetupWindow(true);
            }

        }

        /// <summary>
        /// mainThread selects the login-state read that also refreshes web headers. Already signed
        /// in returns true at once; otherwise the method returns false unless a prompt is allowed.
        /// With a prompt, it runs either the setup window or the login/account-center path and
        /// returns true only when the final state is SIGNIN.
        /// </summary>
        public bool SignIn(bool showLoginPrompt, bool mainThread)
        {
            bool result = false;

            PaymentsLoginState state =
            mainThread ? PaymentsIdentitySignIn.Instance.LoginStateWithWebHeaderRefresh(false) : PaymentsIdentitySignIn.Instance.LoginState(false);
            if (PaymentsLoginState.SIGNIN == state)
            {
                result = true;
                return result;
            }
            if (!showLoginPrompt) // do not show login.
            {
                result = false;
                return result;
            }

            // Captured before any window opens, so the icon below is shown only when the status
            // was not yet at token download before this call.
            bool indentitycompleted = IsPaymentsUserTokenDownloaded(GetStatus());

            // The setup window is used only while setup is not deprecated and tokens have not been
            // downloaded. Otherwise a signed-out user gets the login window and a user without
            // realm access gets the account center.
            if (!IsIdentitySetupDeprecated() && !IsPaymentsUserTokenDownloaded(GetStatus()))
            {
                state = this.ShowIdentitySetupWindow(false);
            }
            else
            {
                if (PaymentsLoginState.SIGNOUT == state)
                {
                    state = this.ShowLoginWindow(PaymentsIdentityUIMode.UI_LOGIN_ROA);
                }
                if (PaymentsLoginState.SIGNIN_NO_REALM == state)
                {
                    // User is registered but does NOT have access and clicked on Payments button
                    this.ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS);
                }
            }

            // A sign-in reached through any of the windows above can promote TOKEN_DOWNLOADED or
            // REQUESTED_ACCESS to COMPLETED.
            if (PaymentsLoginState.SIGNIN == state)
            {
                MarkWorkFlowCompleteIfAlreadySignIn(PaymentsLoginState.SIGNIN);
                if (!indentitycompleted)
                {
                    proxyToQb.DisplayPaymentsLoginIcon((int)PaymentsLoginState.SIGNIN, GetPaymentsUserEmailId(), true);
                }
                result = true;
                return result;
            }

            return result;
        }

        /// <summary>
        /// Only UI_PAYMENTS_LINKING launches the plugin; other modes go straight to the adapter
        /// call and the login-state read. It returns the non-forced state read right after issuing
        /// the command, and any exception yields UNKNOWN.
        /// </summary>
        private PaymentsLoginState ShowLinkingPlugin(PaymentsIdentityUIMode mode)
        {
            try
            {
                TraceMessage.Debug("Payments linking via Payments Login Plugin");

                if (PaymentsIdentityUIMode.UI_PAYMENTS_LINKING == mode)
                {
                    bool unscopedForCoreAuth = PaymentsIdentitySignIn.Instance.UnscopedforCoreAuth();
                    // Core auth tokens are copied over only when all three conditions hold:
                    // unscoped core auth, no company auth id, and the configured hydration flag
                    // equal to "true" after lower-casing. The outcome is tracked as a realm-merge
                    // event.
                    if (unscopedForCoreAuth && string.IsNullOrEmpty(proxyToQb.GetAuthId()) &&
                        string.Compare(PaymentsIdentityConfiguration.Instance.isRealmMergeLinkingHydrationEnabled().ToLower(), "true") == 0)
                    {
                        bool coreAuthTokensSet = PaymentsIdentitySignIn.Instance.SetCoreAuthTokens();
                        Instance.TrackOIIRealmMergeEvent("CoreAuthHydrationtoPayments", coreAuthTokensSet.ToString());
                    }
                    // Captures the dispatcher here, if not already set, so later Invoke-based
                    // calls from the linking flow have a thread to run on.
                    Instance.InitMainThreadHandle();

                    string command = "qbw:launch_appshell_plugin?pluginid=PaymentsLoginPlugin";
                    proxyToQb.RunQBCommand(command);
                }

                BrareTroSignInAdapter.Instance.determineMethodToUse("User-login-Dlg");
                return PaymentsIdentitySignIn.Instance.LoginState(false);
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in Payments Login Plugin:" + e.Message);
            }
            return PaymentsLoginState.UNKNOWN;
        }

        // This ShowLoginWindow method may NOT be called in Wasabi Timer Threads
        private PaymentsLoginState ShowLoginWindow(PaymentsIdentityUIMode mode)
        {
            Size windowSize;
            PaymentsIdentityUI ui = null;
            System.Windows.Interop.WindowInteropHelper helper = null;
            try
            {
                TraceMessage.Info("WASABI: Show Identity login window : mode=" + mode);
                TrackPaymentsEvent("Login", "User shown Payments Login Window");

                if (PaymentsIdentityUIMode.UI_LOGIN_ROA == mode)
                {
                    windowSize = this.config.GetLoginWindowSize();
                }
                else
                if (PaymentsIdentityUIMode.UI_PAYMENTS_LINKING == mode)
                {
                    windowSize = this.config.GetPaymentLinkingWindowSize();
                }
                else
                if (PaymentsIdentityUIMode.UI_LINKING_POST_LOGIN == mode)
                {
                    windowSize = this.config.GetUserManagementWindowSize();
                }
                else
                {
                    windowSize = this.config.GetIdentityWindowSize();
                }

                ui = new PaymentsIdentityUI(mode, LOGIN_WINDOW_TITLE, windowSize, new Point());
                helper = new System.Windows.Interop.WindowInteropHelper(ui);
                // Setting the interop Owner keeps the WPF dialog above the host window and modal
                // to it.
                helper.Owner = Instance.proxyToQb.GetQBMainWindow();
                ui.ShowDialog();

                BrareTroSignInAdapter.Instance.determineMethodToUse("User-login-Dlg");
                return PaymentsIdentitySignIn.Instance.LoginState(false);
            }
            catch (Exception e)
            {
                TraceMessage.Error("WASABI: Show Identity login window Exception:" + e.Message);
            }
            return PaymentsLoginState.UNKNOWN;
        }

        // This ShowIdentitySetupWindow method may NOT be called in Wasabi Timer Threads
        private PaymentsLoginState ShowIdentitySetupWindow(bool hideCloseButton)
        {
            bool usingIEbrwsr = false;
            Size windowSize;
            PaymentsIdentityUI ui = null;
            System.Windows.Interop.WindowInteropHelper helper = null;
            try
            {
                TraceMessage.Info("WASABI: Show Identity setup window");
                windowSize = this.config.GetIdentityWindowSize();
                if (!IsIdentitySetupDeprecated())
                {
                    usingIEbrwsr = true;
                    NativeMethods.InitializeIEforIUSLogin();
                }

                ui = new PaymentsIdentityUI(PaymentsIdentityUIMode.UI_LOGIN_BROWSER, LOGIN_WINDOW_TITLE, windowSize, new Point());
                helper = new System.Windows.Interop.WindowInteropHelper(ui);
                helper.Owner = Instance.proxyToQb.GetQBMainWindow();

                if (hideCloseButton && this.config.IsHideCloseButton())
                {
                    ui.CloseButtonVisibility = false;
                }

                ui.ShowDialog();

                if (usingIEbrwsr)
                {
                    NativeMethods.UnInitializeIEforIUSLogin();
                }

                BrareTroSignInAdapter.Instance.determineMethodToUse("User-login-Dlg");
                return PaymentsIdentitySignIn.Instance.LoginState(false);
            }
            catch (Exception e)
            {
                TraceMessage.Error("WASABI: Show Identity setup window Exception:" + e.Message);
                if (usingIEbrwsr)
                {
                    NativeMethods.UnInitializeIEforIUSLogin();
                }
            }
            return PaymentsLoginState.UNKNOWN;
        }

        /// <summary>
        /// Same modal pattern as the other windows, but it returns nothing and reads no login state
        /// afterwards; exceptions are only logged.
        /// </summary>
        private void ShowBrowserWindow(PaymentsIdentityUIMode mode)
        {
            try
            {
                TraceMessage.Info("WASABI: Show Browser window : mode=" + mode);

                Size windowSize = this.config.GetIdentityWindowSize();

                PaymentsIdentityUI ui = new PaymentsIdentityUI(mode, LOGIN_WINDOW_TITLE, windowSize, new Point());
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(ui);
                helper.Owner = Instance.proxyToQb.GetQBMainWindow();

                ui.ShowDialog();
            }
            catch (Exception e)
            {
                TraceMessage.Error("WASABI: Show Browser Window: Exception:" + e.Message);
            }
        }

        /// <summary>
        /// Shows either an in-process dialog or, when the app-shell plugin is enabled, a plugin
        /// launched with a JSON context. With no realm access, the context uses MODAL, a URL
        /// hydrated with false, and unscopedForCORE 1; every other mode uses MDI, true, and 0. The
        /// JSON looks like
        /// {"url":"…","height":…,"width":…,"displayMode":"MODAL","unscopedForCORE":1}.
        /// </summary>
        private void ShowUserManagementWindow(PaymentsIdentityUIMode mode)
        {
            try
            {
                TraceMessage.Info("WASABI: Show User Management window : mode=" + mode);
                Size windowSize = this.config.GetUserManagementWindowSize();
                if (!config.IsAccountCenterAppShellPluginEnabled())
                {
                    PaymentsIdentityUI ui = new PaymentsIdentityUI(mode, USER_MANAGEMENT_WINDOW_TITLE, windowSize, new Point());
                    System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(ui);
                    helper.Owner = Instance.proxyToQb.GetQBMainWindow();
                    ui.ShowDialog();
                }
                else
                {
                    string hydratedURL = PaymentsIdentityConfiguration.Instance.GetPaymentsUserManagementURL();
                    string encodedJSONStr = string.Empty;
                    string displayMode = string.Empty;
                    int unscopedForCORE=0;
                    if (PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS == mode)
                    {
                        //Modal
                         displayMode = "MODAL";
                        hydratedURL = PaymentsIdentitySignIn.Instance.GetHydratedURL(hydratedURL, false);
                        unscopedForCORE = 1;
                    }
                    else
                    {
                        //MDI
                        displayMode = "MDI";
                        hydratedURL = PaymentsIdentitySignIn.Instance.GetHydratedURL(hydratedURL, true);
                        unscopedForCORE = 0;
                    }
                    // The anonymous type's property names become the JSON keys exactly as written,
                    // so renaming one changes the contract the plugin reads.
                    var plugincontext = new {
                        url = hydratedURL ,
                        height = windowSize.Height,
                        width = windowSize.Width,
                        displayMode= displayMode,
                        unscopedForCORE =unscopedForCORE
                    };
                    encodedJSONStr = Newtonsoft.Json.JsonConvert.SerializeObject(plugincontext);

                    LaunchAccountCenterPlugin(encodedJSONStr);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("WASABI: Show User Management window: Exception:" + e.Message);
            }
        }
	    
	    /// <summary>
	    /// string.Format places the JSON text into the plugincontext parameter unchanged; no
	    /// escaping is applied inside this method.
	    /// </summary>
	    public void LaunchAccountCenterPlugin(string pluginContextJson){
            var command = string.Format("qbw:launch_appshell_plugin?pluginid={0}&plugincontext={1}", "AccountCenterPlugin", (pluginContextJson));
            TraceMessage.Info($"ShowUserManagementWindow: command to launch appshell based plugin: {command}");
            Instance.proxyToQb.RunQBCommand(command);
        }
        
        /// <summary>
        /// Any nonzero DontClearCacheOnSignout profile value skips the InternetSetOption call;
        /// zero, including an unset value when the proxy returns 0, runs it.
        /// </summary>
        public void ClearSession()
        {
            int dontClearCacheOnSignout = proxyToQb.GetQBDataPrivateProfileInt("Platform", "DontClearCacheOnSignout");
            if (dontClearCacheOnSignout == 0)
            {
                proxyToQb.InternetSetOption(System.IntPtr.Zero, 42, System.IntPtr.Zero, 0);
            }
        }

        /// <summary>
        /// ClearSession runs whether or not the sign-out succeeds. The caller gets
        /// ERROR_OPERATION_ABORTED or OK_RESULT_RETURNED as an int.
        /// </summary>
        public int PaymentsSignOut(string triggerPoint)
        {
            if (!PaymentsIdentitySignIn.Instance.SignOut())
            {
                ClearSession();
                TrackPaymentsEvent("Sign Out", "Sign out failed");
                TraceMessage.Warning("WASABI: Unable to sign out");
                return (int)StatusResult.ERROR_OPERATION_ABORTED;
            }

            ClearSession();
            TrackPaymentsEvent("Sign Out", "Sign out successfull");
            TraceMessage.Info("WASABI: Signed out successfully.");
            return (int)StatusResult.OK_RESULT_RETURNED;
        }
        
        /// <summary>
        /// A failed IUS sign-out is only logged, and the reset continues. SetStatus(UNKNOWN) writes
        /// only when the value differs and also hides the icon. Clearing the email also clears the
        /// auth id. The MMA and OAuth values are stored as "", and the final hide runs even if
        /// SetStatus skipped its write.
        /// </summary>
        public void PaymentsIdentityReset()
        {
            if (!config.IsFeatureEnabled())
            {
                TraceMessage.Info("WASABI: Payments Identity Kill Switch ON - Cannot reset Data");
                return;
            }

            // The reset continues even if this sign-out fails, so the local data is cleared either
            // way.
            if (!PaymentsIdentitySignIn.Instance.SignOut())
            {
                TraceMessage.Warning("WASABI: Unable to signout from IUS for reset");
            }

            // Reset status
            SetStatus(STATUS_UNKNOWN);
            SetPaymentsUserEmailId("");

            PaymentsIdentityStorage.Instance.WriteMMAStatusToDB("");
            PaymentsIdentityStorage.Instance.WriteOAuthEnabledPaymentsActivationToDB("");
            // reset the icon
            proxyToQb.HidePaymentsLoginIcon();
            TraceMessage.Info("WASABI: Data successfully reset");
        }

        /// <summary>
        /// The offline dialog can loop through retries. Returning false from it, on Cancel or
        /// close, stops the login. Passing the connectivity check still requires tokens to be
        /// downloaded.
        /// </summary>
        private bool CanWeShowPaymentsSignInScreen()
        {
            if (!config.IsFeatureEnabled())
            {
                TraceMessage.Info("Payments Identity Kill Switch ON - Cannot show Login");
                return false;
            }

            if (!IsInternetConnectionAvailable())
            {
                if (!ShowOfflineDialog())
                {
                    TraceMessage.Info("WASABI: Internet connection not active - Cannot show Login");
                    return false;
                }
            }

            if (!IsPaymentsUserTokenDownloaded(GetStatus()))
            {
                TraceMessage.Error("WASABI: Payments Identity Setup is not completed yet : Cannot show login");
                return false;
            }

            return true;
        }

        public void PaymentsSignIn(string triggerPoint)
        {
            if (!CanWeShowPaymentsSignInScreen())
            {
                return;
            }

            // Forced refresh, so the switch acts on a current state rather than a cached one.
            PaymentsLoginState state = PaymentsIdentitySignIn.Instance.LoginState(true);

            switch (state)
            {
                case PaymentsLoginState.SIGNIN:
                    MarkWorkFlowCompleteIfAlreadySignIn(state);
                    TraceMessage.Info("WASABI: Signed In : Show User Management Page");
                    TrackPaymentsEvent("Login", "Signed In : Show User Management Page");
                    ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT);
                    break;
                // After the login dialog, SIGNIN opens the normal account center and
                // SIGNIN_NO_REALM opens the request-access variant. Any other result ends without
                // another window.
                case PaymentsLoginState.SIGNOUT:
                    TraceMessage.Info("WASABI: Signed Out: Show Login Screen");
                    TrackPaymentsEvent("Login", "Signed Out : Show Login Screen");
                    state = ShowLoginWindow(PaymentsIdentityUIMode.UI_LOGIN_ROA);
                    if (state == PaymentsLoginState.SIGNIN)
                    {
                        TraceMessage.Info("WASABI: Login done: Now Show User Management Page");
                        ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT);
                    }
                    else if (state == PaymentsLoginState.SIGNIN_NO_REALM)
                    {
                        TraceMessage.Info("WASABI: Login done without realm access : Now Show User Management Page for request access");
                        ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS);
                    }
                    break;
                case PaymentsLoginState.SIGNIN_NO_REALM:
                    TraceMessage.Info("WASABI: Signed In without Realm Access: Show Realm Request Page");
                    TrackPaymentsEvent("Login", "Signed In without Realm Access : Show Realm Request Page");
                    ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS);
                    break;
                case PaymentsLoginState.UNKNOWN:
                    TraceMessage.Error("WASABI: Unknown Login state");
                    break;
            }
        }

        // With Payments Identity, Payments Linking becomes very simple. Basically - Payments login
        // When All (Accounting auth (if failed), Identity Exists, Realm, Payment login) is over 
        // turn the icon green by Display Icon
        public void LinkPaymentsAccount(string triggerPoint)
        {
            // Two config gates, both required. Then an empty company auth id means no payments
            // account is linked yet, so the linking flow runs instead of a login.
            if (!config.UsePaymentsIdentity())
            {
                TraceMessage.Info("PaymentsLinking: Use Payments Idenitity Disabled  - cannot show Linking");
                return;
            }
            if (!config.IsFeatureEnabled())
            {
                TraceMessage.Info("PaymentsLinking: PIC Kill Switch ON - cannot show Linking");
                return;
            }

            if (string.IsNullOrEmpty(proxyToQb.GetAuthId()))
            {
                TraceMessage.Info("PaymentsLinking: Show Payments Linking Workflow");

                bool IsPaymentsLinkingEnabledForCEF = false;
                // The CEF flag is read with true as the third argument and chooses between the
                // app-shell plugin and the in-process linking window.
                IsPaymentsLinkingEnabledForCEF = KillSwitchHelper.IsFeatureEnabled("PaymentsCEFConfig", "isPaymentsLinkingEnabledForCEF", true);
                if (IsPaymentsLinkingEnabledForCEF)
                {
                    ShowLinkingPlugin(PaymentsIdentityUIMode.UI_PAYMENTS_LINKING);
                }
                else
                {
                    ShowLoginWindow(PaymentsIdentityUIMode.UI_PAYMENTS_LINKING);
                }
                return;
            }

            if (!IsIdentitySetupDeprecated())
            {
                // The ECR page is shown only when a case id is stored and the account check fails.
                // A missing token download then opens the setup window. Neither check runs when
                // setup is deprecated.
                if (!string.IsNullOrEmpty(GetECRCaseID()) && !accountStatus.IsPendingECR())
                {
                    TraceMessage.Info("PaymentsLinking: Pending ECR - showing ECR Pending Error Page");
                    ShowBrowserWindow(PaymentsIdentityUIMode.UI_ECR_PENDING);
                    return;
                }

                if (!IsPaymentsUserTokenDownloaded(GetStatus()))
                {
                    TraceMessage.Info("PaymentsLinking: Payments already linked - Show Identity Setup Window");
                    ShowIdentitySetupWindow(false);
                    return;
                }
            }

            // Captured before the login, so a successful login below shows the icon only if the
            // status was not already at token download.
            bool displayIcon = IsPaymentsUserTokenDownloaded(GetStatus());
            PaymentsLoginState loginState = PaymentsIdentitySignIn.Instance.LoginState(true);
                // SIGNOUT prompts for login and then continues to the post-login linking window.
                // SIGNIN_NO_REALM opens the account center with request access, and SIGNIN goes
                // straight to post-login linking. UNKNOWN matches no case and does nothing.
                switch (loginState)
            {
                case PaymentsLoginState.SIGNOUT:
                    {
                        TraceMessage.Info("PaymentsLinking: User is logged out we show login prompt");
                        loginState = ShowLoginWindow(PaymentsIdentityUIMode.UI_LOGIN_ROA);

                        if (loginState == PaymentsLoginState.SIGNIN)
                        {
                            if (!displayIcon)
                            {
                                proxyToQb.DisplayPaymentsLoginIcon((int)PaymentsLoginState.SIGNIN, GetPaymentsUserEmailId(), true);
                            }
                            TraceMessage.Info("PaymentsLinking: User Signed-IN: Go to Payments Login");
                            this.ShowLoginWindow(PaymentsIdentityUIMode.UI_LINKING_POST_LOGIN);
                        }
                        else if (loginState == PaymentsLoginState.SIGNIN_NO_REALM)
                        {
                            TraceMessage.Info("PaymentsLinking: User doesnt not have Realm Access: Show Account Center");
                            this.ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS);
                        }
                        else
                        {
                            TraceMessage.Warning("PaymentsLinking: User Login failed");
                        }
                        return;
                    }

                case PaymentsLoginState.SIGNIN_NO_REALM:
                    {
                        TraceMessage.Info("PaymentsLinking: User doesnt not have Realm Access: Show Account Center with request access");
                        this.ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS);
                        return;
                    }

                case PaymentsLoginState.SIGNIN:
                    {
                        TraceMessage.Info("PaymentsLinking: User Signed-IN: Go to Payments Login");
                        this.ShowLoginWindow(PaymentsIdentityUIMode.UI_LINKING_POST_LOGIN);
                        break;
                    }
            }
        }

        /// <summary>
        /// When setup is deprecated, the account center opens unconditionally. Otherwise it opens
        /// only when tokens are downloaded, and the setup window opens instead.
        /// </summary>
        public void LinkedPaymentsAccount(string triggerPoint)
        {
            if (IsIdentitySetupDeprecated())
            {
                ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT);
                return;
            }

            if (IsPaymentsUserTokenDownloaded(GetStatus()))
            {
                TraceMessage.Info("PaymentsLinking: PIC Tokens are downloaded - Show Account Center from " + triggerPoint);
                this.ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT);
                return;
            }
            else
            {
                TraceMessage.Info("PaymentsLinking: Payments already linked - Show Identity Setup Window " + triggerPoint);
                this.ShowIdentitySetupWindow(false);
                return;
            }
        }

        /// <summary>
        /// Produces one comma-separated line, for example "Feature=PaymentsIdentitySetup,
        /// payments_auth_id=&lt;CompanyAuthID&gt;, action_type=Scheduler, action_message=Realm
        /// Access Granted".
        /// </summary>
        public void TrackPaymentsEvent(string actionType, string actionMessage)
        {
            string eventMessage = string.Format("Feature=PaymentsIdentitySetup, payments_auth_id={0}, action_type={1}, action_message={2}", CompanyAuthID, actionType, actionMessage);
            proxyToQb.TrackPaymentsEvent(eventMessage);
        }

        /// <summary>
        /// Both conditions must hold, and the state is read without forcing a refresh. This method
        /// does not check whether a timer already exists.
        /// </summary>
        public bool CanWeStartTimer()
        {
            string status = GetStatus();
            if (!status.Equals(STATUS_REQUESTED_ACCESS, StringComparison.OrdinalIgnoreCase)) // we should start a timer only when the user has already requested access
            {
                return false;
            }

            PaymentsLoginState state = PaymentsIdentitySignIn.Instance.LoginState(false);
            if (!(PaymentsLoginState.SIGNIN_NO_REALM == state)) // should we should start a timer only when the user is registered and does not have access (SIGNIN_NO_REALM)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the start from SetStatus, this path does not check timer for null before
        /// starting.
        /// </summary>
        public void ScheduleRealmAccessCheck()
        {
            bool TimerToBeStarted = CanWeStartTimer();
            if (TimerToBeStarted)
            {
                StartRealmAccessCheck();
            }
        }

        // Only Company File Thread- this is deliberate as ProxyToQB can handle only Company file UI thread
        public void StartRealmAccessCheck()
        {
            // The dispatcher of the calling thread is captured here. Elapsed runs on pool threads,
            // and CheckAccess uses this dispatcher to get back to the host thread.
            MainThreadHandle = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            int freq = config.GetTimerFrequencyInMin();
            TraceMessage.Info("Scheduling realm access check with frequency in min = " + freq);
            try
            {
                this.timer = new Timer();

                // Minutes are converted to milliseconds; for example, a frequency of 15 gives
                // 900000. With AutoReset true the timer keeps firing until StopAndDisposeTimer.
                this.timer.Interval = TimeSpan.FromMinutes(freq).TotalMilliseconds;
                this.timer.AutoReset = true;
                // Any exception while creating or starting the timer is logged, and no retry is
                // scheduled.
                this.timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                timer.Start();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("An exception has occured in Scheduling realm access check " + ex.ToString());
            }
        }
        /// <summary>
        /// The first capture wins, so a dispatcher already set by StartRealmAccessCheck or an
        /// earlier call is kept.
        /// </summary>
        public void InitMainThreadHandle()
        {
            if (null == MainThreadHandle) MainThreadHandle = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }
        /// <summary>
        /// async void handler: exceptions from the awaited check are caught here, because nothing
        /// else would observe them.
        /// </summary>
        private async void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                TraceMessage.Info("WASABI: Checking for Realm Access.");
                // The login-state query runs on a pool thread through Task.Run, so the timer
                // thread only waits on the result.
                bool hasAccess = await GetRealmAccessStatus();
                if (hasAccess)
                {
                    TraceMessage.Info("WASABI: Gained Realm Access. Icon changed to Green. Disposing Timer");
                    TrackPaymentsEvent("Scheduler", "Realm Access Granted");
                    // Polling ends only on success; without access the timer keeps firing at the
                    // configured interval.
                    StopAndDisposeTimer();
                }
                else
                {
                    TraceMessage.Info("WASABI: No Realm Access yet. Icon still Red.");
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("An exception has occured in PaymentsIdentity timer_Elapsed function " + ex.Message);
            }
        }

        private static Task<bool> GetRealmAccessStatus()
        {
            return Task.Run(() => (CheckAccess()));
        }

        /// <summary>
        /// Static, so it reaches the manager through Instance. On SIGNIN it posts the COMPLETED
        /// write and the host refresh with BeginInvoke, which does not wait. It returns true before
        /// that posted work has run.
        /// </summary>
        private static bool CheckAccess()
        {
            PaymentsLoginState state = PaymentsIdentitySignIn.Instance.GetPaymentsLoginState();
            if (PaymentsLoginState.SIGNIN == state)
            {
                Instance.MainThreadHandle.BeginInvoke(new Action(() =>
                {
                    Instance.SetStatusDirect(STATUS_COMPLETED);
                    Instance.proxyToQb.RefreshPaymentsLoginStatus((int)state, PaymentsIdentitySignIn.Instance._iUSOptions.UserEmailID);
                }));
                return true;

            }
            return false;
        }

        /// <summary>
        /// Dereferences timer without a check; callers check it first, and the field is nulled
        /// after dispose.
        /// </summary>
        public void StopAndDisposeTimer()
        {
            this.timer.Stop();
            this.timer.Dispose();
            this.timer = null;
        }

        public void PTQSignOut()
        {
            BrareTroSignIn.Instance.ClearBrareTroInstance();
        }

        public bool IsInternetConnectionAvailable()
        {
            return ShowExpiryMessage.IsInternetConnectionAvailable();
        }

        /// <summary>
        /// Retry rechecks connectivity and calls itself again while still offline, so each retry
        /// adds a stack frame. It returns true only once a retry finds a connection; Cancel or
        /// close returns false.
        /// </summary>
        public bool ShowOfflineDialog()
        {
            bool result = false;

            string message = "Internet connection is required. \nPlease establish a connection.";
            string caption = "Internet Connection Not Detected";
            System.Windows.Forms.DialogResult dResult = System.Windows.Forms.MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.RetryCancel);

            if (dResult == System.Windows.Forms.DialogResult.Retry)
            {
                if (!IsInternetConnectionAvailable())
                {
                    result = ShowOfflineDialog();
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Current UTC time plus the effective validity from GetSharedTokenMaxValidity, formatted
        /// with OUT_TIME_FORMAT.
        /// </summary>
        public string GetSharedTokenMaxValidityDate_String()
        {
            TimeSpan ts = GetSharedTokenMaxValidity();
            DateTime dt = DateTime.UtcNow.Add(ts);
            return dt.ToString(OUT_TIME_FORMAT);
        }

        public string GetSharedTokenMaxValidityDate_String(TimeSpan ts)
        {
            DateTime dt = DateTime.UtcNow.Add(ts);
            return dt.ToString(OUT_TIME_FORMAT);
        }

        /// <summary>
        /// Returns the time left until the earlier of two moments: the token's own expiry and a
        /// configured forced expiry. For example, a token with 3 hours left and a forced expiry 1
        /// hour away gives about 1 hour. The same token with no forced expiry gives about 3 hours.
        /// A zero token span uses the forced expiry alone.
        /// </summary>
        public TimeSpan GetSharedTokenMaxValidity()
        {
            TimeSpan exipry1 = BrareTroSignIn.Instance.GetSharedTokenExpiryTimeSpan();
            DateTime dt1 = DateTime.UtcNow.Add(exipry1);

            // DateTime.MaxValue is the "no forced expiry" value, reapplied whenever the config
            // lookup returns false.
            DateTime dt2 = DateTime.MaxValue;
            if (!config.GetSharedTokenForcedExpiry(out dt2))
            {
                dt2 = DateTime.MaxValue;
            }

            // With zero expiry and no forced expiry this returns MaxValue minus now, a very large
            // span rather than zero.
            if (exipry1.Equals(TimeSpan.Zero)) // ie token is already expired
            {
                return dt2 - DateTime.UtcNow;
            }
            else
            if (dt2.CompareTo(dt1) > 0) // dt2 is much larger - hence token will expire before much
            {
                return dt1 - DateTime.UtcNow;
            }
            return dt2 - DateTime.UtcNow;
        }

        /// <summary>
        /// A zero span maps to DateTime.MinValue, which its callers use to mean "no expiry"; for
        /// example, 30 minutes gives now plus 30 minutes in UTC.
        /// </summary>
        public DateTime GetSharedTokenAutoExpiryTime(TimeSpan autoExpirySpan)
        {
            if (autoExpirySpan.Equals(TimeSpan.Zero))
            {
                return DateTime.MinValue;
            }

            return DateTime.UtcNow.Add(autoExpirySpan);
        }
        public string GetSharedTokenAutoExpiryTime_String(TimeSpan autoExpirySpan)
        {
            return GetSharedTokenAutoExpiryTime(autoExpirySpan).ToString(OUT_TIME_FORMAT);
        }

        /// <summary>
        /// The reminder needs a pending access request, a signed-in user without realm access, and
        /// a satisfied date frequency. The skipped date is recorded before the bubble command runs,
        /// which restarts the date frequency.
        /// </summary>
        private void ShowRequestAccessReminderIfNotApproved(PaymentsLoginState loginstatus)
        {
            string currentStatus = GetStatus();
            if (currentStatus.Equals(STATUS_REQUESTED_ACCESS, StringComparison.OrdinalIgnoreCase) &&
                loginstatus == PaymentsLoginState.SIGNIN_NO_REALM &&
                config.IsFrequencyOfDateSatisfied())
            {
                TraceMessage.Info("WASABI: Show Request Access Reminder");
                config.SetSkippedDate();
                string commandreminder = "qbw:UserLoginFeature?type=longTermBubble&string=You are logged in but you do not have access. Remind your admin to accept your request.";
                proxyToQb.RunQBCommand(commandreminder);
            }
        }
        /// <summary>
        /// Only signed-in states ask the helper for the remaining time; any other state gives zero.
        /// Reading .Result blocks the calling thread until the helper finishes, and failures
        /// surface as AggregateException.
        /// </summary>
        public TimeSpan GetTokenExpiryTimeSpan()
        {
            PaymentsLoginState state = PaymentsIdentitySignIn.Instance.LoginState(false);
            if (PaymentsLoginState.SIGNIN == state || PaymentsLoginState.SIGNIN_NO_REALM == state)
            {
                TimeSpan ts = Task.Run(() => Helper.GetTimeUntilAutomaticSignOut(PaymentsIdentitySignIn.Instance._iUSOptions)).Result;
                return ts;
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Zero is mapped to DateTime.MinValue, the value both overloads use for "no token".
        /// </summary>
        public DateTime GetTokenExpiryDateTime()
        {
            TimeSpan ts = GetTokenExpiryTimeSpan();
            DateTime dt = DateTime.UtcNow.Add(ts);

            if (ts.Equals(TimeSpan.Zero))
            {
                return DateTime.MinValue;
            }

            return dt;
        }

        public string GetTokenExpiryDateTime_String()
        {
            return GetTokenExpiryDateTime().ToString(OUT_TIME_FORMAT);
        }

        /// <summary>
        /// Same zero-to-MinValue rule as GetTokenExpiryDateTime, applied to a span the caller
        /// supplies instead of one read from the current login.
        /// </summary>
        public string GetTokenExpiryDateTime_String(TimeSpan ts)
        {
            DateTime dt = DateTime.UtcNow.Add(ts);

            if (ts.Equals(TimeSpan.Zero))
            {
                return DateTime.MinValue.ToString(OUT_TIME_FORMAT);
            }

            return dt.ToString(OUT_TIME_FORMAT);
        }

        /// <summary>
        /// status receives either a failure code (PIC_FEATURE_DISABLED,
        /// USE_PAYMENTS_IDENTITY_DISABLED) or the current status string; the method returns true
        /// only for COMPLETED. For example, TOKEN_DOWNLOADED sets status to "TOKEN_DOWNLOADED" and
        /// returns false.
        /// </summary>
        private bool ValidatePaymentsIdentityStatus(out string status)
        {
            if (!config.IsFeatureEnabled())
            {
                status = "PIC_FEATURE_DISABLED";
                return false;
            }

            if (!config.UsePaymentsIdentity())
            {
                status = "USE_PAYMENTS_IDENTITY_DISABLED";
                return false;
            }

            status = GetStatus();
            return IsPaymentsIdentitySetupComplete(GetStatus());
        }

        public bool IsOAuthEnabledPaymentsActivation()
        {
            string val = PaymentsIdentityStorage.Instance.ReadOAuthEnabledPaymentsActivationFromDB();
            return IsOAuthEnabledPaymentsActivation(val);
        }

        /// <summary>
        /// bool.Parse accepts "true" or "false" in any case, with surrounding whitespace. Anything
        /// else, such as "yes", is logged and treated as false, and so are null and empty.
        /// </summary>
        public bool IsOAuthEnabledPaymentsActivation(string val)
        {
            if (string.IsNullOrEmpty(val))
            {
                return false;
            }
            else
            {
                try
                {
                    bool tmp = bool.Parse(val);
                    return tmp;
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Exception while parsing OAuth Enabled Payments Activation value :" + val + " Error:" + e.Message);
                }
                return false;
            }
        }

        public string ReadOAuthEnabledPaymentsActivationFromDB()
        {
            return PaymentsIdentityStorage.Instance.ReadOAuthEnabledPaymentsActivationFromDB();
        }

        /// <summary>
        /// The in-memory flag is updated from the parsed value before the raw string is written.
        /// </summary>
        public void WriteOAuthEnabledPaymentsActivationToDB(string value)
        {
            IsOAuthEnabledActivation = IsOAuthEnabledPaymentsActivation(value);
            PaymentsIdentityStorage.Instance.WriteOAuthEnabledPaymentsActivationToDB(value);
        }

        /// <summary>
        /// The validation result is ignored; only its out value goes into IDENTITYSTATUS. If a read
        /// throws, the values not yet read stay empty and ERROR carries the message. If
        /// serialization fails, an empty string is returned.
        /// </summary>
        public string GetPaymentIdentityStatus()
        {
            string identityStatus = String.Empty;
            string error = String.Empty;
            string oauthEnabledActivation = String.Empty;
            string mmaCompletedSetup = string.Empty;
            try
            {
                TraceMessage.Info("WASABI: Get Payment Identity status");
                ValidatePaymentsIdentityStatus(out identityStatus);
                oauthEnabledActivation = PaymentsIdentityStorage.Instance.ReadOAuthEnabledPaymentsActivationFromDB();
                mmaCompletedSetup = PaymentsIdentityStorage.Instance.ReadMMACompletedSetupFromDB();
            }
            catch (Exception e)
            {
                TraceMessage.Error("WASABI: GetPaymentIdentityStatus failed with Exception : " + e.Message);
                error = e.Message;
            }

            string jsonResponse = string.Empty;
            var updatedPayload = new Dictionary<string, string>
            {
                {"IDENTITYSTATUS", identityStatus},
                {"MMACOMPLETEDSETUP", mmaCompletedSetup},
                {"OAUTHENABLEDACTIVATION", oauthEnabledActivation},
                {"ERROR", error}
            };

            try
            {
                jsonResponse = updatedPayload.ToJsonString();
            }
            catch (Exception e)
            {
                TraceMessage.Error("WASABI: GetPaymentIdentityStatus JSON Response Creation failed with Exception : " + e.Message);
            }

            return jsonResponse;
        }

        /// <summary>
        /// Inclusive comparison: 90 minutes left against a 2-hour window returns true, and so does
        /// exactly 2 hours. A signed-out user has a zero span, which always counts as about to
        /// expire.
        /// </summary>
        private bool IsTokenAboutToExpire(TimeSpan time)
        {
            TimeSpan timespan = GetTokenExpiryTimeSpan();
            DateTime dt = DateTime.UtcNow.Add(timespan);

            if (timespan <= time)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike AuthenticateURL, this skips the identity-status validation and goes straight to
        /// sign-in with retry. The JSON has STATUS, AUTHURL and ERROR. ERROR holds the final login
        /// state name when sign-in fails, for example "SIGNOUT" after Cancel, and is empty on
        /// success.
        /// </summary>
        public string GetPaymentsHydratedURL(string url)
        {

            string authURL = string.Empty;
            string error = string.Empty;
            bool validationStatus = false;

            TraceMessage.Info("QBCapital: Authenticate URL command");

                PaymentsLoginState loginstatus = SignInWithRetryMessageBox();

                if (loginstatus == PaymentsLoginState.SIGNIN)
                {
                    string realmId = proxyToQb.GetAuthId();
                    try
                    {
                        // The hydration is parented to the last active popup of the host main
                        // window rather than to the main window itself.
                        IntPtr parentHWND = GetCurrentWindowHandle();

                        HydV2Result hydV2Result;
                        hydV2Result = HydrationV2.Payments.GetHydratedURL(parentHWND, realmId, PaymentsIdentitySignIn.Instance.iUSOptions.UserEmailID, url);
                        authURL = hydV2Result.authUrl;

                        if (string.IsNullOrEmpty(authURL))
                        {
                            TraceMessage.Error("QBDTAppShell: Hydration failed URL: " + url);
                            error = "UNKNOWN_EMPTY_URL";
                        }
                        else
                        {
                            validationStatus = true;
                            TrackPaymentsEvent("QBCapital", "Payments User is Hydrated");
                        }
                    }
                    catch (AggregateException ae)
                    {
                        error = ae.InnerException.Message;
                        TraceMessage.Error("QBDTAppShell: Hydration of URL failed with AggregateException : " + ae.InnerException.Message);
                    }
                    catch (Exception e)
                    {
                        error = e.Message;
                        TraceMessage.Error("QBDTAppShell: Hydration of URL failed with Exception : " + e.Message);
                    }
                }
                else
                {
                    error = loginstatus.ToString();
                }
                TraceMessage.Info("QBDTAppShell: Auth Status : " + error);

            string jsonResponse = string.Empty;
            var updatedPayload = new Dictionary<string, string>();

            try
            {
                updatedPayload.Add("STATUS", validationStatus ? "SUCCESS" : "FAILED");
                updatedPayload.Add("AUTHURL", authURL);
                updatedPayload.Add("ERROR", error);
            }
            catch (Exception e)
            {
                TraceMessage.Error("QBDTAppShell: AuthenticateURL: JSON Response Creation failed with Exception : " + e.Message);
            }

            jsonResponse = updatedPayload.ToJsonString();
            return jsonResponse;
        }
        /// <summary>
        /// Win32 imports used only by GetCurrentWindowHandle and its window-title logging.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true)]
        static extern IntPtr GetLastActivePopup(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        static extern int GetWindowTextLength(IntPtr hWnd);

        /// <summary>
        /// GetLastActivePopup returns the most recently active popup owned by the main window, or
        /// the main window itself when there is none.
        /// </summary>
        public IntPtr GetCurrentWindowHandle()
        {
            IntPtr mainHWND = Instance.proxyToQb.GetQBMainWindow();
            IntPtr activeChildHWND = GetLastActivePopup(mainHWND);
            TraceMessage.Info($"GetCurrentWindowHandle Returning Active Window as: {GetWindowText(activeChildHWND)}");
            return activeChildHWND;
        }

        /// <summary>
        /// The buffer holds the reported length plus one for the terminating null; a zero or
        /// negative length returns an empty string without a second call.
        /// </summary>
        private string GetWindowText(IntPtr hWnd)
        {
            int size = GetWindowTextLength(hWnd);
            if (size > 0)
            {
                var builder = new StringBuilder(size + 1);
                GetWindowText(hWnd, builder, builder.Capacity);
                return builder.ToString();
            }

            return String.Empty;
        }

        /// <summary>
        /// Sign-in is attempted only after identity validation passes; otherwise ERROR carries the
        /// validation code or the current status, such as "TOKEN_DOWNLOADED", and STATUS is FAILED.
        /// On success STATUS is SUCCESS, AUTHURL holds the hydrated URL and ERROR is empty.
        /// </summary>
        public string AuthenticateURL(string url)
        {
            string authURL = string.Empty;
            string error = string.Empty;
            bool validationStatus = false;

            TraceMessage.Info("WASABI: Authenticate URL command");
            // sign in fails if user identity not setup complete
            if (ValidatePaymentsIdentityStatus(out error))
            {
                PaymentsLoginState loginstatus = SignInWithRetryMessageBox();
                if (loginstatus == PaymentsLoginState.SIGNIN)
                {
                    string realmId = proxyToQb.GetAuthId();                              
                    try
                    {
                        IntPtr parentHWND = GetCurrentWindowHandle();
                        HydV2Result hydV2Result;
                        hydV2Result = HydrationV2.Payments.GetHydratedURL(parentHWND, realmId, PaymentsIdentitySignIn.Instance.iUSOptions.UserEmailID, url);

                        authURL = hydV2Result.authUrl;

                        if (string.IsNullOrEmpty(authURL))
                        {
                            TraceMessage.Error("WASABI: Hydration failed URL: " + url);
                            error = "UNKNOWN_EMPTY_URL";
                        }
                        else
                        {
                            validationStatus = true;
                        }
                    }
                    catch (AggregateException ae)
                    {
                        error = ae.InnerException.Message;
                        TraceMessage.Error("WASABI: Hydration of URL failed with AggregateException : " + ae.InnerException.Message);
                    }
                    catch (Exception e)
                    {
                        error = e.Message;
                        TraceMessage.Error("WASABI: Hydration of URL failed with Exception : " + e.Message);
                    }
                }
                else
                {
                    error = loginstatus.ToString();
                }
                TraceMessage.Info("WASABI: Auth Status : " + error);
            }
            else
            {
                TraceMessage.Info("WASABI: Validation failed!! : " + error);
            }

            string jsonResponse = string.Empty;
            var updatedPayload = new Dictionary<string, string>
            {
                {"STATUS", validationStatus?"SUCCESS":"FAILED" },
                {"AUTHURL", authURL},
                {"ERROR", error}
            };

            try
            {
                jsonResponse = updatedPayload.ToJsonString();
            }
            catch (Exception e)
            {
                TraceMessage.Error("WASABI: AuthenticateURL: JSON Response Creation failed with Exception : " + e.Message);
            }

            return jsonResponse;
        }
        /// <summary>
        /// Returns true, meaning the caller may proceed, when the feature is off or the company has
        /// no auth id. Otherwise the result depends on whether setup is complete, or on whether
        /// setup is deprecated.
        /// </summary>
        public bool SignInUsingPaymentsIdentity(bool retry)
        {
            if (!config.IsFeatureEnabled() || !config.UsePaymentsIdentity())
            {
                TraceMessage.Info("WASABI: Feature disabled");
                return true;
            }

            if (string.IsNullOrEmpty(proxyToQb.GetAuthId()))
            {
                TraceMessage.Info("WASABI: AccessPoint: Company Auth Id Empty");
                return true;
            }

            if (!IsIdentitySetupDeprecated() && !IsPaymentsIdentitySetupComplete(GetStatus()))
            {
                return HandleIdentitySetupNOTComplete();
            }

            return HandleIdentitySetupComplete();
        }

        /// <summary>
        /// In the OAuth or forced mode, it returns true only for a final SIGNIN. Outside that mode
        /// every path returns true; sign-in is attempted only when tokens are already downloaded.
        /// </summary>
        private bool HandleIdentitySetupNOTComplete()
        {
            PaymentsLoginState state = PaymentsIdentitySignIn.Instance.LoginState(false);

            if (IsOAuthEnabledPaymentsActivation() || config.ForcePaymentsIdentity())
            {
                if (!IsPaymentsUserTokenDownloaded(GetStatus()))
                {
                    TraceMessage.Info("WASABI: OAuth Enabled Payments Activation : Show Education Page V2");
                    state = this.ShowIdentitySetupWindow(false);
                }
                else
                {
                    // The login-state refresh is forced only while the status is REQUESTED_ACCESS.
                    bool hasRequestOrAccess = HasCurrentUserRequestedForRealmAccess(GetStatus()) ? true : false;
                    state = SignInWithRetryMessageBox(hasRequestOrAccess);

                    if (state == PaymentsLoginState.SIGNIN)
                    {
                        MarkWorkFlowCompleteIfAlreadySignIn(state);
                        TraceMessage.Info("WASABI: PIC status:" + GetStatus() + "Login status: " + state);
                        return true;
                    }
                    else if (state == PaymentsLoginState.SIGNIN_NO_REALM)
                    {
                        TrackPaymentsEvent("AccessPoint", "code=OAUTH_NO_REALMACCESS identity_status=" + GetStatus() + " state=" + state);
                        TraceMessage.Info("WASABI: OAuth Enabled Payments Activation : No Realm Access: Show Account Center");
                        this.ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS);
                        return false;
                    }
                }

                TraceMessage.Info("WASABI: PIC status:" + GetStatus() + " Login status: " + state + " Force:" + config.ForcePaymentsIdentity());
                if (state != PaymentsLoginState.SIGNIN)
                {
                    TrackPaymentsEvent("AccessPoint", "code=OAUTH_LOGIN_FAILED identity_status=" + GetStatus() + " state=" + state + " Force=" + config.ForcePaymentsIdentity());
                    return false;
                }
                return true;
            }

            if (IsPaymentsUserTokenDownloaded(GetStatus()))
            {
                state = SignInWithRetryMessageBox();

                if (state == PaymentsLoginState.SIGNIN)
                {
                    MarkWorkFlowCompleteIfAlreadySignIn(state);
                    TraceMessage.Info("WASABI: PIC status:" + GetStatus() + "Login status: " + state);
                    return true;
                }
            }
            TraceMessage.Info("WASABI: PIC status: " + GetStatus() + ", Login status: " + state);
            return true;
        }

        /// <summary>
        /// Signs in with retry and re-prompts when the token has 2 hours or less left. No realm
        /// access opens the account center and returns false. SIGNIN may promote the status and
        /// show the icon, then returns true. Any other state is tracked as LOGIN_FAILED and returns
        /// false.
        /// </summary>
        private bool HandleIdentitySetupComplete()
        {
            PaymentsLoginState state;

            bool displayIcon = IsPaymentsUserTokenDownloaded(GetStatus());
            TimeSpan AutoSignOutWarningTimeSpan = new TimeSpan(DEFAULT_ABOUT_TO_EXPIRE_HOUR, 0, 0);
            bool hasRequestOrAccess = HasCurrentUserRequestedForRealmAccess(GetStatus()) ? true : false;
            state = SignInWithRetryMessageBox(hasRequestOrAccess);
            if (PaymentsLoginState.SIGNIN == state && IsTokenAboutToExpire(AutoSignOutWarningTimeSpan))
            {
                TraceMessage.Info("WASABI: Token is about to expire, Show login window");
                state = ShowLoginWindow(PaymentsIdentityUIMode.UI_LOGIN_ROA);
            }


            if (PaymentsLoginState.SIGNIN_NO_REALM == state)
            {
                TraceMessage.Info("WASABI: No Realm access: Show Account Center");
                TrackPaymentsEvent("AccessPoint", "code=WASABI_NO_REALMACCESS identity_status=" + GetStatus() + " state=" + state);
                this.ShowUserManagementWindow(PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS);
                return false;
            }
            else if (PaymentsLoginState.SIGNIN == state)
            {
                // Comes here, softlogout of payments identity by user/ by MMA, but payments icon was already there- and user chose enter region.
                MarkWorkFlowCompleteIfAlreadySignIn(state);
                if (!displayIcon)
                {
                    proxyToQb.DisplayPaymentsLoginIcon((int)PaymentsLoginState.SIGNIN, GetPaymentsUserEmailId(), true);
                }
                return true;
            }
            TraceMessage.Warning("WASABI: Fail: Unable to login, PIC status: " + GetStatus() + ", Login status: " + state);
            TrackPaymentsEvent("AccessPoint", "code=LOGIN_FAILED identity_status=" + GetStatus() + " state=" + state);
            return false;
        }

        /// <summary>
        /// Keeps showing the login window while the state stays SIGNOUT and the user chooses OK.
        /// Cancel returns SIGNOUT, and any other state returned by the window ends the loop at
        /// once.
        /// </summary>
        public PaymentsLoginState SignInWithRetryMessageBox(bool forceRefresh = false)
        {
            PaymentsLoginState state = PaymentsIdentitySignIn.Instance.LoginStateWithWebHeaderRefresh(forceRefresh);
            while (state == PaymentsLoginState.SIGNOUT)
            {
                state = ShowLoginWindow(PaymentsIdentityUIMode.UI_LOGIN_ROA);
                if (state == PaymentsLoginState.SIGNOUT)
                {
                    MessageBoxResult messageBoxResult = ShowRetryMessageBox();
                    if (messageBoxResult == MessageBoxResult.OK)
                    {
                        TraceMessage.Info("WASABI: Retry Login : OK");
                        continue;
                    }

                    TraceMessage.Info("WASABI: Retry Login : Cancel");

                }
                break;
            }

            return state;
        }

        /// <summary>
        /// A bold first line between line breaks, then the second resource line, shown in an
        /// OK/Cancel box with an exclamation icon. Only OK makes the caller retry.
        /// </summary>
        private MessageBoxResult ShowRetryMessageBox()
        {
            TraceMessage.Info("WASABI: Showing Retry message box");

            TextBlock txt = new TextBlock();
            txt.Inlines.Add(new LineBreak());
            txt.Inlines.Add(new Run(StringResources.LogoutErrorMessageBoxLine1)
                            {
                                FontWeight = FontWeights.Bold,
                                FontSize = 16
                            }
                           );
            txt.Inlines.Add(new LineBreak());
            txt.Inlines.Add(new LineBreak());
            txt.Inlines.Add(StringResources.LogoutErrorMessageBoxLine2);

            var messageReslt = ManagedCommon.Model.CustomMessageBoxExtended.CustomShowOkCancel(
                    txt,
                    StringResources.MessageBoxTitle,
                    StringResources.LogoutErrorMessageBoxButtonOkText,
                    StringResources.LogoutErrorMessageBoxButtonCancelText,
                    MessageBoxImage.Exclamation,
                    HorizontalAlignment.Right
                    );
            return messageReslt;
        }

        /// <summary>
        /// Same event format as TrackPaymentsEvent, but with Feature=OIIRealmMerge and sent through
        /// the realm-merge tracking call.
        /// </summary>
        public void TrackOIIRealmMergeEvent(string actionType, string actionMessage)
        {
            string eventMessage = string.Format("Feature=OIIRealmMerge, payments_auth_id={0}, action_type={1}, action_message={2}", CompanyAuthID, actionType, actionMessage);
            proxyToQb.TrackOIIRealmMergeEvent(eventMessage);
        }
        #region Required by C++ QBCapital.
        
        public int SignOut(string fromWhere )
        {
            return bridge.SignOut(fromWhere);
        }
        
        /// <summary>
        /// Clears the email and auth id, then writes "" as the status directly. The cache then
        /// holds "" rather than UNKNOWN, so GetStatus does not reread storage until the cache
        /// changes.
        /// </summary>
        public void ClearPaymentsIdentityForRetrySignIn()
        {
            Instance.SetPaymentsUserEmailId("");
            Instance.SetStatusDirect("");
            PaymentsIdentitySignIn.Instance.ClearPaymentsIdentityInstance();
        }

        public bool isFeatureEnabledInDCE(string section, string key)
        {
            // This method checks, whether given feature is killswitch enable in DCE or not
            bool status = false;
            // false is passed as the third argument here, unlike the true or configured values
            // used for the other flags in this class.
            status = KillSwitchHelper.IsFeatureEnabled(section, key, false);  
            return status;
        }
        public string GetValueByKey(string key)
        {                 
            return bridge.GetValueByKey(key);
        }

        
        /// <summary>
        /// Forced refresh; true only for SIGNIN_NO_REALM, the same state for which
        /// ShowUserManagementWindow chooses the MODAL display mode.
        /// </summary>
        public bool IsModalWindow()
        {
            PaymentsLoginState state = PaymentsIdentitySignIn.Instance.LoginState(true);

            return state == PaymentsLoginState.SIGNIN_NO_REALM;
        }
        #endregion
		
		#region plugin to appshell migration changes starts here
        /// <summary>
        /// These two methods pass the command straight to the proxy and return its bool result
        /// unchanged.
        /// </summary>
        public bool RunQBCommand(string command)
        {
            return  proxyToQb.RunQBCommand(command);
        }
        public bool RunQBCommandDelayed(string command)
        {
            return  proxyToQb.RunQBCommandDelayed(command);
        }
		#endregion
    }
}
