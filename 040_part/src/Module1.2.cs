internal partial class Module1
{
    //-----------------------------------------------------------------------------
    // FOR ADR
    //-----------------------------------------------------------------------------

    internal static unsafe ADRInterop* IdentityAdrInterop(ADRInterop* adrInterop)
    {
        return adrInterop;
    }

    /// <summary>
    /// Copies the null-terminated UTF-16 file name into a managed string and passes it to the
    /// auto-backup helper. There is no try/catch, so any exception from the helper reaches the
    /// native caller.
    /// </summary>
    internal static unsafe void StartAutoBackup(char* fileName)
    {
        // The String(char*) constructor reads up to the first null character, so the native buffer
        // must be terminated.
        System.String managedString = new System.String(fileName);

        //Calling the managed function in QBADRHelper.
        QBADRHelper.QBADRHelperClass.StartAutoBackupExe(managedString);
    }

    //-----------------------------------------------------------------------------
    // FOR ADVANCED INVENTORY
    //-----------------------------------------------------------------------------

    internal static unsafe HWND__* OpenEnhancedSofWindow(HWND__* parent, int x, int y, int width, int height)
    {
        //Create a Bridge Class object that will take care of rendering the WPF To Win32 Window
        Intuit.QBWindows.QB2WPFBridge bridge = new Intuit.QBWindows.QB2WPFBridge(new System.IntPtr(parent), x, y, width, height);

        //Call the function to load our Advanced Inventory SOFW WPF View inside the Bridge Class
        bridge.Show(new QBAdvWarehouseManager.View.EnhancedSOFWCtrl());

        // The flag is set after Show has loaded the view, so IsRunning reports true only once
        // hosting has started. All four Open* methods set this same static flag, and SetRunning
        // writes it back.
        isRunning = true;

        // The native caller gets back the bridge's host window handle as a raw HWND. The bridge
        // object is not stored in any field here.
        return (HWND__*)bridge.GetHostWnd().ToPointer();
    }

    /// <summary>
    /// Follows the same steps as OpenEnhancedSofWindow (create the bridge on the parent, show the
    /// view, set the flag, return the host handle) but loads EnhancedPOCtrl.
    /// </summary>
    internal static unsafe HWND__* OpenEnhancedPoWindow(HWND__* parent, int x, int y, int width, int height)
    {
        //Create a Bridge Class object that will take care of rendering the WPF To Win32 Window
        Intuit.QBWindows.QB2WPFBridge bridge = new Intuit.QBWindows.QB2WPFBridge(new System.IntPtr(parent), x, y, width, height);

        //Call the function to load our Advanced Inventory PO WPF View inside the Bridge Class
        bridge.Show(new QBAdvWarehouseManager.View.EnhancedPOCtrl());

        isRunning = true;

        return (HWND__*)bridge.GetHostWnd().ToPointer();
    }

    /// <summary>
    /// Follows the same bridge sequence as the other Open* methods, with CycleCountWidget as the
    /// hosted view.
    /// </summary>
    internal static unsafe HWND__* OpenCycleCountWindow(HWND__* parent, int x, int y, int width, int height)
    {
        //Create a Bridge Class object that will take care of rendering the WPF To Win32 Window
        Intuit.QBWindows.QB2WPFBridge bridge = new Intuit.QBWindows.QB2WPFBridge(new System.IntPtr(parent), x, y, width, height);

        //Call the function to load our CycleCountWidget WPF View inside the Bridge Class
        bridge.Show(new QBCycleCount.Views.CycleCountWidget());

        isRunning = true;

        return (HWND__*)bridge.GetHostWnd().ToPointer();
    }

    /// <summary>
    /// Unlike the other Open* methods, the view's constructor needs a transaction id and a task id.
    /// These come from the static fields that SetActivityLogIds fills, so native code must call
    /// SetActivityLogIds before opening this window.
    /// </summary>
    internal static unsafe HWND__* OpenActivityLogWindow(HWND__* parent, int x, int y, int width, int height)
    {
        //Create a Bridge Class object that will take care of rendering the WPF To Win32 Window
        Intuit.QBWindows.QB2WPFBridge bridge = new Intuit.QBWindows.QB2WPFBridge(new System.IntPtr(parent), x, y, width, height);

        //Call the function to load our ActivityLogWidget WPF View inside the Bridge Class
        int txnId = _transID;
        // Both ids are read into locals before the view is built, so the view receives the pair as
        // it stands at this moment.
        int taskId = _taskID;
        QBAdvWarehouseManager.View.ActivityLogView activityLogViewer = new QBAdvWarehouseManager.View.ActivityLogView(txnId, taskId);
        bridge.Show(activityLogViewer);
        isRunning = true;

        return (HWND__*)bridge.GetHostWnd().ToPointer();
    }

    /// <summary>
    /// Lets native code overwrite the shared flag that the Open* methods set to true.
    /// </summary>
    internal static void SetRunning(bool isRunning)
    {
        // The parameter has the same name as the static field, so the Module1 qualifier is needed
        // to reach the field.
        Module1.isRunning = isRunning;
    }

    internal static bool IsRunning()
    {
        // Reports true from any Open* call until a later SetRunning(false).
        return isRunning;
    }

    /// <summary>
    /// The interop pointer is not read. Only EventType goes to the warehouse manager singleton's
    /// event handler, and its result is cast to int for the native side.
    /// </summary>
    internal static unsafe int HandleWarehouseEvent(CAdvInventoryInterop* inventoryInterop, int EventType)
    {
        return (int)QBAdvWarehouseManager.AdvWarehouseManager.Instance.Event.HandleEvents(EventType);
    }

    /// <summary>
    /// The interop pointer is not read. The cycle count view model singleton's BeforeClosingWindow
    /// result is returned cast to int.
    /// </summary>
    internal static unsafe int CloseCycleCountWidget(CAdvInventoryInterop* inventoryInterop)
    {
        return (int)QBCycleCount.Viewmodels.CycleCountWidgetViewModel.GetInstance().BeforeClosingWindow();
    }

    /// <summary>
    /// Reads the base URL configured under the key "QBES_WAREHOUSE" and writes the buffer produced
    /// by FromManagedString through strUrl. The caller passes the address of its own pointer
    /// variable to receive it.
    /// </summary>
    internal static unsafe void GetWarehouseUrl(char** strUrl)
    {
        //The ManagedCommon dll can only be referenced from a managed callers. So to do this, in this file, we declare a managed method and call into that method from unmanaged code.
        string url = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment().ReadBaseURLForKey("QBES_WAREHOUSE");
        *strUrl = FromManagedString(url);
    }

    /// <summary>
    /// Stores the pair that OpenActivityLogWindow reads. Calling this again replaces both ids at
    /// once, so a later window uses the newer pair.
    /// </summary>
    internal static void SetActivityLogIds(int txnID, int taskID)
    {
        _transID = txnID;
        _taskID = taskID;
    }

    /// <summary>
    /// Returns the transaction id last stored by SetActivityLogIds.
    /// </summary>
    internal static int GetActivityTxnId()
    {
        return _transID;
    }

    /// <summary>
    /// Returns the task id last stored by SetActivityLogIds.
    /// </summary>
    internal static int GetActivityTaskId()
    {
        return _taskID;
    }

    //-----------------------------------------------------------------------------
    // FOR COLLAB HB
    //-----------------------------------------------------------------------------

    // Overloaded new - returns recipient of allocation.
    internal static unsafe void* PlacementNew(ulong size, void* recipient)
    {
        // Returns the recipient pointer unchanged and ignores size. The memory at recipient must
        // therefore already be big enough for whatever is constructed there.
        return recipient;
    }

    //-----------------------------------------------------------------------------
    // FOR APPROVALS
    //-----------------------------------------------------------------------------
    internal static int StartApprovalsScheduler()
    {
        // The status starts at 0 and becomes 1 only when the launcher returns true. A false result
        // and an exception both give the native caller 0.
        int schedStatus = 0;
        try
        {
            schedStatus = Approvals.UI.Launcher.ApprovalsLauncher.StartApprovalsScheduler() ? 1 : 0;
        }
        catch (System.Exception ex)
        {
            schedStatus = 0;
            // Only ex.Message is logged here, so the stack trace is not recorded, unlike the WAS
            // methods below that log ex.ToString().
            ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in StartApprovalsScheduler function: " + ex.Message);
        }

        return schedStatus;
    }

    internal static int StopApprovalsScheduler()
    {
        // Mirrors StartApprovalsScheduler: 1 when the launcher reports success, and 0 on a false
        // result or any exception.
        int schedStatus = 0;
        try
        {
            schedStatus = Approvals.UI.Launcher.ApprovalsLauncher.StopApprovalsScheduler() ? 1 : 0;
        }
        catch (System.Exception ex)
        {
            schedStatus = 0;
            ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in StopApprovalsScheduler function: " + ex.Message);
        }

        return schedStatus;
    }

    /// <summary>
    /// The task data is read as a null-terminated 8-bit string through the String(sbyte*)
    /// constructor. Exceptions are logged and swallowed, so the native caller gets no failure
    /// signal.
    /// </summary>
    internal static unsafe void ShowApprovalsTaskReminder(sbyte* taskData)
    {
        try
        {
            Approvals.UI.Launcher.ApprovalsLauncher.ShowApprovalsTaskReminder(new System.String(taskData));
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in StopApprovalsScheduler function: " + ex.Message);
        }
    }

    internal static unsafe int EvaluateWasRules(sbyte* entityJson, sbyte** comments, int entityType)
    {
        // The status stays -1 only when the call throws; otherwise the launcher's own status code
        // replaces it.
        int callStatus = -1;
        System.String strReturn = null;
        try
        {
            strReturn = null;
            // The evaluated comments come back through strReturn. The launcher's int result is
            // passed to the caller as it is.
            callStatus = Approvals.UI.Launcher.ApprovalsLauncher.WASEvaluateRulesCall(new System.String(entityJson), entityType, out strReturn);

            // StringToHGlobalAnsi allocates unmanaged memory that stays allocated until the native
            // side frees it with the matching HGlobal free. A null strReturn gives IntPtr.Zero, so
            // *comments becomes null. If the launcher throws first, *comments is not written at
            // all.
            System.IntPtr native_cmmntsptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(strReturn);
            *comments = (sbyte*)native_cmmntsptr.ToPointer();
        }
        catch (System.Exception ex)
        {
            callStatus = -1;
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in AppShellInterop::WASEvaluateRulesCall" + ex.ToString());
        }

        return callStatus;
    }

    /// <summary>
    /// Shared by every WAS method below. It clears all three outputs first, so a false return
    /// leaves null ids and a zero status code. For example, a response holding two triggers copies
    /// only the first trigger's definitionId and processId, plus the response's statusCode, and
    /// returns true.
    /// </summary>
    internal static unsafe bool ParseWASTriggerResponse(Approvals.UI.Model.WASTriggerResponseModel triggerResponse, sbyte** defId, sbyte** procId, int* wasStatusCode)
    {
        *defId = null;
        *procId = null;
        *wasStatusCode = 0;

        bool ruleFound = false;
        try
        {
            // Each link of the chain is checked for null. An empty trigger list is treated the
            // same as a missing one: no rule is found.
            if (triggerResponse != null &&
                triggerResponse.response != null &&
                triggerResponse.response.triggers != null &&
                triggerResponse.response.triggers.Count > 0)
            {
                ruleFound = true;
                // The list is copied to an array and only index 0 is used. Any further triggers
                // are ignored.
                Approvals.UI.Model.TriggerResponseData[] triggers = triggerResponse.response.triggers.ToArray();
                *defId = ConvertManagedStringToUnManaged(triggers[0].definitionId);
                *procId = ConvertManagedStringToUnManaged(triggers[0].processId);
                *wasStatusCode = triggerResponse.statusCode;
            }
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Approvals Exception in ApprovalWASInterop::ParseWASTriggerResponse" + ex.ToString());
        }
        // True only when at least one trigger was present.
        return ruleFound;
    }

    /// <summary>
    /// Sends the entity JSON and type to the launcher's trigger call and parses the response. If
    /// the call itself throws, the parser never runs, so the outputs keep whatever values the
    /// caller put there and the method returns false.
    /// </summary>
    internal static unsafe bool TriggerWasEvaluation(sbyte* entityJson, int entityType, sbyte** defId, sbyte** procId, int* wasStatusCode)
    {
        bool ruleFound = false;

        try
        {
            ruleFound = ParseWASTriggerResponse(Approvals.UI.Launcher.ApprovalsLauncher.WASTriggerCall(new System.String(entityJson), entityType), defId, procId, wasStatusCode);
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in AppShellInterop::EvaluateRulesInWorkflow" + ex.ToString());
        }
        return ruleFound;
    }

    /// <summary>
    /// Same flow as TriggerWasEvaluation, but the response comes from the service's approve
    /// request.
    /// </summary>
    internal static unsafe bool ApproveWasTransaction(sbyte* entityJson, int entityType, sbyte** defId, sbyte** procId, int* wasStatusCode)
    {
        bool ruleFound = false;

        try
        {
            ruleFound = ParseWASTriggerResponse(Approvals.UI.ServiceBridge.WASService.ApproveTxnRequest(new System.String(entityJson), entityType), defId, procId, wasStatusCode);
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in AppShellInterop::EvaluateRulesInWorkflow" + ex.ToString());
        }
        return ruleFound;
    }

    /// <summary>
    /// Same flow as TriggerWasEvaluation, using the service's reject request.
    /// </summary>
    internal static unsafe bool RejectWasTransaction(sbyte* entityJson, int entityType, sbyte** defId, sbyte** procId, int* wasStatusCode)
    {
        bool ruleFound = false;

        try
        {
            ruleFound = ParseWASTriggerResponse(Approvals.UI.ServiceBridge.WASService.RejectTxnRequest(new System.String(entityJson), entityType), defId, procId, wasStatusCode);
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in AppShellInterop::EvaluateRulesInWorkflow" + ex.ToString());
        }
        return ruleFound;
    }

    /// <summary>
    /// Same flow as TriggerWasEvaluation, using the service's edit request.
    /// </summary>
    internal static unsafe bool EditWasTransaction(sbyte* entityJson, int entityType, sbyte** defId, sbyte** procId, int* wasStatusCode)
    {
        bool ruleFound = false;

        try
        {
            ruleFound = ParseWASTriggerResponse(Approvals.UI.ServiceBridge.WASService.EditTxnRequest(new System.String(entityJson), entityType), defId, procId, wasStatusCode);
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in AppShellInterop::EvaluateRulesInWorkflow" + ex.ToString());
        }
        return ruleFound;
    }

    /// <summary>
    /// Same flow as TriggerWasEvaluation, using the service's delete-approval request.
    /// </summary>
    internal static unsafe bool DeleteWasApprovalTransaction(sbyte* entityJson, int entityType, sbyte** defId, sbyte** procId, int* wasStatusCode)
    {
        bool ruleFound = false;

        try
        {
            ruleFound = ParseWASTriggerResponse(Approvals.UI.ServiceBridge.WASService.DeleteApprovalTxnRequest(new System.String(entityJson), entityType), defId, procId, wasStatusCode);
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in AppShellInterop::EditTxn" + ex.ToString());
        }
        return ruleFound;
    }

    //-----------------------------------------------------------------------------
    // FOR AppShell
    //-----------------------------------------------------------------------------
    internal static unsafe bool LaunchBrowserPlugin(sbyte* pluginId, sbyte* context)
    {
        try
        {
            // Both arguments are read as null-terminated 8-bit strings before the launch.
            System.String managedString = new System.String(pluginId);

            System.String launchContextString = new System.String(context);
            FenriVex.AppShell.QBAppShell.Instance().LaunchPlugin(managedString, launchContextString);
            // Reaching this point means LaunchPlugin returned without throwing. An exception
            // instead produces a logged trace and false.
            return true;
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::LaunchPlugin" + ex.ToString());
            return false;
        }
    }

    //-----------------------------------------------------------------------------
    // FOR HELP SYSTEM
    //-----------------------------------------------------------------------------
    internal static unsafe HelpSystemInterop* IdentityHelpSystemInterop(HelpSystemInterop* helpSystemInterop)
    {
        // Returns the pointer unchanged, as IdentityAdrInterop does.
        return helpSystemInterop;
    }

    /// <summary>
    /// There is no try/catch, so a failed config download throws back to the native caller.
    /// </summary>
    internal static void DownloadHelpConfig2()
    {
        ManagedCommon.Utils.HelpSystem.HelpConfigDownloader configDownLoader = new ManagedCommon.Utils.HelpSystem.HelpConfigDownloader();
        configDownLoader.DownloadHelpConfig();
    }

    //-----------------------------------------------------------------------------
    // FOR ECOMMERCE ADD ON
    //-----------------------------------------------------------------------------
    internal static unsafe void StartECommerceAddOn(char* utm_code)
    {
        // The whole launch sits inside the try, so any exception, including one from reading
        // utm_code, is logged and swallowed.
        try
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("ECommerce add on launched from Features Interop.");

            SetUp.ViewModel.ECommerceAddOnIntegrationHelper addOnHelper = SetUp.ViewModel.ECommerceAddOnIntegrationHelper.Instance;

            // A null helper instance means nothing is started, and only the info trace above is
            // left.
            if (addOnHelper != null)
            {
                System.String managedString = new System.String(utm_code);
                addOnHelper.startECommerce(managedString);
            }
        }
        catch (System.Exception e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in ECommerce Addon launch" + e.ToString());
        }
    }

    /// <summary>
    /// Returns false when the helper instance is null or anything throws; otherwise returns the
    /// helper's answer.
    /// </summary>
    internal static bool IsECommerceConfigured()
    {
        try
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("ECommerce AddOn launch for IsECommerceConfigured is now in Features Interop.Executing IsECommerceConfigured");

            SetUp.ViewModel.ECommerceAddOnIntegrationHelper addOnHelper = SetUp.ViewModel.ECommerceAddOnIntegrationHelper.Instance;
            bool isConfigured = false;

            if (addOnHelper != null)
            {
                isConfigured = addOnHelper.IsECommerceConfigured();
            }

            return isConfigured;
        }
        catch (System.Exception e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in ECommerce Addon launch IsECommerceConfigured method" + e.ToString());
            return false;
        }
    }

    internal static bool IsECommerceKillSwitchEnabled()
    {
        try
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("Executing iskillswitchEnabled from Features Interop");
            return SetUp.ViewModel.ECommerceAddOnIntegrationHelper.iskillswitchEnabled();
        }
        catch (System.Exception e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in iskillswitchEnabled" + e.ToString());
        }
        // Reached only when the kill switch check throws, so a failure reports the switch as
        // disabled.
        return false;
    }

    /// <summary>
    /// The empty body makes releasing this pointer a no-op on this side.
    /// </summary>
    internal static unsafe void ReleaseECommerceLaunch(ECommerceAddOnLaunch* addOnLaunch)
    {
    }

    //-----------------------------------------------------------------------------
    // FOR ECOMMERCE SUBSCRIPTION REVALIDATION
    //-----------------------------------------------------------------------------

    internal static void RevalidateECommerceSubscription()
    {
        try
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("Executing ECommerceRevalidateSubscription from Features Interop");
            // The revalidation result is not returned. Failures appear only in the error trace.
            SetUp.ViewModel.ECommerceAddOnIntegrationHelper.RevalidateSubscriptionStatus();
        }
        catch (System.Exception e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in ECommerceRevalidateSubscription" + e.ToString());
        }
    }

    /// <summary>
    /// The empty body makes releasing this pointer a no-op on this side.
    /// </summary>
    internal static unsafe void ReleaseECommerceRevalidation(ECommerceSubscriptionRevalidation* revalidation)
    {
    }

    //-----------------------------------------------------------------------------
    // FOR MELIO UTILITIES
    //-----------------------------------------------------------------------------

    internal static unsafe MelioUtilInterop* IdentityMelioUtilInterop(MelioUtilInterop* melioUtilInterop)
    {
        // Returns the pointer unchanged, as the other Identity* methods do.
        return melioUtilInterop;
    }

    /// <summary>
    /// The empty body makes releasing this pointer a no-op on this side.
    /// </summary>
    internal static unsafe void ReleaseMelioUtilInterop(MelioUtilInterop* melioUtilInterop)
    {
    }

    internal static void OpenMelioSdkConnection()
    {
        try
        {
            // Opens the connection on the SDK utility singleton. Errors are logged, not rethrown,
            // so the caller cannot tell whether the open succeeded.
            FenriVex.AppShell.Plugins.Melio.MelioSdkUtility.Instance.Open();
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop MelioUtilInterop.cpp: Exception occured during OpenSDKConnection" + ex.ToString());
        }
    }

    internal static void CloseMelioSdkConnection()
    {
        try
        {
            // Closes the connection on the same singleton that OpenMelioSdkConnection opened.
            // Errors are logged only.
            FenriVex.AppShell.Plugins.Melio.MelioSdkUtility.Instance.Close();
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop MelioUtilInterop.cpp: Exception occured during CloseSDKConnection" + ex.ToString());
        }
    }

    internal static bool HasMelioPendingSync()
    {
        // The default of false is also what the caller gets when reading the pending sync status
        // throws.
        bool isPending = false;
        try
        {
            isPending = FenriVex.AppShell.Plugins.Melio.MelioState.Instance.GetPendingSyncStatus();
        }
        catch (System.Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop MelioUtilInterop.cpp: Exception occured during OpenSDKConnection" + ex.ToString());
        }
        return isPending;
    }
}
