/*
 * Lets native code drive managed view models through raw pointers. Each native wrapper uses its
 * first 8 bytes as one slot: either a pointer to an inner wrapper or the integer value of a
 * GCHandle to a managed object. The handle helpers set that slot up: Alloc stores a handle with a
 * null target, the Set…Target helpers fill it, Get helpers cast its Target, and Free releases it
 * and zeroes the slot. Delete and Release helpers free the handle and then hand the 8-byte wrapper
 * to delete. Other functions convert char* text with new string and ToNativeString, or host WPF
 * content under a parent HWND and return the host window.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics;

internal unsafe partial class Module1
{
    /// <summary>
    /// Copies the three null-terminated UTF-16 strings into managed strings, then passes them to
    /// the company-info view-model singleton in contact, title, phone order. A null pointer becomes
    /// an empty string, because new string on a null char* returns String.Empty; self is never
    /// read.
    /// </summary>
    internal static unsafe void PushPayrollData(CompanyInfoEditViewModel* self, char* payrollContact, char* payrollTitle, char* payrollPhone)
    {
        string p = new string(payrollContact);
        string n = new string(payrollTitle);
        string h = new string(payrollPhone);
        HBUI.ViewModel.CompanyInfoEditViewModel.Instance.SetPayrollData(p, n, h);
    }

    internal static unsafe CompanyInfoEditViewModel* AsCompanyInfoEditViewModel(CompanyInfoEditViewModel* self)
    {
        return self;
    }

    internal static unsafe void ResetCompanyInfoEdit(CompanyInfoEditViewModel* self)
    {
    }

    /// <summary>
    /// Only resets the three g_ globals to 0. Code that reads them later sees zero until something
    /// assigns them again.
    /// </summary>
    internal static unsafe void UnRegisterAll()
    {
        g_SaveCompanyInfo = 0L;
        g_HandleButtonPress = 0L;
        g_ValidateDataChange = 0L;
    }

    /// <summary>
    /// Self's slot holds a pointer to an inner event wrapper, and that wrapper's own first 8 bytes
    /// are the GCHandle slot. The handle is freed before the 8-byte inner block goes to delete, so
    /// the managed target is released before the memory that records it. A zero slot skips both
    /// steps.
    /// </summary>
    internal static unsafe void DisposeCompanyInfoEditEvents(CompanyInfoEditVMEventWrapper* self)
    {
        var wrapperPtr = (CompanyInfoEditViewModelEventWrapper*)(*(long*)self);
        if (wrapperPtr != null)
        {
            FreeEventHandle((EventHandleHolder*)wrapperPtr);
            delete(wrapperPtr, (ulong)8u);
        }
    }

    /// <summary>
    /// Bit 0 of flag chooses whether the wrapper memory is also passed to delete. The handle is
    /// freed in both cases. For example, flag 1 frees the handle and deletes the block, while flag
    /// 0 frees only the handle. Self is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteCompanyInfoEditEvents(CompanyInfoEditViewModelEventWrapper* self, uint flag)
    {
        FreeEventHandle((EventHandleHolder*)self);
        if ((flag & 1U) != 0U)
        {
            delete(self, (ulong)8u);
        }
        return self;
    }

    /// <summary>
    /// Frees the GCHandle kept in the wrapper's slot and zeroes the slot. The wrapper memory stays
    /// with the caller.
    /// </summary>
    internal static unsafe void ReleaseCompanyInfoEditEvents(CompanyInfoEditViewModelEventWrapper* self)
    {
        FreeEventHandle((EventHandleHolder*)self);
    }

    /// <summary>
    /// Reads the handle value out of the slot and replaces its Target with t. The handle must
    /// already exist through AllocEventHandle. A zero slot turns into a zero IntPtr, and casting
    /// that to GCHandle throws.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe EventHandleHolder* SetEventTarget(EventHandleHolder* self, CompanyInfoEditViewModelEvent t)
    {
        IntPtr num = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)num;
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// The slot is zeroed after Free so that a stale handle value is not left behind. Calling this
    /// a second time on the same slot would cast a zero IntPtr, which throws.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeEventHandle(EventHandleHolder* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        ((GCHandle)num).Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Allocates a normal (non-pinned) GCHandle whose target starts as null, and writes its integer
    /// value into the 8-byte slot. SetEventTarget can then fill in the target later without
    /// allocating again.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe EventHandleHolder* AllocEventHandle(EventHandleHolder* self)
    {
        IntPtr num = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)num.ToPointer();
        return self;
    }

    /// <summary>
    /// The window wrapper's first 8 bytes are read directly as the native window handle.
    /// </summary>
    internal static unsafe HWND__* GetCompanyInfoEditWindowHandle(CompanyInfoEditWindow* self)
    {
        return (HWND__*)(*(long*)self);
    }

    /// <summary>
    /// Copies only the 8-byte slot, so both wrappers then refer to the same window handle and
    /// neither one owns a separate copy.
    /// </summary>
    internal static unsafe CompanyInfoEditWindow* AssignCompanyInfoEditWindow(CompanyInfoEditWindow* self, CompanyInfoEditWindow* source)
    {
        *(long*)self = *(long*)source;
        return self;
    }

    internal static unsafe CompanyInfoEditWindow* CompanyInfoEditWindowPointer(CompanyInfoEditWindow* self)
    {
        return self;
    }

    /// <summary>
    /// This hook returns IntPtr.Zero and leaves handled as the caller passed it.
    /// </summary>
    internal static IntPtr CompanyInfoEditWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        return IntPtr.Zero;
    }

    internal static unsafe ConfigureFeaturesWindow* ReturnConfigureFeaturesWindow(ConfigureFeaturesWindow* self, ConfigureFeaturesWindow* source)
    {
        return self;
    }

    /// <summary>
    /// Builds a WPF bridge that covers the given rectangle of the parent window. It gets the
    /// features control from its manager singleton, records the control and the parent in
    /// ConfigureFeaturesGlobals, shows the control, and returns the bridge's host window as a
    /// native pointer.
    /// </summary>
    internal static unsafe HWND__* CreateFeaturesSetupHost(HWND__* parent, int x, int y, int width, int height)
    {
        SetUp.Windows.SubscriptionFeaturesSetup windowUserControl;
        Intuit.QBWindows.QB2WPFBridge bridge;
        IntPtr ptrParent;
        IntPtr ptrOwner;

        IntPtr parentPtr = new IntPtr((void*)parent);
        bridge = new Intuit.QBWindows.QB2WPFBridge(parentPtr, x, y, width, height);
        ptrParent = new IntPtr((void*)parent);
        // The manager receives the same parent handle that was given to the bridge.
        windowUserControl = SetUp.ViewModel.SubscriptionFeaturesManager.Instance.GetSubscriptionFeatureWindow(ptrParent);

        // These globals are what IsAdvancedInventorySetupActive and IsAdvancedPricingSetupActive
        // read later. Both are set before Show runs.
        ConfigureFeaturesGlobals.m_subscriptionFeaturesSetupUserControl = windowUserControl;

        ptrOwner = new IntPtr((void*)parent);
        // The value stored here is the parent HWND passed in, not the host window this method
        // returns. The later visibility checks therefore test the parent.
        ConfigureFeaturesGlobals.m_featuresSetupHostWindow = ptrOwner;

        bridge.Show(windowUserControl);

        // The returned pointer is the bridge's host window, which is the child the caller can
        // position or destroy.
        IntPtr hostWnd = bridge.GetHostWnd();
        return (HWND__*)hostWnd.ToPointer();
    }

    /// <summary>
    /// Returns 1 only when the stored window pointer is non-null, IsWindow reports a live window,
    /// IsWindowVisible reports it visible, and the model's advanced-inventory flag is true.
    /// Otherwise it returns 0. Example: the window exists but is hidden, so the result is 0 and the
    /// flag is never read.
    /// </summary>
    internal static unsafe int IsAdvancedInventorySetupActive()
    {
        HWND__* ptr = (HWND__*)((IntPtr)ConfigureFeaturesGlobals.m_featuresSetupHostWindow).ToPointer();
        // The && operators short-circuit, so IsWindow is not called on a null pointer and the
        // model is read only for a visible window. The stored control must have been set by
        // CreateFeaturesSetupHost whenever this window pointer is valid.
        if ((ptr != null) && (IsWindow(ptr) != 0) && IsWindowVisible(ptr) != 0)
        {
            if (!ConfigureFeaturesGlobals.m_subscriptionFeaturesSetupUserControl.ViewModel.Model.IsAdvancedInventorySetupInProgress)
            {
                return 0;
            }
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Uses the same window guard as the inventory check, but tests the model's advanced-pricing
    /// flag. It returns 1 only when all four conditions hold.
    /// </summary>
    internal static unsafe int IsAdvancedPricingSetupActive()
    {
        HWND__* ptr = (HWND__*)((IntPtr)ConfigureFeaturesGlobals.m_featuresSetupHostWindow).ToPointer();

        if ((ptr != null) && (IsWindow(ptr) != 0) && IsWindowVisible(ptr) != 0)
        {
            if (!ConfigureFeaturesGlobals.m_subscriptionFeaturesSetupUserControl.ViewModel.Model.IsAdvancedPricingSetupInProgress)
            {
                return 0;
            }
            return 1;
        }
        return 0;
    }

    internal static void ReadSubscriptionFeaturesSetup()
    {
        if (ConfigureFeaturesGlobals.m_subscriptionFeaturesSetupUserControl != null) { }
    }

    /// <summary>
    /// This function and the group helpers down to GroupListPointer return self as it is. None of
    /// them reads source or writes to any memory.
    /// </summary>
    internal static unsafe DLPCustGroupInterop* CustGroupIdentity(DLPCustGroupInterop* self, DLPCustGroupInterop* source)
    {
        return self;
    }

    internal static unsafe DLPCustGroupInterop* AssignCustGroup(DLPCustGroupInterop* self, DLPCustGroupInterop* source)
    {
        return self;
    }

    internal static unsafe DLPVendorGroupInterop* VendorGroupPointer(DLPVendorGroupInterop* self)
    {
        return self;
    }

    internal static unsafe DLPVendorGroupInterop* VendorGroupIdentity(DLPVendorGroupInterop* self, DLPVendorGroupInterop* source)
    {
        return self;
    }

    internal static unsafe DLPVendorGroupInterop* AssignVendorGroup(DLPVendorGroupInterop* self, DLPVendorGroupInterop* source)
    {
        return self;
    }

    internal static unsafe DLPEmployeeGroupInterop* EmployeeGroupPointer(DLPEmployeeGroupInterop* self)
    {
        return self;
    }

    internal static unsafe DLPEmployeeGroupInterop* EmployeeGroupIdentity(DLPEmployeeGroupInterop* self, DLPEmployeeGroupInterop* source)
    {
        return self;
    }

    internal static unsafe DLPEmployeeGroupInterop* AssignEmployeeGroup(DLPEmployeeGroupInterop* self, DLPEmployeeGroupInterop* source)
    {
        return self;
    }

    internal static unsafe DLPCustGroupInterop* CustGroupPointer(DLPCustGroupInterop* self)
    {
        return self;
    }

    internal static unsafe DLPGroupListInterop* GroupListIdentity(DLPGroupListInterop* self, DLPGroupListInterop* source)
    {
        return self;
    }

    internal static unsafe DLPGroupListInterop* AssignGroupList(DLPGroupListInterop* self, DLPGroupListInterop* source)
    {
        return self;
    }

    internal static unsafe DLPGroupListInterop* GroupListPointer(DLPGroupListInterop* self)
    {
        return self;
    }

    /// <summary>
    /// Same hosting pattern as CreateFeaturesSetupHost, but it keeps no globals. The 8-bit showTab
    /// string is decoded with new string(sbyte*) and passed to the dashboard view's constructor. A
    /// null showTab becomes an empty string.
    /// </summary>
    internal static unsafe HWND__* CreateGroupsDashboard(HWND__* parent, int x, int y, int width, int height, sbyte* showTab)
    {
        Intuit.QBWindows.QB2WPFBridge bridge;
        IntPtr parentPtr = new IntPtr((void*)parent);
        bridge = new Intuit.QBWindows.QB2WPFBridge(parentPtr, x, y, width, height);
        bridge.Show(new DLP.UI.View.GroupsDashboardView(new string(showTab)));
        IntPtr hostWnd = bridge.GetHostWnd();
        return (HWND__*)hostWnd.ToPointer();
    }

    /// <summary>
    /// Writes the wrapper pointer into self's slot. From then on, ReleaseRecommendation on self
    /// frees that wrapper's handle and deletes its 8 bytes, so self takes over ownership of it.
    /// </summary>
    internal static unsafe DocRecommendation* SetRecommendationWrapper(DocRecommendation* self, DocRecommendationWrapper* pWrapper)
    {
        *(long*)self = (long)pWrapper;
        return self;
    }

    /// <summary>
    /// The wrapper's first 8 bytes serve as the handle slot, which is why the wrapper pointer can
    /// be cast and passed to the handle allocator.
    /// </summary>
    internal static unsafe DocCenterCommonStateWrapper* AllocCommonStateWrapper(DocCenterCommonStateWrapper* self)
    {
        AllocCommonStateHandle((CommonStateHandle*)self);
        return self;
    }

    internal static unsafe DocRecommendationWrapper* AllocRecommendationWrapper(DocRecommendationWrapper* self)
    {
        AllocRecommendationHandle((RecommendationHandle*)self);
        return self;
    }

    /// <summary>
    /// Bit 0 of flag decides whether the 8-byte wrapper is also passed to delete. The common-state
    /// handle is freed in both cases.
    /// </summary>
    internal static unsafe void* DeleteCommonStateWrapper(DocCenterCommonStateWrapper* self, uint flag)
    {
        FreeCommonStateHandle((CommonStateHandle*)self);
        if ((flag & 1U) != 0U)
        {
            delete(self, (ulong)8u);
        }
        return self;
    }

    /// <summary>
    /// ReleaseRecommendation first frees the inner wrapper and its handle. Self is passed to delete
    /// only when bit 0 of flag is set.
    /// </summary>
    internal static unsafe void* DeleteRecommendation(DocRecommendation* self, uint flag)
    {
        ReleaseRecommendation(self);
        if ((flag & 1U) != 0U)
        {
            delete(self, (ulong)8u);
        }
        return self;
    }

    /// <summary>
    /// Frees only the handle and zeroes the slot. The wrapper memory is not deleted here.
    /// </summary>
    internal static unsafe void ReleaseCommonStateWrapper(DocCenterCommonStateWrapper* self)
    {
        FreeCommonStateHandle((CommonStateHandle*)self);
    }

    /// <summary>
    /// Like every DocCenterCommonState accessor in this file, this ignores self and writes to the
    /// view-model singleton, so all native instances share one state. The bool travels as a single
    /// byte, as the U1 marshalling specifies.
    /// </summary>
    internal static unsafe void SetIsRecommendationEnabled(DocCenterCommonState* self, [MarshalAs(UnmanagedType.U1)] bool aValue)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.IsRecommendationEnabled = aValue;
    }

    internal static unsafe void SetShowWindow(DocCenterCommonState* self, char* aValue)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.ShowWindow = new string(aValue);
    }

    /// <summary>
    /// Returns the singleton's IsSignInVisible text converted by ToNativeString. That property
    /// holds a string, which matches the setter below that assigns text.
    /// </summary>
    internal static unsafe char* GetSignInVisibleText(DocCenterCommonState* self)
    {
        return ToNativeString(DocCenterUI.ViewModel.DocCenterCommonState.Instance.IsSignInVisible);
    }

    internal static unsafe void SetSignInVisibleText(DocCenterCommonState* self, char* text)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.IsSignInVisible = new string(text);
    }

    internal static unsafe void SetMigrationStatusBarText(DocCenterCommonState* self, char* text)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationStatusBarText = new string(text);
    }

    internal static unsafe char* GetMigrationStatusBarText(DocCenterCommonState* self)
    {
        return ToNativeString(DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationStatusBarText);
    }

    internal static unsafe char* GetMigrationCurrentFile(DocCenterCommonState* self)
    {
        return ToNativeString(DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationCurrentFile);
    }

    internal static unsafe void SetMigrationCurrentFile(DocCenterCommonState* self, char* text)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationCurrentFile = new string(text);
    }

    /// <summary>
    /// The counts and the percentage cross the boundary as text and not as numbers. Native code
    /// must format them before calling the setters, and parse the strings these getters return.
    /// </summary>
    internal static unsafe char* GetMigrationProgressTotalFileCount(DocCenterCommonState* self)
    {
        return ToNativeString(DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationProgressTotalFileCount);
    }

    internal static unsafe void SetMigrationProgressTotalFileCount(DocCenterCommonState* self, char* text)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationProgressTotalFileCount = new string(text);
    }

    internal static unsafe char* GetMigrationFilesFailedCount(DocCenterCommonState* self)
    {
        return ToNativeString(DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationFilesFailedCount);
    }

    internal static unsafe void SetMigrationFilesFailedCount(DocCenterCommonState* self, char* text)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationFilesFailedCount = new string(text);
    }

    internal static unsafe char* GetMigrationProgressPercentageBytes(DocCenterCommonState* self)
    {
        return ToNativeString(DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationProgressPercentageBytes);
    }

    internal static unsafe void SetMigrationProgressPercentageBytes(DocCenterCommonState* self, char* text)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.MigrationProgressPercentageBytes = new string(text);
    }

    internal static unsafe void SetIsDocManActive(DocCenterCommonState* self, [MarshalAs(UnmanagedType.U1)] bool aValue)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.IsDocManActive = aValue;
    }

    internal static unsafe void SetShowOnlineAddAndScan(DocCenterCommonState* self, [MarshalAs(UnmanagedType.U1)] bool aValue)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.ShowOnlineAddAndScan = aValue;
    }

    /// <summary>
    /// Hands cleanup to the singleton. Self is not read and is not freed.
    /// </summary>
    internal static unsafe void CleanUpCommonState(DocCenterCommonState* self)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.CleanUp();
    }

    internal static unsafe void SetIsFilesMissingEnabled(DocCenterCommonState* self, [MarshalAs(UnmanagedType.U1)] bool aValue)
    {
        DocCenterUI.ViewModel.DocCenterCommonState.Instance.IsFilesMissingEnabled = aValue;
    }

    /// <summary>
    /// Same slot-and-target pattern as SetEventTarget, here holding the common-state view model.
    /// The slot must already contain a handle from AllocCommonStateHandle.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe CommonStateHandle* SetCommonStateTarget(CommonStateHandle* self, DocCenterUI.ViewModel.DocCenterCommonState t)
    {
        IntPtr num = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)num;
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// Zeroing the slot is what makes later null checks on this wrapper see it as empty. A second
    /// Free on a zero slot throws.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeCommonStateHandle(CommonStateHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        ((GCHandle)num).Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// The handle starts with a null target, so SetCommonStateTarget must run before anything reads
    /// Target.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe CommonStateHandle* AllocCommonStateHandle(CommonStateHandle* self)
    {
        IntPtr num = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)num.ToPointer();
        return self;
    }

    /// <summary>
    /// Stores the recommendation view model as the target of an existing handle. Every
    /// recommendation getter and setter below reads the object through this handle.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe RecommendationHandle* SetRecommendationTarget(RecommendationHandle* self, DocCenterUI.ViewModel.DocRecommendation t)
    {
        IntPtr num = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)num;
        handle.Target = t;
        return self;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeRecommendationHandle(RecommendationHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        ((GCHandle)num).Free();
        *(long*)self = 0L;
    }

    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe RecommendationHandle* AllocRecommendationHandle(RecommendationHandle* self)
    {
        IntPtr num = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)num.ToPointer();
        return self;
    }

    /// <summary>
    /// The view-model wrapper's slot holds a pointer to a native DocItemCollection. That
    /// collection's slot in turn points to a wrapper whose slot is the GCHandle for the managed
    /// list.
    /// </summary>
    internal static unsafe DocItemCollection* GetDocItemCollectionPointer(DocCenterViewModel* self)
    {
        return (DocItemCollection*)(*(long*)self);
    }

    /// <summary>
    /// Removes two levels of the chain. DeleteDocItemCollection frees the list handle and deletes
    /// the collection's inner wrapper, and then the collection block itself goes to delete. Nothing
    /// is done when the slot is zero.
    /// </summary>
    internal static unsafe void DeleteDocCenterViewModel(DocCenterViewModel* self)
    {
        DocItemCollection* wrapperPtr = (DocItemCollection*)(*(long*)self);
        if (wrapperPtr != null)
        {
            DeleteDocItemCollection(wrapperPtr);
            delete(wrapperPtr, (ulong)8u);
        }
    }

    /// <summary>
    /// FTUBarTipsState is read from and written to the DocCenterViewModel singleton as a string.
    /// Self is ignored by both this getter and its setter.
    /// </summary>
    internal static unsafe char* GetFTUBarTipsState(DocCenterViewModel* self)
    {
        return ToNativeString(DocCenterUI.ViewModel.DocCenterViewModel.Instance.FTUBarTipsState);
    }

    internal static unsafe void SetFTUBarTipsState(DocCenterViewModel* self, char* text)
    {
        DocCenterUI.ViewModel.DocCenterViewModel.Instance.FTUBarTipsState = new string(text);
    }

    /// <summary>
    /// Self's slot points to an inner events wrapper. The handle is freed before that wrapper goes
    /// to delete, and a zero slot skips both steps.
    /// </summary>
    internal static unsafe void ReleaseDocCenterViewModelEvents(DocCenterViewModelEventWrapper* self)
    {
        DocCenterViewModelEventsWrapper* wrapperPtr = (DocCenterViewModelEventsWrapper*)(*(long*)self);
        if (wrapperPtr != null)
        {
            FreeDocCenterEventsHandle((DocCenterEventsHandle*)wrapperPtr);
            delete(wrapperPtr, (ulong)8u);
        }
    }

    /// <summary>
    /// Bit 0 of flag adds the delete step. The events handle is freed in both cases, and self is
    /// returned.
    /// </summary>
    internal static unsafe void* DeleteDocCenterViewModelEvents(DocCenterViewModelEventsWrapper* self, uint flag)
    {
        FreeDocCenterEventsHandle((DocCenterEventsHandle*)self);
        if ((flag & 1U) != 0U)
        {
            delete(self, (ulong)8u);
        }
        return self;
    }

    internal static unsafe void ReleaseDocCenterViewModelEventsWrapper(DocCenterViewModelEventsWrapper* self)
    {
        FreeDocCenterEventsHandle((DocCenterEventsHandle*)self);
    }

    /// <summary>
    /// The slot must hold a handle from AllocDocCenterEventsHandle. Reading a zero slot throws when
    /// it is cast to GCHandle.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe DocCenterEventsHandle* SetDocCenterEventsTarget(DocCenterEventsHandle* self, DocCenterViewModelEvents t)
    {
        IntPtr num = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)num;
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// Clears the slot after Free so the wrapper no longer refers to a handle that has been
    /// released.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDocCenterEventsHandle(DocCenterEventsHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        ((GCHandle)num).Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Allocates a handle with no target and stores its value in the slot so that
    /// SetDocCenterEventsTarget can fill it in later.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe DocCenterEventsHandle* AllocDocCenterEventsHandle(DocCenterEventsHandle* self)
    {
        IntPtr num = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)num.ToPointer();
        return self;
    }

    internal static unsafe DocCenterWindow* ReturnDocCenterWindow(DocCenterWindow* self, DocCenterWindow* source)
    {
        return self;
    }

    internal static unsafe DocCenterWindow* AssignDocCenterWindow(DocCenterWindow* self, DocCenterWindow* source)
    {
        return self;
    }

    internal static unsafe DocCenterWindow* DocCenterWindowPointer(DocCenterWindow* self)
    {
        return self;
    }

    /// <summary>
    /// Returns the docWindowHandle global, which this file reads but does not assign.
    /// </summary>
    internal static unsafe HWND__* GetDocWindowHandle2()
    {
        return docWindowHandle;
    }

    /// <summary>
    /// This flag is also cleared by DocWindowProc when the window is destroyed. IsDocWindowRunning
    /// then reports false without any call to this setter.
    /// </summary>
    internal static void SetDocWindowRunning([MarshalAs(UnmanagedType.U1)] bool isRunning)
    {
        docWindowRunning = isRunning;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDocWindowRunning()
    {
        return docWindowRunning;
    }

    /// <summary>
    /// Window hook with two behaviours. For message 2 (WM_DESTROY) it clears the running flag and
    /// runs DocFormClosedCleanUp. For the custom message it answers a request for the view model's
    /// hap ID. It always returns IntPtr.Zero and does not change handled.
    /// </summary>
    internal static IntPtr DocWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg != 2)
        {
            // Zero means the custom message id has not been fetched yet. It is fetched once, on
            // the first message other than WM_DESTROY, and cached for the later comparisons.
            if (docWindowHapIdMessage == 0)
            {
                docWindowHapIdMessage = GetDocWindowsHapIdMessage();
            }

            if (docWindowHapIdMessage == msg)
            {
                string hapId = DocCenterUI.ViewModel.DocCenterViewModel.Instance.GetHapID();
                if ((hapId != null) && (hapId.Length > 0))
                {
                    // Copies exactly Length UTF-16 chars into the buffer at lParam and adds no
                    // terminating null. For a 6-char ID that is 12 bytes, so the sender must
                    // supply a buffer of at least that size. A null or empty ID leaves the buffer
                    // as it was.
                    Marshal.Copy(hapId.ToCharArray(), 0, lParam, hapId.Length);
                }
            }
        }
        else
        {
            // The flag is cleared before the cleanup runs, so any code called from the cleanup
            // already sees the window as not running.
            docWindowRunning = false;
            DocFormClosedCleanUp();
        }
        return IntPtr.Zero;
    }

    /// <summary>
    /// Stores the item wrapper pointer in self's slot. DeleteDocItem later frees that wrapper's
    /// handle and deletes its 8 bytes.
    /// </summary>
    internal static unsafe DocItem* SetDocItemWrapper(DocItem* self, DocItemWrapper* dItem)
    {
        *(long*)self = (long)dItem;
        return self;
    }

    /// <summary>
    /// Frees the item's GCHandle through the inner wrapper and then deletes the wrapper. A managed
    /// DocItem that is still held in a collection list stays alive there, because the list keeps
    /// its own reference.
    /// </summary>
    internal static unsafe void DeleteDocItem(DocItem* self)
    {
        DocItemWrapper* wrapperPtr = (DocItemWrapper*)(*(long*)self);
        if (wrapperPtr != null)
        {
            FreeDocItemHandle((DocItemHandle*)wrapperPtr);
            delete(wrapperPtr, (ulong)8u);
        }
    }

    /// <summary>
    /// Bit 0 of flag chooses whether the wrapper is deleted as well as having its handle freed.
    /// </summary>
    internal static unsafe void* DeleteDocItemWrapper(DocItemWrapper* self, uint flag)
    {
        FreeDocItemHandle((DocItemHandle*)self);
        if ((flag & 1U) != 0U)
        {
            delete(self, (ulong)8u);
        }
        return self;
    }

    internal static unsafe void ReleaseDocItemWrapper(DocItemWrapper* self)
    {
        FreeDocItemHandle((DocItemHandle*)self);
    }

    /// <summary>
    /// Each DocItem accessor follows two steps: from self's slot to the DocItemWrapper, then from
    /// that wrapper's slot (its GCHandle value) to the managed DocItem. This needs
    /// SetDocItemWrapper, AllocDocItemHandle and SetDocItemTarget to have run first. A handle whose
    /// target is null makes the property access throw a NullReferenceException.
    /// </summary>
    internal static unsafe void SetDocItemDescription(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).Description = new string(value);
    }

    internal static unsafe char* GetDocItemDescription(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).Description);
    }

    internal static unsafe void SetDocItemFileName(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).FileName = new string(value);
    }

    internal static unsafe char* GetDocItemFileName(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).FileName);
    }

    internal static unsafe void SetDocItemName(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).Name = new string(value);
    }

    internal static unsafe char* GetDocItemName(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).Name);
    }

    internal static unsafe void SetDocItemTitle(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).Title = new string(value);
    }

    internal static unsafe char* GetDocItemTitle(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).Title);
    }

    internal static unsafe void SetDocItemAddedBy(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).AddedBy = new string(value);
    }

    internal static unsafe char* GetDocItemAddedBy(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).AddedBy);
    }

    internal static unsafe void SetDocItemSize(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).Size = new string(value);
    }

    internal static unsafe char* GetDocItemSize(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).Size);
    }

    internal static unsafe void SetDocItemKeywords(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).Keywords = new string(value);
    }

    internal static unsafe char* GetDocItemKeywords(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).Keywords);
    }

    internal static unsafe void SetDocItemComments(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).Comments = new string(value);
    }

    internal static unsafe char* GetDocItemComments(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).Comments);
    }

    internal static unsafe void SetDocItemFileLink(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).FileLink = new string(value);
    }

    internal static unsafe char* GetDocItemFileLink(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).FileLink);
    }

    /// <summary>
    /// The date is carried as a string of seconds and is stored exactly as given, with no parsing
    /// in either direction.
    /// </summary>
    internal static unsafe void SetDocItemDateAttachedInSeconds(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).DateAttachedInSeconds = new string(value);
    }

    internal static unsafe char* GetDocItemDateAttachedInSeconds(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).DateAttachedInSeconds);
    }

    internal static unsafe void SetDocItemId(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).ID = new string(value);
    }

    internal static unsafe char* GetDocItemId(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).ID);
    }

    /// <summary>
    /// The bool accessors marshal as one byte, matching the U1 attribute on the setter parameter
    /// and on the getter's return value.
    /// </summary>
    internal static unsafe void SetDocItemIsChecked(DocItem* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).IsChecked = value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetDocItemIsChecked(DocItem* self)
    {
        return GetDocItem((DocItemHandle*)(*(long*)self)).IsChecked;
    }

    internal static unsafe void SetDocItemIsLocallyAttached(DocItem* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).IsLocallyAttached = value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetDocItemIsLocallyAttached(DocItem* self)
    {
        return GetDocItem((DocItemHandle*)(*(long*)self)).IsLocallyAttached;
    }

    /// <summary>
    /// EntityKind and EntityType pass through unchanged as 16-bit values, and EntityIdent as a
    /// 64-bit value.
    /// </summary>
    internal static unsafe void SetDocItemEntityKind(DocItem* self, short value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).EntityKind = value;
    }

    internal static unsafe short GetDocItemEntityKind(DocItem* self)
    {
        return GetDocItem((DocItemHandle*)(*(long*)self)).EntityKind;
    }

    internal static unsafe void SetDocItemEntityType(DocItem* self, short value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).EntityType = value;
    }

    internal static unsafe short GetDocItemEntityType(DocItem* self)
    {
        return GetDocItem((DocItemHandle*)(*(long*)self)).EntityType;
    }

    internal static unsafe void SetDocItemEntityIdent(DocItem* self, long value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).EntityIdent = value;
    }

    internal static unsafe long GetDocItemEntityIdent(DocItem* self)
    {
        return GetDocItem((DocItemHandle*)(*(long*)self)).EntityIdent;
    }

    internal static unsafe void SetDocItemIppRecordId(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).IPPRecordID = new string(value);
    }

    internal static unsafe char* GetDocItemIppRecordId(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).IPPRecordID);
    }

    internal static unsafe void SetDocItemIsAttached(DocItem* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).IsAttached = value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetDocItemIsAttached(DocItem* self)
    {
        return GetDocItem((DocItemHandle*)(*(long*)self)).IsAttached;
    }

    internal static unsafe void SetDocItemAttachedTo(DocItem* self, char* value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).AttachedTo = new string(value);
    }

    internal static unsafe char* GetDocItemAttachedTo(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).AttachedTo);
    }

    /// <summary>
    /// SizeNumeric holds the size as a number, while Size keeps the text form. Each is set
    /// separately and neither one is derived from the other here.
    /// </summary>
    internal static unsafe void SetDocItemSizeNumeric(DocItem* self, long value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).SizeNumeric = value;
    }

    internal static unsafe long GetDocItemSizeNumeric(DocItem* self)
    {
        return GetDocItem((DocItemHandle*)(*(long*)self)).SizeNumeric;
    }

    internal static unsafe void SetDocItemUpdateId(DocItem* self, char* Value)
    {
        GetDocItem((DocItemHandle*)(*(long*)self)).UpdateID = new string(Value);
    }

    internal static unsafe char* GetDocItemUpdateId(DocItem* self)
    {
        return ToNativeString(GetDocItem((DocItemHandle*)(*(long*)self)).UpdateID);
    }

    /// <summary>
    /// Turns the slot value back into a GCHandle and casts its Target to DocItem. A target of
    /// another type throws InvalidCastException, and a zero slot throws when it is cast to
    /// GCHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DocCenterUI.ViewModel.DocItem GetDocItem(DocItemHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        return (DocCenterUI.ViewModel.DocItem)((GCHandle)num).Target;
    }

    /// <summary>
    /// Replaces the target of the existing handle. The slot value stays the same, so any native
    /// wrapper that shares the slot sees the new DocItem.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe DocItemHandle* SetDocItemTarget(DocItemHandle* self, DocCenterUI.ViewModel.DocItem t)
    {
        IntPtr num = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)num;
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot. The DocItem is no longer reachable through this
    /// wrapper afterwards.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDocItemHandle(DocItemHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        ((GCHandle)num).Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Allocates a handle with a null target. SetDocItemTarget must run before any DocItem accessor
    /// reads the handle.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe DocItemHandle* AllocDocItemHandle(DocItemHandle* self)
    {
        IntPtr num = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)num.ToPointer();
        return self;
    }

    /// <summary>
    /// Frees the list's GCHandle through the inner collection wrapper and then deletes that
    /// wrapper. A zero slot is skipped.
    /// </summary>
    internal static unsafe void DeleteDocItemCollection(DocItemCollection* self)
    {
        DocItemCollectionWrapper* wrapperPtr = (DocItemCollectionWrapper*)(*(long*)self);
        if (wrapperPtr != null)
        {
            FreeDocItemListHandle((DocItemListHandle*)wrapperPtr);
            delete(wrapperPtr, (ulong)8u);
        }
    }

    /// <summary>
    /// Bit 0 of flag adds the delete step. The list handle is freed in both cases.
    /// </summary>
    internal static unsafe void* DeleteDocItemCollectionWrapper(DocItemCollectionWrapper* self, uint flag)
    {
        FreeDocItemListHandle((DocItemListHandle*)self);
        if ((flag & 1U) != 0U)
        {
            delete(self, (ulong)8u);
        }
        return self;
    }

    internal static unsafe void ReleaseDocItemCollectionWrapper(DocItemCollectionWrapper* self)
    {
        FreeDocItemListHandle((DocItemListHandle*)self);
    }

    /// <summary>
    /// Adds the DocItem object itself, taken from the item's handle, so the list and the native
    /// item refer to the same managed object. Later setters on the native item are visible through
    /// the list.
    /// </summary>
    internal static unsafe void AddDocItem(DocItemCollection* self, DocItem* pItem)
    {
        DocItemWrapper* wrapperPtr = (DocItemWrapper*)(*(long*)pItem);
        GetDocItemList((DocItemListHandle*)(*(long*)self)).Add(GetDocItemFromHandle((DocItemHandle*)wrapperPtr));
    }

    /// <summary>
    /// IList.Remove finds the item by equality. If the item is not in the list, Remove returns
    /// false, and that result is discarded.
    /// </summary>
    internal static unsafe void RemoveDocItem(DocItemCollection* self, DocItem* pItem)
    {
        DocItemWrapper* wrapperPtr = (DocItemWrapper*)(*(long*)pItem);
        GetDocItemList((DocItemListHandle*)(*(long*)self)).Remove(GetDocItemFromHandle((DocItemHandle*)wrapperPtr));
    }

    /// <summary>
    /// Indexes outside the range from 0 to Count-1 are ignored without any exception. With Count 3,
    /// index 2 removes the last item, while index 3 or -1 does nothing.
    /// </summary>
    internal static unsafe void RemoveDocItemAt(DocItemCollection* self, int index)
    {
        if (((index >= 0) && (index < GetDocItemList((DocItemListHandle*)(*(long*)self)).Count)))
        {
            GetDocItemList((DocItemListHandle*)(*(long*)self)).RemoveAt(index);
        }
    }

    internal static unsafe void ClearDocItems(DocItemCollection* self)
    {
        GetDocItemList((DocItemListHandle*)(*(long*)self)).Clear();
    }

    internal static unsafe int GetDocItemCount(DocItemCollection* self)
    {
        return GetDocItemList((DocItemListHandle*)(*(long*)self)).Count;
    }

    /// <summary>
    /// Does the same handle-to-DocItem cast as GetDocItem. AddDocItem and RemoveDocItem use it to
    /// get the managed item.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DocCenterUI.ViewModel.DocItem GetDocItemFromHandle(DocItemHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        return (DocCenterUI.ViewModel.DocItem)((GCHandle)num).Target;
    }

    /// <summary>
    /// The handle's target must implement IList&lt;DocItem&gt;, or the cast throws. The list is
    /// fetched again on each call and is not cached.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe System.Collections.Generic.IList<DocCenterUI.ViewModel.DocItem> GetDocItemList(DocItemListHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        return (System.Collections.Generic.IList<DocCenterUI.ViewModel.DocItem>)((GCHandle)num).Target;
    }

    /// <summary>
    /// Frees the recommendation handle through the inner wrapper and then deletes that wrapper. A
    /// zero slot skips both steps.
    /// </summary>
    internal static unsafe void ReleaseRecommendation(DocRecommendation* self)
    {
        DocRecommendationWrapper* wrapperPtr = (DocRecommendationWrapper*)(*(long*)self);
        if (wrapperPtr != null)
        {
            FreeRecommendationHandle((RecommendationHandle*)wrapperPtr);
            delete(wrapperPtr, (ulong)8u);
        }
    }

    /// <summary>
    /// Bit 0 of flag decides whether the wrapper memory is deleted after the handle is freed. Self
    /// is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteRecommendationWrapper(DocRecommendationWrapper* self, uint flag)
    {
        FreeRecommendationHandle((RecommendationHandle*)self);
        if ((flag & 1U) != 0U)
        {
            delete(self, (ulong)8u);
        }
        return self;
    }

    internal static unsafe void ReleaseRecommendationWrapper(DocRecommendationWrapper* self)
    {
        FreeRecommendationHandle((RecommendationHandle*)self);
    }

    /// <summary>
    /// Each recommendation accessor follows two steps: from self's slot to the wrapper, then from
    /// the wrapper's slot (a GCHandle) to the DocRecommendation view model. The wrapper must have
    /// been attached with SetRecommendationWrapper, and its handle targeted with
    /// SetRecommendationTarget.
    /// </summary>
    internal static unsafe void SetRecommendationHeaderTitle(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).HeaderTitle = new string(value);
    }

    internal static unsafe char* GetRecommendationHeaderTitle(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).HeaderTitle);
    }

    internal static unsafe void SetRecommendationHeaderSubTitle(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).HeaderSubTitle = new string(value);
    }

    internal static unsafe char* GetRecommendationHeaderSubTitle(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).HeaderSubTitle);
    }

    internal static unsafe void SetRecommendationTitle(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RTitle = new string(value);
    }

    internal static unsafe char* GetRecommendationTitle(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RTitle);
    }

    internal static unsafe void SetRecommendationTitleAction(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RTitleAction = new string(value);
    }

    internal static unsafe char* GetRecommendationTitleAction(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RTitleAction);
    }

    internal static unsafe void SetRecommendationSuggestion(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RSuggestion = new string(value);
    }

    internal static unsafe char* GetRecommendationSuggestion(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RSuggestion);
    }

    internal static unsafe void SetRecommendationUsageInterpretation(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RUsageInterpretation = new string(value);
    }

    internal static unsafe char* GetRecommendationUsageInterpretation(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RUsageInterpretation);
    }

    /// <summary>
    /// The visibility and height values are stored as strings and not as typed values. Native code
    /// supplies the text and gets it back unchanged.
    /// </summary>
    internal static unsafe void SetRecommendationUsageInterpretationVisibility(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RUsageInterpretation_Visibility = new string(value);
    }

    internal static unsafe char* GetRecommendationUsageInterpretationVisibility(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RUsageInterpretation_Visibility);
    }

    internal static unsafe void SetRecommendationUsageInterpretationHeight(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RUsageInterpretation_Height = new string(value);
    }

    internal static unsafe char* GetRecommendationUsageInterpretationHeight(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RUsageInterpretation_Height);
    }

    /// <summary>
    /// The three bullet texts are independent string properties, and each one can be set or read on
    /// its own.
    /// </summary>
    internal static unsafe void SetRecommendationBulletText1(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RBulletText1 = new string(value);
    }

    internal static unsafe char* GetRecommendationBulletText1(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RBulletText1);
    }

    internal static unsafe void SetRecommendationBulletText2(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RBulletText2 = new string(value);
    }

    internal static unsafe char* GetRecommendationBulletText2(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RBulletText2);
    }

    internal static unsafe void SetRecommendationBulletText3(DocRecommendation* self, char* value)
    {
        GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RBulletText3 = new string(value);
    }

    internal static unsafe char* GetRecommendationBulletText3(DocRecommendation* self)
    {
        return ToNativeString(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)self)).RBulletText3);
    }
}
