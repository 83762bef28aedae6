/*
 * Exported entry points let native code call into managed features: step-up ticket revocation, an
 * integration's auth token and URLs, a WCF service, transaction history and native-shell hosting,
 * reminders, mail-provider flags, a persistent task queue, card-reader (EMV) operations,
 * invoicing, payments sign-in and identity, and an expense tracker. Incoming `char*` and `sbyte*`
 * arguments are turned into managed strings and forwarded to singletons or static managers.
 * Strings go back to native code through `gss`, and bools are marshalled as one byte. The many
 * `Pass*`/`Return*` methods return the native pointer they receive. Two statics are shared between
 * calls: `EMVGlobals.refundData` for the refund flow and `PTQGlobals.ptqManager`, which must be
 * set by `StartTaskQueueManager` before the other queue calls use it.
 */
using ManagedCommon.Utils.Tracing;
using QBDTNativeShell.Factory;
using QBDTNativeShell.Model;
using QBExpenseTracker.ViewModel;
using BrareTro.InvoiceIntuit;
using BrareTro.PaymentsIdentity;
using QBWCFService.QBWCFSvc;
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using TaskQueue;
using TxnHistory.UI.View;
using WPFTransactionsCommon.DataAccess;


internal static unsafe partial class Module1
{
    /// <summary>
    /// Revokes a step-up ticket for the user described by email, flow and payment flag. It returns
    /// the success flag from `StepUpMgr.revokeTicket` and writes that call's detailed status into
    /// `*detailStatusCode`. The `_this` pointer is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static bool RevokeStepUpTicket(CStepUpInteropHelper* _this, char* bstrUserEmail, char* bstrFlow, [MarshalAs(UnmanagedType.I1)] bool isPayment, char* bstrTicket, char* bstrUserIdentifier, uint* detailStatusCode)
    {
        ManagedCommon.Utils.Tracing.TraceMessage.Info($"Stepup Interop Layer :: Entering function revokeTicketForUser");
        bool b;
        // Starts at `eSuccess` and is passed by `ref`, so the status copied out is whatever
        // `revokeTicket` left in it.
        ROAHelper.StepUpUtils.IUSStatusDetailCode detailStatus = ROAHelper.StepUpUtils.IUSStatusDetailCode.eSuccess;
        b = false;
        try
        {
            // The status enum is cast through `int` to `uint` for the native side. In an unchecked
            // context a status of -1 would arrive as 4294967295.
            b = ROAHelper.StepUpUtils.StepUpMgr.revokeTicket(
                getIUSOptions(bstrUserEmail, bstrFlow, isPayment),
                new string(bstrTicket),
                new string(bstrUserIdentifier),
                ref detailStatus);
            *detailStatusCode = (uint)(int)detailStatus;

            return b;
        }
        catch (Exception ex)
        {
            // Any exception is logged and not rethrown. If building the options or strings, or
            // `revokeTicket` itself, throws, `b` is still false and `*detailStatusCode` is left
            // unwritten.
            ManagedCommon.Utils.Tracing.TraceMessage.Error($"Stepup Interop Layer ::Exception occurred in revokeTicketForUser function: {ex.Message}");
        }
        // Reached only after an exception.
        return b;
    }

    /// <summary>
    /// Hands the native object pointer straight back. The `memory` argument is not read, and the
    /// same holds for the other `Pass*Pointer`/`Pass*Handle` methods below.
    /// </summary>
    public static unsafe TSheetsSync* PassTSheetsSyncPointer(TSheetsSync* _this, TSheetsSync* memory)
    {
        return _this;
    }

    public static unsafe TSheetsSync* PassTSheetsSyncHandle(TSheetsSync* _this, TSheetsSync* memory)
    {
        return _this;
    }

    /// <summary>
    /// Failures are swallowed. The log line appends the whole exception text (`ToString`, including
    /// stack) directly after the message, with no separator.
    /// </summary>
    public static void DeleteTSheetsAuthToken()
    {
        try
        {
            TSheets.UI.TSheetsIntegration.DeleteAuthTokenFile();
        }
        catch (System.Exception e)
        {
            TraceMessage.Error("Exception in DeleteTSheetsAuthToken" + e.ToString());
        }
    }

    /// <summary>
    /// The URL is converted, hydrated by the integration class, and passed back through `gss`.
    /// There is no catch here, so an exception reaches the native caller.
    /// </summary>
    public static unsafe char* GetHydratedTSheetsUrl(char* url) =>
        gss(TSheets.UI.TSheetsIntegration.GetHydratedUrl(new string(url)));

    public static void DisconnectTSheets()
    {
        TSheets.UI.TSheetsIntegration.DisconnectTSheets();
    }

    /// <summary>
    /// Same pass-through pattern for the WCF service object. `ReturnQBWCFService` below likewise
    /// returns its argument.
    /// </summary>
    public static unsafe CQBWCFService* PassQBWCFServicePointer(CQBWCFService* _this, CQBWCFService* memory)
    {
        return _this;
    }
    public static unsafe CQBWCFService* PassQBWCFServiceHandle(CQBWCFService* _this, CQBWCFService* memory)
    {
        return _this;
    }
    public static unsafe CQBWCFService* ReturnQBWCFService(CQBWCFService* _this)
    {
        return _this;
    }

    /// <summary>
    /// Returns false without trying to start anything when the manager singleton is null. Otherwise
    /// it returns the manager's own result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static bool InitQBWCFService()
    {
        QBWCFSvcManager qbWCFServiceManager = QBWCFSvcManager.Instance;
        bool success = false;
        if (null != qbWCFServiceManager)
        {
            success = qbWCFServiceManager.InitQBWCFService();
        }
        return success;
    }

    /// <summary>
    /// Does nothing when the manager singleton is null.
    /// </summary>
    public static void StopQBWCFService()
    {
        QBWCFSvcManager qbWCFServiceManager = QBWCFSvcManager.Instance;
        if (null != qbWCFServiceManager)
        {
            qbWCFServiceManager.StopQBWCFService();
        }
    }

    public static unsafe TxnHistoryInterop* PassTxnHistoryPointer(TxnHistoryInterop* _this, TxnHistoryInterop* memory)
    {
        return _this;
    }
    public static unsafe TxnHistoryInterop* PassTxnHistoryHandle(TxnHistoryInterop* _this, TxnHistoryInterop* memory)
    {
        return _this;
    }

    /// <summary>
    /// Hosts a transaction-history control for the given `txnId` and `txnType` inside a bridge
    /// window created under `parent` at the given position and size.
    /// </summary>
    public static unsafe HWND__* ShowTxnHistoryWindow(HWND__* parent, int x, int y, int width, int height, uint txnId, int txnType)
    {
        HWND__* hWnd;
        {
            var hostHWnd = (IntPtr) parent;
            var host = new Intuit.QBWindows.QB2WPFBridge(hostHWnd, x, y, width, height);

            host.Show(new TxnHistoryUserControl(txnId, txnType));
            // The handle returned to native code is the bridge's host window, not `parent`. The
            // native side therefore gets a child it can move or destroy.
            IntPtr hwnd = host.GetHostWnd();
            HwndSource controlHost = host.GetHwndSource();

            hWnd = (HWND__*) (hwnd.ToPointer());
        }

        return hWnd;
    }

    public static unsafe NativeShellWindow* PassNativeShellPointer(NativeShellWindow* _this, NativeShellWindow* memory)
    {
        return _this;
    }
    public static unsafe NativeShellWindow* PassNativeShellHandle(NativeShellWindow* _this, NativeShellWindow* memory)
    {
        return _this;
    }
    public static unsafe NativeShellWindow* ReturnNativeShellWindow(NativeShellWindow* _this)
    {
        return _this;
    }

    /// <summary>
    /// Same hosting sequence as the history window, but the content comes from the native-shell
    /// launcher. That launcher also receives the parent handle.
    /// </summary>
    public static unsafe HWND__* HostNativeShellControl(HWND__* parent, int x, int y, int width, int height)
    {
        var hostHWnd = new IntPtr(parent);
        var host = new Intuit.QBWindows.QB2WPFBridge(hostHWnd, x, y, width, height);
        var parentHandle = (IntPtr) parent;
        host.Show(QBDTNativeShellLauncher.GetNativeShellControl(parentHandle));

        IntPtr hwnd = host.GetHostWnd();

        // Returns the host window created by the bridge.
        return (HWND__*) (hwnd.ToPointer());
    }

    /// <summary>
    /// Returns the launcher's bool as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool LaunchTsaPlugin(HWND__* parent)
    {
        var parentHandle = (IntPtr) parent;
        return QBDTNativeShellLauncher.LaunchTSAPlugin(parentHandle);
    }

    /// <summary>
    /// Stores native-shell window settings with the launcher. The flags and sizes are `int`s and
    /// pass through unchanged, so any nonzero/zero meaning is decided by `SetNativeShellOptions`.
    /// </summary>
    public static unsafe void ConfigureNativeShell(
        int isModal, int setLocalPluginJs, int showNavBar, int useIE,
        sbyte* PluginURL, int authType,
        sbyte* windowTitle, sbyte* configKey,
        int NativeWindowHeight, int NativeWindowWidth,
        int PositionLeft, int PositionTop, int allowMove, sbyte* experimentName) {

        // These four arguments are 8-bit null-terminated strings (`sbyte*`). Most other text in
        // this file arrives as UTF-16 `char*`.
        string pluginURL = new string(PluginURL);
        string windowTitleString = new string(windowTitle);
        string configKeyString = new string(configKey);
        string experimentNameString = new string(experimentName);

        QBDTNativeShellLauncher.SetNativeShellOptions(
            isModal, setLocalPluginJs, showNavBar, useIE,
            pluginURL, authType, windowTitleString, configKeyString,
            NativeWindowHeight, NativeWindowWidth, PositionLeft,
            PositionTop, allowMove, experimentNameString);
    }

    /// <summary>
    /// Both auth-type lookups return the options class's integer unchanged.
    /// </summary>
    public static int GetAuthTypeForOii([MarshalAs(UnmanagedType.I1)] bool isExtendedSupportRequired, [MarshalAs(UnmanagedType.I1)] bool isMMARequired)
    {
        return QBDTNativeShellOptions.GetAuthTypeForOII(isExtendedSupportRequired, isMMARequired);
    }
    public static int GetAuthTypeForPayments([MarshalAs(UnmanagedType.I1)] bool isHydrationRequired)
    {
        return QBDTNativeShellOptions.GetAuthTypeForPayments(isHydrationRequired);
    }

    public static unsafe TxnReminderInterop* PassTxnReminderPointer(TxnReminderInterop* _this, TxnReminderInterop* memory)
    {
        return _this;
    }
    public static unsafe TxnReminderInterop* PassTxnReminderHandle(TxnReminderInterop* _this, TxnReminderInterop* memory)
    {
        return _this;
    }
    public static unsafe TxnReminderInterop* ReturnTxnReminderInterop(TxnReminderInterop* _this)
    {
        return _this;
    }

    /// <summary>
    /// Shows the send-reminder prompt and returns the dialog's selection.
    /// </summary>
    public static int ShowSendReminderPrompt()
    {
        int promptSelection;
        try
        {
            promptSelection = TxnReminder.UI.LaunchTxnReminderSetupWindow.ShowSendReminderPromptDialog();

            return promptSelection;
        }
        catch (System.Exception ex)
        {
            TraceMessage.Error("TxnReminder::ShowSendReminderDialog() Failed, Error: " + ex.Message);
        }
        // On failure the result is 0, so the native side cannot tell an error from a dialog that
        // itself returned 0.
        return 0;
    }

    /// <summary>
    /// Same error convention as `ShowSendReminderPrompt`: log and return 0.
    /// </summary>
    public static int ShowSendNowEmailErrorPrompt() {
        try {
            int promptSelection = TxnReminder.UI.LaunchTxnReminderSetupWindow.ShowSendNowCustomerEmailErrorPromptDialog();
            return promptSelection;
        }
        catch (System.Exception ex) {
            TraceMessage.Error("TxnReminder::ShowSendNowCustomerEmailErrorPromptDialog() Failed, Error: " + ex.Message);
        }
        return 0;
    }

    /// <summary>
    /// Failures are only logged, and there is no result to report.
    /// </summary>
    public static void ManageReminderEmailList()
    {
        try
        {
            TxnReminder.UI.LaunchTxnReminderSetupWindow.LaunchManageEmailList();
        }
        catch (System.Exception ex)
        {
            TraceMessage.Error("TxnReminder::LaunchManageEmailList() Failed, Error: " + ex.Message);
        }
    }

    /// <summary>
    /// Returns the FTU screen's launch result, or 0 when launching throws.
    /// </summary>
    public static int LaunchSetupRemindersFtu()
    {
        try
        {
            var launchResult = TxnReminder.UI.LaunchTxnReminderSetupWindow.LaunchSetupRemindersFTUScreen();
            return launchResult;
        }
        catch (System.Exception ex)
        {
            TraceMessage.Error("TxnReminder::LaunchSetupRemindersFTUScreen() Failed, Error: " + ex.Message);
        }

        return 0;
    }

    /// <summary>
    /// Pointer pass-throughs for the web connector and mail OAuth interop objects.
    /// </summary>
    public static unsafe WebConnectorInterop* PassWebConnectorPointer(WebConnectorInterop* _this, WebConnectorInterop* memory)
    {
        return _this;
    }

    public static unsafe WebConnectorInterop* PassWebConnectorHandle(WebConnectorInterop* _this, WebConnectorInterop* memory)
    {
        return _this;
    }
    // OAuth Interop
    public static unsafe WebmailOAuthHelperInterop* PassWebmailOAuthPointer(WebmailOAuthHelperInterop* _this, WebmailOAuthHelperInterop* memory)
    {
        return _this;
    }

    public static unsafe WebmailOAuthHelperInterop* PassWebmailOAuthHandle(WebmailOAuthHelperInterop* _this, WebmailOAuthHelperInterop* memory)
    {
        return _this;
    }

    /// <summary>
    /// Each of the three mail-security checks returns the matching `...ByDCE` flag from the helper
    /// as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static bool IsGmailSecuredEnabled()
    {
        return WebmailOAuthHelper.Utils.Helper.IsGmailSecuredEnabledByDCE();
    }

    [return: MarshalAs(UnmanagedType.I1)]
    public static bool IsOutlookSecuredEnabled()
    {
        return WebmailOAuthHelper.Utils.Helper.IsOutlookSecuredEnabledByDCE();
    }

    [return: MarshalAs(UnmanagedType.I1)]
    public static bool IsQBWebmailSecuredEnabled()
    {
        return WebmailOAuthHelper.Utils.Helper.IsQBWebmailSecuredEnabledByDCE();
    }

    /// <summary>
    /// Forwards to the helper's CEF initialisation with no error handling.
    /// </summary>
    public static void InitialiseCef()
    {
        WebmailOAuthHelper.Utils.Helper.InitialiseCef();
    }

    public static unsafe PersistentTaskQueue* ReturnPersistentTaskQueue(PersistentTaskQueue* _this)
    {
        return _this;
    }

    public static unsafe PersistentTaskQueue* PassPersistentTaskQueuePointer(PersistentTaskQueue* _this, PersistentTaskQueue* memory)
    {
        return _this;
    }

    public static unsafe PersistentTaskQueue* PassPersistentTaskQueueHandle(PersistentTaskQueue* _this, PersistentTaskQueue* memory)
    {
        return _this;
    }

    /// <summary>
    /// Creates or fetches the queue manager and stores it in `PTQGlobals.ptqManager` before
    /// configuring it. The timing, fetch-count and cleanup values and the three `stop*` flags pass
    /// through as given.
    /// </summary>
    public static void StartTaskQueueManager(int QMTSleepTimeInMinutes, int taskRescheduleTimeInSeconds,
              int recs_to_Fetch, int cleanupspanindays, int downloadTaskDelayInSeconds,
              int stopDownloadTask, int stopEligibilityTask, int stopInstantFundingTask)
    {
        PTQGlobals.ptqManager = PTQManager.GetPTQManagerInstance();
        PTQGlobals.ptqManager.InstantiateTaskQueue(QMTSleepTimeInMinutes, taskRescheduleTimeInSeconds, recs_to_Fetch, cleanupspanindays, downloadTaskDelayInSeconds, stopDownloadTask, stopEligibilityTask, stopInstantFundingTask);
    }

    /// <summary>
    /// Uses the manager stored by `StartTaskQueueManager`, so that call must come first. The same
    /// holds for `WakeUpQmt`.
    /// </summary>
    public static void CloseTaskQueue()
    {
        PTQGlobals.ptqManager.InitiateClose();
    }

    public static void WakeUpQmt()
    {
        PTQGlobals.ptqManager.NotifyQMTToWakeUp();
    }

    /// <summary>
    /// Task additions go through the static `AddTask` class and do not read `ptqManager` here.
    /// </summary>
    public static void AddDownloadTask()
    {
        AddTask.AddDownloadTask();
    }

    public static void AddRebillEligibilityTask()
    {
        AddTask.AddRebillEligibilityTask();
    }

    public static void SetPaymentsLoginAvailable()
    {
        TQAPI.SetPaymentsLoginAvailable();
    }

    public static unsafe EMVViewModel* PassEmvViewModelPointer(EMVViewModel* _this, EMVViewModel* memory)
    {
        return _this;
    }
    
    /// <summary>
    /// `new String(char*)` reads up to the first null character. A null pointer yields an empty
    /// string.
    /// </summary>
    public static unsafe string ToManagedString(char* value)
    {
        return new String(value);
    }
    
    /// <summary>
    /// Replaces any earlier refund data with a fresh object, so values from a previous refund are
    /// dropped.
    /// </summary>
    public static unsafe EMVViewModel* InitEmvRefundData(EMVViewModel* _this)
    {
        EMVGlobals.refundData = new BrareTro.RefundTransactionData();
        return _this;
    }

    /// <summary>
    /// No-op. The view-model pointer is not released here, and the same is true of the other empty
    /// `Release*` methods.
    /// </summary>
    public static unsafe void ReleaseEmvViewModel(EMVViewModel* _this) {}

    /// <summary>
    /// Every EMV call below goes through `EmvProcessor.Instance()`, so they all act on one shared
    /// processor and its session and device state.
    /// </summary>
    public static void ConnectEmvUsb()
    {
        BrareTro.EmvProcessor.Instance().ConnectUsb((BrareTro.EmvOperationType)1);
    }

    public static void InitializeEmvSession()
    {
        BrareTro.EmvProcessor.Instance().InitializeSession();
    }

    public static void ResetEmvSession()
    {
        BrareTro.EmvProcessor.Instance().ResetSession();
    }

    public static void DisconnectEmvUsb()
    {
        BrareTro.EmvProcessor.Instance().DisconnectUsb();
    }

    /// <summary>
    /// Nothing is returned to native code. `IsEmvDeviceConnected` is the call that reports a
    /// connection state.
    /// </summary>
    public static void CheckEmvDeviceHere()
    {
        BrareTro.EmvProcessor.Instance().isDeviceHere();
    }

    [return: MarshalAs(UnmanagedType.I1)]
    public static bool IsEmvDeviceConnected()
    {
        return BrareTro.EmvProcessor.Instance().EMVIsDeviceConnected();
    }

    /// <summary>
    /// The workflow state is sent as its `ToString` text, not as a number.
    /// </summary>
    public static unsafe char* GetEmvWorkflowState()
    {
        return gss(BrareTro.EmvProcessor.Instance().EmvWorkFlowState.ToString());
    }

    /// <summary>
    /// The amount is passed on as text and is not parsed or checked here.
    /// </summary>
    public static unsafe void StartEmvTransaction(char* sAmount)
    {
        BrareTro.EmvProcessor.Instance().StartEmv(new string(sAmount));
        return;
    }

    /// <summary>
    /// The card parameters, batch data, connection mode and decoded data getters all return the
    /// processor's string through `gss`.
    /// </summary>
    public static unsafe char* GetEmvCardParameters() {
        return gss(BrareTro.EmvProcessor.Instance().EMVGetCardParameters());
    }

    public static unsafe void SendEmvOnlineResult(char* sProcessingRes)
    {
        BrareTro.EmvProcessor.Instance().SendOnlineProcessResult(new string(sProcessingRes));
    }

    public static unsafe char* GetEmvBatchData()
    {
        return gss(BrareTro.EmvProcessor.Instance().EMVGetBatchData()); 
    }

    /// <summary>
    /// Shows the refund dialog modally over a native window and returns the card data held in the
    /// shared refund object once the dialog closes.
    /// </summary>
    public static unsafe char* ShowEmvRefundWindow(char* sAmt, HWND__* parentHwnd)
    {
        // Created on demand so the dialog always gets a non-null refund object, even if
        // `InitEmvRefundData` was never called.
        if(null == EMVGlobals.refundData)
        {
            EMVGlobals.refundData = new BrareTro.RefundTransactionData();
        }

        BrareTro.EmvRefund emvRefundWin = new BrareTro.EmvRefund(new string(sAmt), EMVGlobals.refundData);
        // Setting `Owner` to the native parent ties the WPF dialog to that window, so it stays in
        // front of it and is modal to it.
        var wih = new WindowInteropHelper(emvRefundWin);
        var hostHWnd = (IntPtr)parentHwnd;
        wih.Owner = hostHWnd;
        // `ShowDialog` blocks until the dialog closes. `CardData` is read only afterwards, from
        // the same object passed to the dialog's constructor.
        emvRefundWin.ShowDialog();
        return gss(EMVGlobals.refundData.CardData);
    }

    /// <summary>
    /// Looks up one field of the stored refund data by name. When there is no refund data, or for
    /// any other name, it returns `gss("")`.
    /// </summary>
    public static unsafe char* GetEmvRefundField(char* sParamName)
    {
        if(null == EMVGlobals.refundData)
        {
            return gss("");
        }   
        // Exact, case-sensitive comparison. For example, `"maskedCardNumber"` falls through to the
        // empty result.
        if(new string(sParamName) == "MaskedCardNumber")
        {
            return gss(EMVGlobals.refundData.MaskedCardNumber);
        }
        return gss("");
    }

    public static void GetEmvDeviceInfo()
    {
        BrareTro.EmvProcessor.Instance().getEmvDeviceInfo();
    }

    public static unsafe char* GetEmvConnectionMode()
    {
        return gss(BrareTro.EmvProcessor.Instance().GetConnectionMode());
    }

    public static void ShowEmvFinalConfirmation()
    {
        BrareTro.EmvProcessor.Instance().ShowFinalConfirmationWindow();
    }

    public static void HandleEmvAidSelection()
    {
        BrareTro.EmvProcessor.Instance().HandleAidSelecttion();
    }

    public static void CancelEmvCardCheck()
    {
        BrareTro.EmvProcessor.Instance().CancelCheckCard();
    }

    /// <summary>
    /// Both the data and the tag list are passed as text to the processor's TLV decoder, and its
    /// string result is returned.
    /// </summary>
    public static unsafe char* GetDecodedTlvData(char* sData, char* sTags)
    {
        return gss(BrareTro.EmvProcessor.Instance().getDecodedTlvData(new string(sData), new string(sTags)));
    }

    /// <summary>
    /// Forwards a file-open notification to the parameter-download listener.
    /// </summary>
    public static void OnEmvFileOpen()
    {
        BrareTro.EMVParameterDownload.FileOpenListener.OnFileOpen();
    }
    
    /// <summary>
    /// Pointer pass-throughs for the invoice, identity, app-shell and URL-helper objects.
    /// </summary>
    public static unsafe EInvoiceViewModel* PassEInvoiceViewModelPointer(EInvoiceViewModel* _this, EInvoiceViewModel* memory)
    {
        return _this;
    }
    public static unsafe PaymentsIdentityViewModel* PassPaymentsIdentityPointer(PaymentsIdentityViewModel* _this, PaymentsIdentityViewModel* memory)
    {
        return _this;
    }

    public static unsafe InvoiceIntuitViewModel* PassInvoiceIntuitPointer(InvoiceIntuitViewModel* _this, InvoiceIntuitViewModel* memory)
    {
        return _this;
    }

    public static unsafe QBDTAppShellEnvironmentConfig* PassAppShellConfigPointer(QBDTAppShellEnvironmentConfig* _this, QBDTAppShellEnvironmentConfig* memory)
    {
        return _this;
    }

    public static unsafe QBURLHelper* PassQBUrlHelperPointer(QBURLHelper* _this, QBURLHelper* memory)
    {
        return _this;
    }
    public static unsafe QBURLHelper* PassQBUrlHelperHandle(QBURLHelper* _this, QBURLHelper* memory)
    {
        return _this;
    }

    public static unsafe EInvoiceViewModel* ReturnEInvoiceViewModel(EInvoiceViewModel* _this)
    {
        return _this;
    }

    public static unsafe void ReleaseEInvoiceViewModel(EInvoiceViewModel* _this) { }

    /// <summary>
    /// The view-model pointer is ignored. The consent lookup is keyed only by `realmID` and goes
    /// through the `ICNInteraction` singleton.
    /// </summary>
    public static unsafe char* GetEInvoiceL3Consent(EInvoiceViewModel* _this, char* realmID)
    {
        return gss(BrareTro.ICNInteraction.Instance.GetEInvoiceL3MerchantConsentFromIUS(new string(realmID)));
    }

    /// <summary>
    /// Sends the consent string for the realm and returns the singleton's string reply.
    /// </summary>
    public static unsafe char* SetEInvoiceL3Consent(EInvoiceViewModel* _this, char* realmID, char* consentString)
    {
        return gss(BrareTro.ICNInteraction.Instance.SetEInvoiceL3MerchantConsentToIUS(new string(realmID), new string(consentString)));
    }

    /// <summary>
    /// Builds the paylink from invoice metadata and record number. The paylink, upload, void and
    /// delete calls all use the same singleton.
    /// </summary>
    public static unsafe char* GetInvoicePaylink(EInvoiceViewModel* _this, char* invoiceMetaData, char* invoiceRecNum)
    {
        return gss(BrareTro.ICNInteraction.Instance.GetInvoicePaylink(new string(invoiceMetaData), new string(invoiceRecNum)));
    }

    public static unsafe char* UploadInvoicePdf(EInvoiceViewModel* _this, char* domainId, char* pdfPath)
    {
        return gss(BrareTro.ICNInteraction.Instance.UploadInvoicePDF(new string(domainId), new string(pdfPath)));
    }
    /// <summary>
    /// Void and delete return the singleton's bool as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool VoidInvoice(EInvoiceViewModel* _this, char* invoiceMetaData, char* domainId)
    {
        return BrareTro.ICNInteraction.Instance.VoidInvoice(new string(invoiceMetaData), new string(domainId));
    }
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool DeleteInvoice(EInvoiceViewModel* _this, char* domainId)
    {
        return BrareTro.ICNInteraction.Instance.DeleteInvoice(new string(domainId));
    }

    /// <summary>
    /// Builds an eligibility REST engine from a new model, request factory, response generator and
    /// main-thread communicator, then runs it through the `SPAMigrator` singleton.
    /// </summary>
    public static unsafe void RunEligibilityCheck(EInvoiceViewModel* _this)
    {
        var modelData = new BrareTro.EligibilityModel();
        var webRequestFactory = new BrareTro.WebRequestFactory();
        var webResponseGenerator = new BrareTro.WebResponseGenerator();
        var nativeMainThreadCommunicator = new BrareTro.EligibilityTaskNativeMainThreadCommunicator();
        var restCallEngine = new BrareTro.SPAEligbilityRestCallEngine(modelData, webRequestFactory, webResponseGenerator, nativeMainThreadCommunicator);
        // call into SPA migrator
        BrareTro.SPAMigrator.Instance.InvokeSPATask(restCallEngine, new System.Threading.CancellationTokenSource(), new BrareTro.ProxyToQB(), new BrareTro.IniFileReader(), false);
    }

    /// <summary>
    /// Same wiring as `RunEligibilityCheck`, but with the migration model, communicator and engine.
    /// </summary>
    public static unsafe void RunMigration(EInvoiceViewModel* _this)
    {
        var modelData = new BrareTro.MigrationModel();
        var webRequestFactory = new BrareTro.WebRequestFactory();
        var webResponseGenerator = new BrareTro.WebResponseGenerator();
        var nativeMainThreadCommunicator = new BrareTro.MigrationTaskNativeMainThreadCommunicator();
        var restCallEngine = new BrareTro.SPAMigrationRestCallEngine(modelData, webRequestFactory, webResponseGenerator, nativeMainThreadCommunicator);
        // call into SPA migrator
        BrareTro.SPAMigrator.Instance.InvokeSPATask(restCallEngine, new System.Threading.CancellationTokenSource(), new BrareTro.ProxyToQB(), new BrareTro.IniFileReader(), false);
    }

    /// <summary>
    /// Clean-up and cancel act on the `SPAMigrator` singleton used by both tasks above.
    /// </summary>
    public static unsafe void CleanUpMigration(EInvoiceViewModel* _this)
    {
        BrareTro.SPAMigrator.Instance.CleanUp();
    }
    public static unsafe void CancelMigration(EInvoiceViewModel* _this)
    {
        BrareTro.SPAMigrator.Instance.Cancel();
    }

    /// <summary>
    /// Interactive sign-in passes `true` as the first argument, and the silent variant below passes
    /// `false`. `areWeInMainThread` is forwarded unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool SignInPayments(EInvoiceViewModel* _this, [MarshalAs(UnmanagedType.I1)] bool areWeInMainThread)
    {
        return BrareTro.BrareTroSignInAdapter.Instance.SignIn(true, areWeInMainThread);
    }
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool SignInPaymentsSilently(EInvoiceViewModel* _this, [MarshalAs(UnmanagedType.I1)] bool areWeInMainThread)
    {
        return BrareTro.BrareTroSignInAdapter.Instance.SignIn(false, areWeInMainThread);
    }
    /// <summary>
    /// Payment-cache setup goes through the same sign-in adapter singleton.
    /// </summary>
    public static unsafe void InitPaymentCache(EInvoiceViewModel* _this)
    {
        BrareTro.BrareTroSignInAdapter.Instance.InitalizePaymentCache();
    }

    /// <summary>
    /// Goes to the deprecated sign-in class, unlike the sign-in calls above that use
    /// BrareTroSignInAdapter.
    /// </summary>
    public static unsafe void UpdatePaymentDbCache(EInvoiceViewModel* _this, [MarshalAs(UnmanagedType.I1)] bool bState)
    {
        BrareTro.Deprecated.BrareTroSignIn.Instance.UpdatePaymentDBCache(bState);
    }

    /// <summary>
    /// Returns the adapter's cached-token check as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool IsPaymentTokenCached(EInvoiceViewModel* _this)
    {
        return BrareTro.BrareTroSignInAdapter.Instance.IsPaymentTokenCached();
    }

    /// <summary>
    /// Token migration uses the deprecated sign-in class, like `UpdatePaymentDbCache`.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool MigrateEInvoiceTokens(EInvoiceViewModel* _this)
    {
        return BrareTro.Deprecated.BrareTroSignIn.Instance.MigrateFromEInvoiceTokensToOAuth2();
    }

    /// <summary>
    /// `GetPaymentUserInfo` returns a bool. The email, auth id and user name getters below return
    /// strings from the same pre-MFA singleton.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool GetPaymentUserInfo(EInvoiceViewModel* _this)
    {
        return BrareTro.BrareTroPreMFAScreen.Instance.GetPaymentUserInfo();
    }

    public static unsafe char* GetPaymentEmailAddress(EInvoiceViewModel* _this)
    {
        return gss(BrareTro.BrareTroPreMFAScreen.Instance.GetPaymentEmailAddress());
    }

    public static unsafe char* GetPaymentAuthId(EInvoiceViewModel* _this)
    {
        return gss(BrareTro.BrareTroPreMFAScreen.Instance.GetPaymentAuthId());
    }

    public static unsafe char* GetPaymentUserName(EInvoiceViewModel* _this)
    {
        return gss(BrareTro.BrareTroPreMFAScreen.Instance.GetPaymentUserName());
    }

    /// <summary>
    /// Shows the pre-MFA screen for the given payment email and license strings by calling the
    /// static method on the screen class.
    /// </summary>
    public static unsafe void ShowPreMfaScreen(EInvoiceViewModel* _this, char* strPaymentEmail, char* strLicense)
    {
        var instance = BrareTro.BrareTroPreMFAScreen.Instance;
        BrareTro.BrareTroPreMFAScreen.ShowPreMFAScreenForPayments(new string(strPaymentEmail), new string(strLicense));
    }

    public static unsafe void InitializePaymentUserInfo(EInvoiceViewModel* _this)
    {
        BrareTro.BrareTroPreMFAScreen.Instance.InitializePaymentUserInfo();
    }

    /// <summary>
    /// Pre-MFA status is written and read as a string through the singleton's database methods.
    /// </summary>
    public static unsafe void WritePreMfaStatus(EInvoiceViewModel* _this, char* strVal)
    {
        BrareTro.BrareTroPreMFAScreen.Instance.WritePPreMFAStatusToDB(new string(strVal));
    }

    public static unsafe char* ReadPreMfaStatus(EInvoiceViewModel* _this)
    {
        return gss(BrareTro.BrareTroPreMFAScreen.Instance.ReadPPreMFAStatusFromDB());
    }

    /// <summary>
    /// Returns whether the pre-MFA row lock was acquired. `ReleasePreMfaRowLock` is the matching
    /// release.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool AcquirePreMfaRowLock(EInvoiceViewModel* _this)
    {
        return BrareTro.BrareTroPreMFAScreen.Instance.AcquireRowLockForPaymentsPreMFA();
    }

    public static unsafe void ReleasePreMfaRowLock(EInvoiceViewModel* _this)
    {
        BrareTro.BrareTroPreMFAScreen.Instance.ReleaseRowLockForPaymentsPreMFA();
    }

    public static unsafe PaymentsIdentityViewModel* ReturnPaymentsIdentityViewModel(PaymentsIdentityViewModel* _this)
    {
        return _this;
    }

    public static unsafe void ReleasePaymentsIdentityViewModel(PaymentsIdentityViewModel* _this) { }

    /// <summary>
    /// The identity calls below ignore the view-model pointer and go through the
    /// `PaymentsIdentityManager` singleton.
    /// </summary>
    public static unsafe char* GetPaymentsUserEmail(PaymentsIdentityViewModel* _this)
    {
        return gss(PaymentsIdentityManager.Instance.GetPaymentsUserEmailId());
    }

    /// <summary>
    /// Login-icon visibility and login status come back as `int`s, not bools.
    /// </summary>
    public static unsafe int ShouldShowLoginIcon(PaymentsIdentityViewModel* _this)
    {
        return PaymentsIdentityManager.Instance.ShouldShowLoginIcon();
    }

    public static unsafe int GetPaymentsLoginStatus(PaymentsIdentityViewModel* _this)
    {
        return PaymentsIdentityManager.Instance.GetLoginStatus();
    }

    /// <summary>
    /// The trigger point string is passed through to say where the setup, sign-in, link or sign-out
    /// request came from.
    /// </summary>
    public static unsafe void ShowPaymentsIdentitySetup(PaymentsIdentityViewModel* _this, char* triggerPoint)
    {
        PaymentsIdentityManager.Instance.ShowPaymentsIdentitySetupWindow(new string(triggerPoint));
    }

    public static unsafe void PaymentsSignIn(PaymentsIdentityViewModel* _this, char* triggerPoint)
    {
        PaymentsIdentityManager.Instance.PaymentsSignIn(new string(triggerPoint)); ;
    }

    public static unsafe void LinkPaymentsAccount(PaymentsIdentityViewModel* _this, char* triggerPoint)
    {
        PaymentsIdentityManager.Instance.LinkPaymentsAccount(new string(triggerPoint));
    }

    public static unsafe void ScheduleRealmAccessCheck(PaymentsIdentityViewModel* _this)
    {
        PaymentsIdentityManager.Instance.ScheduleRealmAccessCheck();
    }

    /// <summary>
    /// `Clear` and `Reset` call two different manager methods: one clears the manager instance, the
    /// other resets identity state.
    /// </summary>
    public static unsafe void ClearPaymentsIdentityManager(PaymentsIdentityViewModel* _this)
    {
        PaymentsIdentityManager.Instance.ClearPaymentsIdentityManagerInstance();
    }

    public static unsafe void ResetPaymentsIdentity(PaymentsIdentityViewModel* _this)
    {
        PaymentsIdentityManager.Instance.PaymentsIdentityReset();
    }

    public static unsafe void PaymentsSignOut(PaymentsIdentityViewModel* _this, char* triggerPoint)
    {
        PaymentsIdentityManager.Instance.PaymentsSignOut(new string(triggerPoint));
    }

    /// <summary>
    /// Sign-out for the task-queue path takes no trigger point.
    /// </summary>
    public static unsafe void PtqSignOut(PaymentsIdentityViewModel* _this)
    {
        PaymentsIdentityManager.Instance.PTQSignOut();
    }

    public static unsafe char* GetPaymentIdentityStatus(PaymentsIdentityViewModel* _this)
    {
        return gss(PaymentsIdentityManager.Instance.GetPaymentIdentityStatus());
    }

    /// <summary>
    /// The configuration's answer is returned as a string through `gss`, not as a bool.
    /// </summary>
    public static unsafe char* IsRealmMergeLinkingEnabled(PaymentsIdentityViewModel* _this)
    {
        return gss(PaymentsIdentityConfiguration.Instance.isRealmMergeLinkingEnabled());
    }

    /// <summary>
    /// Both URL calls convert the incoming URL and return the manager's rewritten URL string.
    /// </summary>
    public static unsafe char* AuthenticatePaymentsUrl(PaymentsIdentityViewModel* _this, char* url)
    {
        return gss(PaymentsIdentityManager.Instance.AuthenticateURL(new string(url)));
    }

    public static unsafe char* GetPaymentsHydratedUrl(PaymentsIdentityViewModel* _this, char* url)
    {
        return gss(PaymentsIdentityManager.Instance.GetPaymentsHydratedURL(new string(url)));
    }

    /// <summary>
    /// Forwards `showLoginPrompt` and returns the manager's bool as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    public static unsafe bool SignInUsingPaymentsIdentity(PaymentsIdentityViewModel* _this, [MarshalAs(UnmanagedType.I1)] bool showLoginPrompt)
    {
        return PaymentsIdentityManager.Instance.SignInUsingPaymentsIdentity(showLoginPrompt);
    }
    
    public static unsafe InvoiceIntuitViewModel* ReturnInvoiceIntuitViewModel(InvoiceIntuitViewModel* _this)
    {
        return _this;
    }

    public static unsafe void ReleaseInvoiceIntuitViewModel(InvoiceIntuitViewModel* _this) { }

    /// <summary>
    /// Opens the window through the `InvoiceIntuitMgr` singleton. The view-model pointer is
    /// ignored.
    /// </summary>
    public static unsafe void ShowInvoiceIntuitWindow(InvoiceIntuitViewModel* _this)
    {
        InvoiceIntuitMgr.Instance.ShowInvoiceIntuitWindow();
    }

    public static unsafe QBDTAppShellEnvironmentConfig* ReturnAppShellConfig(QBDTAppShellEnvironmentConfig* _this)
    {
        return _this;
    }

    public static unsafe void ReleaseAppShellConfig(QBDTAppShellEnvironmentConfig* _this) { }

    /// <summary>
    /// Creates an environment object on each call and reads the base URL stored under the key
    /// `"NATIVE_SHELL_ENV"`.
    /// </summary>
    public static unsafe char* ReadNativeShellBaseUrl(QBDTAppShellEnvironmentConfig* _this)
    {
        return gss(ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment().ReadBaseURLForKey("NATIVE_SHELL_ENV"));
    }
    
    public static unsafe BillTrackerViewModel* PassBillTrackerPointer(BillTrackerViewModel* _this, BillTrackerViewModel* memory)
    {
        return _this;
    }

    /// <summary>
    /// Releases the callback wrapper that the model wrapper points to. If that pointer is null,
    /// nothing happens.
    /// </summary>
    public static unsafe void ReleaseExpenseTrackerModelWrapper(QBExpenseTrackerModelEventWrapper* _this)
    {
        // The first pointer-sized field of `_this` is read as the address of the view-model event
        // wrapper.
        QBExpenseTrackerViewModelEventWrapper* callback = *(QBExpenseTrackerViewModelEventWrapper**)_this;
        if (callback != null)
        {
            DestructExpenseTrackerWrapper((ExpenseTrackerHandle*)callback);
            // The wrapper is destructed first and only then freed.
            delete(callback, 8);
        }
    }

    /// <summary>
    /// Always destructs the wrapper. It frees the memory only when bit 0 of `__flags` is set: flags
    /// 1 gives destruct and free, flags 0 gives destruct only. Either way it returns the original
    /// pointer.
    /// </summary>
    public static unsafe void* DisposeExpenseTrackerWrapper(QBExpenseTrackerViewModelEventWrapper* _this, uint __flags)
    {
        DestructExpenseTrackerWrapper((ExpenseTrackerHandle*)_this);
        if ((__flags & 1) != 0)
            delete(_this, 8);
        return _this;
    }

    /// <summary>
    /// Destructs without freeing, so the memory stays with the caller.
    /// </summary>
    public static unsafe void FinalizeExpenseTrackerWrapper(QBExpenseTrackerViewModelEventWrapper* _this)
    {
        DestructExpenseTrackerWrapper((ExpenseTrackerHandle*)_this);
    }
    /// <summary>
    /// The vendor text is stored on the shared view-model instance before
    /// `AddUpdateDeleteVendorName` runs, because that method receives only the operation code.
    /// </summary>
    public static unsafe void AddUpdateDeleteVendor(BillTrackerViewModel* _this, char* vendorName, int operation)
    {
        QBExpenseTrackerViewModal.Instance.AddUpdateDeleteVendorXml = new string(vendorName);
        QBExpenseTrackerViewModal.Instance.AddUpdateDeleteVendorName(operation);
    }
    public static unsafe BillTrackerViewModel* ReturnBillTrackerViewModel(BillTrackerViewModel* _this)
    {
        return _this;
    }
    public static unsafe void ReleaseBillTrackerViewModel(BillTrackerViewModel* _this) { }
    /// <summary>
    /// The money-bar and vendor-list XML setters replace the whole string held on the shared
    /// instance.
    /// </summary>
    public static unsafe void SetMoneyBarXml(BillTrackerViewModel* _this, char* ExpenseTrackerXML)
    {
        QBExpenseTrackerViewModal.Instance.MoneyBarXML = new string(ExpenseTrackerXML);
    }
    public static unsafe void SetAllVendorNameXml(BillTrackerViewModel* _this, char* allVendorNameXml)
    {
        QBExpenseTrackerViewModal.Instance.AllVendorNameXML = new string(allVendorNameXml);
    }
    /// <summary>
    /// No-op when the loader has not been created.
    /// </summary>
    public static unsafe void RefreshBillTrackerCache(BillTrackerViewModel* _this)
    {
        if (WPFEntityLoaderFactory.WPFEntityLoaderBT != null)
        {
            WPFEntityLoaderFactory.WPFEntityLoaderBT.RefreshCacheListOnLinkedTransChange();
        }
    }
}
