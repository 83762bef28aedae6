/*
 * Provides static entry points that native code calls with raw C strings, one-byte booleans,
 * integers and window handles, and forwards each call to managed agents, view models,
 * configuration objects or bank-feed helpers. Most methods copy each sbyte* argument into a
 * managed string, call a singleton such as AgentOLBCenter.GetInstance,
 * AgentOLBWorkflow.GetInstance, AgentOLBAlias.GetInstance or AdvancedBankfeedsAgent.Instance, and
 * convert the result back to a native type. The Launch methods host WPF views inside a native
 * parent through QB2WPFBridge and keep those views in static fields of AdvancedOLBFTUUserCtrls and
 * OLBFTUUserCtrls. Later calls such as FocusAdvancedBankfeeds and ResetSelectedItemInGrid read
 * those fields, so the matching view must exist before they run.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using AdvancedBankfeedsWorkflow.WPF.ViewModel;
using AdvancedBankfeedsWorkflow.WPF.View;
using Intuit.QBWindows;
using OLB_Alias;
using OLB_Center;
using OLB_Util;
using OLB_Center.WPF.ViewModel.Signup;
using OLB_Center.WPF.Model;
using OLB_Center.WPF.Model.OLBCenter;
using OLB_Center.WPFOLBCenter.ViewModel;
using OLB_Center.WPF.Model.Download;
using OLB_Workflow;
using OLBCustomerCentralClient;

internal unsafe partial class Module1
{
    /// <summary>
    /// Copies both native strings into managed strings and lets AgentOLBCenter open the center UI.
    /// The IntPtr it returns is turned back into a native window pointer for the caller.
    /// </summary>
    internal static unsafe HWND__* RunOLBCenter(sbyte* szSchema, sbyte* szXMLData, int nVal)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        IntPtr hwnd = AgentOLBCenter.GetInstance.RunOLB_Center(schema, xmlData, nVal);
        return (HWND__*)hwnd.ToPointer();
    }

    /// <summary>
    /// Goes to OLBCenterAgent.Instance, a different type from the AgentOLBCenter used by
    /// RunOLBCenter and HandleOLBCenterNotification. Data loaded here and notifications handled
    /// there therefore pass through separate objects.
    /// </summary>
    internal static unsafe void LoadOLBCenterData(sbyte* szSchema, sbyte* szXMLData, sbyte* szXMLData2, int nVal)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        string xmlData2 = new string(szXMLData2);
        OLBCenterAgent.Instance.LoadOLBCenterData(schema, xmlData, xmlData2, nVal);
    }

    internal static unsafe void LoadAdvanceBankfeedsData(sbyte* szSchema, sbyte* szXMLData, sbyte* szXMLData2, int nVal)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        string xmlData2 = new string(szXMLData2);
        AdvancedBankfeedsAgent.Instance.LoadAdvanceBankfeedsData(schema, xmlData, xmlData2, nVal);
    }

    /// <summary>
    /// The bool parameters are marshaled as single bytes (U1), so the native side must pass
    /// one-byte booleans. Each value is forwarded unchanged to the agent.
    /// </summary>
    internal static void HandleAdvancedBankfeedsEdListNotification(int edlistType, [MarshalAs(UnmanagedType.U1)] bool isOnlineEnabled, [MarshalAs(UnmanagedType.U1)] bool isAccountSelectedFI, [MarshalAs(UnmanagedType.U1)] bool isEdListAdded)
    {
        AdvancedBankfeedsAgent.Instance.HandleAdvancedBankfeedsEdListNotification(edlistType, isOnlineEnabled, isAccountSelectedFI, isEdListAdded);
    }

    internal static unsafe void HandleAdvancedBankfeedsAccountNotification(sbyte* szXMLData, int edlistType, [MarshalAs(UnmanagedType.U1)] bool isOnlineEnabled, [MarshalAs(UnmanagedType.U1)] bool isAccountSelectedFI, int recNum)
    {
        string xmlData = new string(szXMLData);
        AdvancedBankfeedsAgent.Instance.HandleAdvancedBankfeedsAccountNotification(xmlData, edlistType, isOnlineEnabled, isAccountSelectedFI, recNum);
    }

    /// <summary>
    /// The balance arrives as text and is forwarded as text. No numeric parsing happens here, so
    /// its format is whatever the native caller sends.
    /// </summary>
    internal static unsafe void HandleAdvancedBankFeedsActBalChangedNotification(int acctRecNum, sbyte* szQBAccountBal)
    {
        string accountBalance = new string(szQBAccountBal);
        AdvancedBankfeedsAgent.Instance.HandleAdvancedBankFeedsActBalChangedNotification(acctRecNum, accountBalance);
    }

    internal static void HandleAdvancedBankfeedsTransactionListNotification()
    {
        AdvancedBankfeedsAgent.Instance.HandleAdvancedBankfeedsTransactionListNotification();
    }

    internal static unsafe void HandleAdvanceBankfeedsAccountSummaryDataNotification(sbyte* szXMLData)
    {
        string xmlData = new string(szXMLData);
        AdvancedBankfeedsAgent.Instance.HandleAdvanceBankfeedsAccountSummaryDataNotification(xmlData);
    }

    internal static void CleanAdvanceBankfeeds()
    {
        AdvancedBankfeedsAgent.Instance.CleanAdvanceBankfeeds();
    }

    internal static void CleanAccountSummary()
    {
        AdvancedBankfeedsAgent.Instance.CleanAccountSummary();
    }

    /// <summary>
    /// Returns the agent's int result unchanged so the native caller can act on it.
    /// </summary>
    internal static unsafe int HandleOLBCenterNotification(sbyte* szSchema, sbyte* szXMLData)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        return AgentOLBCenter.GetInstance.HandleNotification(schema, xmlData);
    }

    internal static unsafe int OLBCenterDisplayError(sbyte* szErrorText)
    {
        string errorText = new string(szErrorText);
        return AgentOLBCenter.GetInstance.DisplayError(errorText);
    }

    internal static void CleanupRightPaneAccountInfoUserControl()
    {
        OLBCenterAgent.Instance.CleanupRightPaneAccountInfoUserControl();
    }

    /// <summary>
    /// RunOLBWorkflow, RunOLBAddMultiple and RunOLBWPFWorkflow all use the same AgentOLBWorkflow
    /// singleton and differ only in which agent method they call. Each hands back the agent's
    /// window handle as a native pointer.
    /// </summary>
    internal static unsafe HWND__* RunOLBWorkflow(sbyte* szSchema, sbyte* szXMLData, int nVal)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        IntPtr hwnd = AgentOLBWorkflow.GetInstance.RunOLB_Workflow(schema, xmlData, nVal);
        return (HWND__*)hwnd.ToPointer();
    }

    internal static unsafe int HandleOLBWorkflowDataChange(sbyte* szWhat, sbyte* szHow)
    {
        string what = new string(szWhat);
        string how = new string(szHow);
        return AgentOLBWorkflow.GetInstance.HandleDataChange(what, how);
    }

    internal static unsafe int HandleOLBWorkflowNotification(sbyte* szSchema, sbyte* szXMLData)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        return AgentOLBWorkflow.GetInstance.HandleNotification(schema, xmlData);
    }

    internal static unsafe int OLBWorkflowDisplayError(sbyte* szErrorText)
    {
        string errorText = new string(szErrorText);
        return AgentOLBWorkflow.GetInstance.DisplayError(errorText);
    }

    /// <summary>
    /// Checks the pointer before converting it. A null path returns -1 without reaching Cleaner;
    /// otherwise Cleaner's int result is returned as is.
    /// </summary>
    internal static unsafe int OLBWorkflowReadPatternFiles(sbyte* szPath)
    {
        if (szPath != null)
        {
            string path = new string(szPath);
            return OLB_Util.Cleaner.GetInstance.ReadPatternFiles(path);
        }
        return -1;
    }

    internal static void CleanOLBWorkflow()
    {
        AgentOLBWorkflow.GetInstance.CleanOLBWorkflow();
    }

    internal static unsafe HWND__* RunOLBAddMultiple(sbyte* szSchema, sbyte* szXMLData, int nVal)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        IntPtr hwnd = AgentOLBWorkflow.GetInstance.RunAddMultiple(schema, xmlData, nVal);
        return (HWND__*)hwnd.ToPointer();
    }

    internal static unsafe HWND__* RunOLBWPFWorkflow(sbyte* szSchema, sbyte* szXMLData, int nVal)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        IntPtr hwnd = AgentOLBWorkflow.GetInstance.RunOLBWPFWorkflow(schema, xmlData, nVal);
        return (HWND__*)hwnd.ToPointer();
    }

    internal static unsafe HWND__* RunOLBAliasMgmt(sbyte* szSchema, sbyte* szXMLData, int nVal)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        IntPtr hwnd = AgentOLBAlias.GetInstance.RunOLB_Alias(schema, xmlData, nVal);
        return (HWND__*)hwnd.ToPointer();
    }

    internal static unsafe int LoadOLBAliasMgmtData(sbyte* szSchema, sbyte* szXMLData, int nVal)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        return AgentOLBAlias.GetInstance.LoadOLBAliasMgmtData(schema, xmlData, nVal);
    }

    internal static unsafe int HandleOLBAliasNotification(sbyte* szSchema, sbyte* szXMLData)
    {
        string schema = new string(szSchema);
        string xmlData = new string(szXMLData);
        return AgentOLBAlias.GetInstance.HandleNotification(schema, xmlData);
    }

    internal static unsafe int OLBAliasMgmtDisplayError(sbyte* szErrorText)
    {
        string errorText = new string(szErrorText);
        return AgentOLBAlias.GetInstance.DisplayError(errorText);
    }

    /// <summary>
    /// Builds a bridge for the parent window and the given rectangle, then creates the view with
    /// the same parent. The view is stored in the static
    /// AdvancedOLBFTUUserCtrls.advancedBankfeedsWorkflowView before it is shown, so each call
    /// replaces the stored view and FocusAdvancedBankfeeds acts on the latest one. The value
    /// returned is the bridge's host window, not the parent.
    /// </summary>
    internal static unsafe HWND__* LaunchAdvancedBankFeeds(HWND__* parent, int x, int y, int width, int height)
    {
        QB2WPFBridge qB2WPFBridge = new QB2WPFBridge((IntPtr)((void*)parent), x, y, width, height);
        AdvancedOLBFTUUserCtrls.advancedBankfeedsWorkflowView = new AdvancedBankfeedsWorkflowView((IntPtr)((void*)parent));
        qB2WPFBridge.Show((UIElement)AdvancedOLBFTUUserCtrls.advancedBankfeedsWorkflowView);
        return (HWND__*)qB2WPFBridge.GetHostWnd().ToPointer();
    }

    /// <summary>
    /// Follows the same steps as LaunchAdvancedBankFeeds, but creates an AccountSummary and keeps
    /// it in AdvancedOLBFTUUserCtrls.accountSummary.
    /// </summary>
    internal static unsafe HWND__* LaunchAccountSummaryUI(HWND__* parent, int x, int y, int width, int height)
    {
        QB2WPFBridge qB2WPFBridge = new QB2WPFBridge((IntPtr)((void*)parent), x, y, width, height);
        AdvancedOLBFTUUserCtrls.accountSummary = new AccountSummary((IntPtr)((void*)parent));
        qB2WPFBridge.Show((UIElement)AdvancedOLBFTUUserCtrls.accountSummary);
        return (HWND__*)qB2WPFBridge.GetHostWnd().ToPointer();
    }

    /// <summary>
    /// Despite its psz prefix, pszXmlData is a managed copy of the native metadata text, and
    /// SignUpAgent receives it unchanged.
    /// </summary>
    internal static unsafe void NotifyQBAccountList(sbyte* pszMetaData)
    {
        string pszXmlData = new string(pszMetaData);
        SignUpAgent.Instance.HandleNotification(pszXmlData);
    }

    internal static unsafe HWND__* LaunchOLBCenter(HWND__* parent, int x, int y, int width, int height)
    {
        QB2WPFBridge qB2WPFBridge = new QB2WPFBridge((IntPtr)((void*)parent), x, y, width, height);
        OLBFTUUserCtrls.olbcentermain = new OLBCenterMain((IntPtr)((void*)parent));
        qB2WPFBridge.Show((UIElement)OLBFTUUserCtrls.olbcentermain);
        return (HWND__*)qB2WPFBridge.GetHostWnd().ToPointer();
    }

    /// <summary>
    /// Unlike the other Launch methods, this one shows a top-level WPF Window whose QBParent is set
    /// to the native handle instead of hosting through QB2WPFBridge. It returns the same parent
    /// pointer it was given, not a handle of the new window.
    /// </summary>
    internal static unsafe HWND__* Launch(HWND__* parent, int x, int y, int width, int height)
    {
        OLBWindowMain oLBWindowMain = new OLBWindowMain();
        IntPtr intPtr = (IntPtr)((void*)parent);
        oLBWindowMain.QBParent = intPtr;
        ((Window)oLBWindowMain).Show();
        return parent;
    }

    /// <summary>
    /// Returns false when either pointer is null. Otherwise both strings are lowercased with the
    /// current culture before Cleaner compares them, so case does not matter: "Deposit" against
    /// "DEP" reaches Cleaner as "deposit" and "dep".
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DoesTextStartWith(sbyte* szTxt, sbyte* szSubstring)
    {
        if (szTxt != null && szSubstring != null)
        {
            string s = new string(szTxt);
            string s2 = new string(szSubstring);
            string text = s.ToLower();
            string text2 = s2.ToLower();
            return OLB_Util.Cleaner.GetInstance.DoesStringStartWith(text, text2) != false;
        }
        return false;
    }

    /// <summary>
    /// Uses the same null handling and lowercasing as DoesTextStartWith, then delegates to
    /// DoesStringEndWith.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DoesTextEndWith(sbyte* szTxt, sbyte* szSubstring)
    {
        if (szTxt != null && szSubstring != null)
        {
            string s = new string(szTxt);
            string s2 = new string(szSubstring);
            string text = s.ToLower();
            string text2 = s2.ToLower();
            return OLB_Util.Cleaner.GetInstance.DoesStringEndWith(text, text2) != false;
        }
        return false;
    }

    /// <summary>
    /// Uses the same null handling and lowercasing as DoesTextStartWith, then delegates to
    /// DoesStringContain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DoesTextContain(sbyte* szTxt, sbyte* szSubstring)
    {
        if (szTxt != null && szSubstring != null)
        {
            string s = new string(szTxt);
            string s2 = new string(szSubstring);
            string text = s.ToLower();
            string text2 = s2.ToLower();
            return OLB_Util.Cleaner.GetInstance.DoesStringContain(text, text2) != false;
        }
        return false;
    }

    /// <summary>
    /// Converts six string arguments and forwards them together with the integer qbAccountId. The
    /// start and end dates stay as text, in whatever format the caller passes. The download view
    /// model is fetched from DownloadManager on every call.
    /// </summary>
    internal static unsafe void DownloadTransactionsFromEWC(sbyte* tpAccountId, sbyte* fiName, sbyte* fiId, int qbAccountId, sbyte* userId, sbyte* startdate, sbyte* enddate)
    {
        string accountTPId = new string(tpAccountId);
        string fiName2 = new string(fiName);
        string fiId2 = new string(fiId);
        string userId2 = new string(userId);
        string startDate = new string(startdate);
        string endDate = new string(enddate);
        DownloadManager.GetDownloadViewModel().DownloadTransactions(accountTPId, fiName2, fiId2, qbAccountId, userId2, startDate, endDate);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DeleteEWCAccount(sbyte* tpAccountId)
    {
        string accountTPId = new string(tpAccountId);
        return DownloadManager.DeleteAccount(accountTPId);
    }

    /// <summary>
    /// Forwards the record number to DownloadManager.DeactivateIDXAccount and returns its bool as a
    /// single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DeleteIDXAccount(int coaRecNum)
    {
        return DownloadManager.DeactivateIDXAccount(coaRecNum);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CheckForUnmatchedTxns(int coaRecNum)
    {
        return DownloadManager.DoesUnmatchedTransactionExist(coaRecNum);
    }

    /// <summary>
    /// Copies the transaction id into a managed string and has the workflow agent reset its flag.
    /// </summary>
    internal static unsafe void ResetUnmatchedFlag(sbyte* szTransId)
    {
        string szTransId2 = new string(szTransId);
        AgentOLBWorkflow.GetInstance.ResetUnmatchedFlag(szTransId2);
    }

    /// <summary>
    /// Takes no bId and asks the static isAggClassicEnabled, unlike the per-bId checks that follow.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsEWCEnabled()
    {
        return CCConfigurationManager.isAggClassicEnabled() != false;
    }

    /// <summary>
    /// string.Concat(bId) turns the integer into its decimal text, so 42 becomes "42", and that
    /// text is passed to CCConfigurationManager.GetInstance. Every bId method below converts its
    /// argument the same way.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsEWCEnabledForBid(int bId)
    {
        return CCConfigurationManager.GetInstance(string.Concat(bId)).isEWCEnabledForBID() != false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDCDisabledForBid(int bId)
    {
        return CCConfigurationManager.GetInstance(string.Concat(bId)).IsDCDisabled() != false;
    }

    /// <summary>
    /// Returns OLBCenterViewModel's bool result for the bId text, marshaled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DisplayEWCDisabledMessage(int bId)
    {
        return OLBCenterViewModel.ShowEWCKillSwitchMessageBox(string.Concat(bId)) != false;
    }

    internal static void DisplayEWCDicoWarningMessage(int bId)
    {
        OLBCenterViewModel.ShowEWCDiscoWarningMessageBox(string.Concat(bId));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CheckAndMsgIfAccountIsChangedtoEWC(int bId)
    {
        return OLBCenterViewModel.CheckAndMsgIfAccountIsChangedtoEWC(string.Concat(bId)) != false;
    }

    /// <summary>
    /// Copies the configured date string into unmanaged memory with Marshal.StringToHGlobalAnsi.
    /// The native caller owns that buffer and has to release it, for example with
    /// Marshal.FreeHGlobal, or every call leaks a copy. Characters that the ANSI code page cannot
    /// represent are not kept as they were.
    /// </summary>
    internal static unsafe sbyte* GetQBProActiveLastDate(int bId)
    {
        return (sbyte*)((void*)Marshal.StringToHGlobalAnsi(CCConfigurationManager.GetInstance(string.Concat(bId)).GetQBproactiveEndDate()));
    }

    /// <summary>
    /// The same bId text is used twice: once to get the configuration instance and again as the
    /// lookup argument, alongside true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsBIDAvailableInConfig(int bId)
    {
        string str = string.Concat(bId);
        return CCConfigurationManager.GetInstance(str).IsBIDAvailableInConfig(str, true) != false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsQBProActiveEnabledForEWC(int bId)
    {
        return CCConfigurationManager.GetInstance(string.Concat(bId)).isQBProactiveEWCEnabledForBID() != false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsQBProActiveEnabledForDC(int bId)
    {
        return CCConfigurationManager.GetInstance(string.Concat(bId)).isQBProactiveDCEnabledForBID() != false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShowPromotionalMessage([MarshalAs(UnmanagedType.U1)] bool isAdvanced)
    {
        return LaunchAdnavcedBankfeedPopup.ShowPrmotionalMessageDialog(isAdvanced) != false;
    }

    /// <summary>
    /// Each call creates a fresh BankFeedsServiceHelper and writes its marshaled request result
    /// into the caller's CComBSTR through AssignResponse. It then returns NetworkCallStatus from
    /// that same helper, so the status belongs to this call alone.
    /// </summary>
    internal static unsafe int GetTransactions(OLB_Bridge* bridge, int recId, uint bankID, ATL.CComBSTR* response)
    {
        BankFeedsServiceHelper bankFeedsServiceHelper = new BankFeedsServiceHelper();
        AssignResponse(response, MarshalString(bankFeedsServiceHelper.GetTransactionsRequest(recId, bankID)));
        return bankFeedsServiceHelper.NetworkCallStatus;
    }

    internal static unsafe int GetAllAccounts(OLB_Bridge* bridge, ATL.CComBSTR* response)
    {
        BankFeedsServiceHelper bankFeedsServiceHelper = new BankFeedsServiceHelper();
        AssignResponse(response, MarshalString(bankFeedsServiceHelper.GetAllAccountsForRealm()));
        return bankFeedsServiceHelper.NetworkCallStatus;
    }

    /// <summary>
    /// Follows the same pattern as GetTransactions, but builds the response from
    /// GetAccountForQbdtCoA for the given recId.
    /// </summary>
    internal static unsafe int GetAccountForCoA(OLB_Bridge* bridge, int recId, ATL.CComBSTR* response)
    {
        BankFeedsServiceHelper bankFeedsServiceHelper = new BankFeedsServiceHelper();
        AssignResponse(response, MarshalString(bankFeedsServiceHelper.GetAccountForQbdtCoA(recId)));
        return bankFeedsServiceHelper.NetworkCallStatus;
    }

    /// <summary>
    /// Unlike the Get methods, the Acquire methods write no response. They fire the request on a
    /// new helper and report only that helper's NetworkCallStatus.
    /// </summary>
    internal static unsafe int AcquireAccounts(OLB_Bridge* bridge)
    {
        BankFeedsServiceHelper bankFeedsServiceHelper = new BankFeedsServiceHelper();
        bankFeedsServiceHelper.FireAcquireAccountsRequest();
        return bankFeedsServiceHelper.NetworkCallStatus;
    }

    internal static unsafe int AcquireTransactions(OLB_Bridge* bridge)
    {
        BankFeedsServiceHelper bankFeedsServiceHelper = new BankFeedsServiceHelper();
        bankFeedsServiceHelper.FireAcquireTransactionsRequest();
        return bankFeedsServiceHelper.NetworkCallStatus;
    }

    internal static unsafe int AcquireTransactionsForAccount(OLB_Bridge* bridge, int recNum)
    {
        BankFeedsServiceHelper bankFeedsServiceHelper = new BankFeedsServiceHelper();
        bankFeedsServiceHelper.AcquireTransactionsRequest(recNum);
        return bankFeedsServiceHelper.NetworkCallStatus;
    }

    /// <summary>
    /// Asks the shared BankFeedsWidgetResponseManager whether a status connection response is
    /// stored, without changing that state.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasStatusConnectionResponse(OLB_Bridge* bridge)
    {
        return ManagedCommon.Utils.BankFeedsWidgetResponseManager.GetInstance.HasStatusConnectionResponse() != false;
    }

    /// <summary>
    /// Reports success only when the stored refresh status code equals the string "0" exactly. Any
    /// other text, such as "00" or an empty string, gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRefreshConnectionSucceeded(OLB_Bridge* bridge)
    {
        return ManagedCommon.Utils.BankFeedsWidgetResponseManager.GetInstance.GetRefreshConnectionStatusCode() == "0";
    }

    /// <summary>
    /// Clears the widget responses held by the shared manager, so HasStatusConnectionResponse and
    /// IsRefreshConnectionSucceeded read whatever state follows.
    /// </summary>
    internal static unsafe void ClearAllWidgetResponse(OLB_Bridge* bridge)
    {
        ManagedCommon.Utils.BankFeedsWidgetResponseManager.GetInstance.ClearAllWidgetResponse();
    }

    internal static unsafe void LaunchStatusWidget(OLB_Bridge* bridge)
    {
        new BankFeedsServiceHelper().LaunchStatusWidget();
    }

    /// <summary>
    /// Reads the static OLBFTUUserCtrls.olbworkflowview. If that field is null this throws
    /// NullReferenceException, so it is only usable while the workflow view exists.
    /// </summary>
    internal static void ResetSelectedItemInGrid()
    {
        OLBFTUUserCtrls.olbworkflowview.ResetSelectedItemInGrid();
    }

    /// <summary>
    /// Acts on the view stored in advancedBankfeedsWorkflowView, which LaunchAdvancedBankFeeds
    /// sets; a call while that field is null throws.
    /// </summary>
    internal static void FocusAdvancedBankfeeds()
    {
        AdvancedOLBFTUUserCtrls.advancedBankfeedsWorkflowView.FocusAdvancedBankfeeds();
    }

    /// <summary>
    /// Forwards only messages 768, 769, 770 and 772 to the workflow view. The first test rejects
    /// anything below 768, and the second accepts values up to 770 or exactly 772, so 771 and 773
    /// are ignored. It always returns IntPtr.Zero and never sets handled to true.
    /// </summary>
    internal static IntPtr WorkflowKeyboardHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, [MarshalAs(UnmanagedType.U1)] ref bool handled)
    {
        if (msg >= 768 && (msg <= 770 || msg == 772))
        {
            OLBFTUUserCtrls.olbworkflowview.ExecuteKeyboardCommand(msg);
        }
        return IntPtr.Zero;
    }

    /// <summary>
    /// Depends on olbworkflowview being set, in the same way as ResetSelectedItemInGrid.
    /// </summary>
    internal static void TransactionListFinishLater()
    {
        OLBFTUUserCtrls.olbworkflowview.DoCloseQBFormTransactionList();
    }
}
