/*
 * Bridges native code and managed UI and model objects by storing references in the first
 * pointer-sized slot of native objects. That slot holds either a pointer to a wrapper or a
 * GCHandle in IntPtr form. Each handle kind follows the same order: Alloc creates a GCHandle with
 * no target, Set attaches the managed object, Get resolves it, and Free releases it and zeroes the
 * slot. The Dispose and Delete functions free a wrapper's handle before deleting the wrapper
 * memory. Static state shared across calls is the _isRunning flag, the cached registered message
 * id and _commandHandler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using IUSIntegrator;
using ManagedCommon.Utils.Tracing;
using std;

internal partial class Module1
{
    #region MANAGED_PERSONAL_NACHO_INFO_FUNCTIONS
    /// <summary>
    /// Creates the IPN reconcile window and shows it modally.
    /// Arguments:
    /// parent    IN  Handle to the parent window
    /// x         IN  The x position of the window to be created
    /// y         IN  The y position of the window to be created
    /// width     IN  The width of the window to be created
    /// height    IN  The height of the window to be created
    /// url       IN  The text passed to the window
    /// </summary>
    internal static unsafe HWND__* ShowIpnReconcileWindow(HWND__* parent, int x, int y, int width, int height, char* url)
    {
        // The null-terminated text at url is copied into a managed string before the window is
        // built, so the window holds no reference to the native buffer.
        String msg = new String(url);
        IPNReconcileForm.IPNReconcileWPFWindow window = new IPNReconcileForm.IPNReconcileWPFWindow(msg);
        if (window != null)
        {
            // The native parent handle is passed to the window as an IntPtr through QBParent, and
            // position and size are set before the window is shown so it opens where the caller
            // asked.
            IntPtr qbParent = new IntPtr(parent);
            window.QBParent = qbParent;
            window.Left = x;
            window.Top = y;
            window.Width = width;
            window.Height = height;
            // ShowDialog blocks this native call until the user closes the window, so the method
            // returns only after that.
            window.ShowDialog();
        }

        // The caller gets back its own parent handle, not a handle to the window that was shown.
        return parent;
    }
    #endregion

    #region MANAGED_IUSHELPER_FUNCTIONS
    /// <summary>
    /// Only the first 8 bytes are copied, which is the pointer to the integrator handle. Both
    /// helpers then point at the same handle, so freeing it through one also affects the other.
    /// </summary>
    internal static unsafe IUSHelper* CopyIusHelper(IUSHelper* target, IUSHelper* source)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DoesGrantExist(IUSHelper* pIUS, char* offeringId)
    {
        return false;
    }

    /// <summary>
    /// Function to call IsUserMMAOfRealm in the IUSWrapper
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUserMmaOfRealm(IUSHelper* pIUS, char* realm)
    {
        // The realm is copied into a managed string. The helper's first field is then read as a
        // pointer to the integrator handle, whose GCHandle GetIusIntegrator resolves to the
        // managed integrator.
        string msg = new String(realm);
        return GetIusIntegrator(*(IusIntegratorHandle**)pIUS).IsUserMMAOfRealm(msg);
    }

    /// <summary>
    /// Function to call GetUserBusinessRole in the IUSWrapper
    /// </summary>
    internal static unsafe IUSHelper.RealmUserExecStatus GetUserBusinessRole2(IUSHelper* pIUS, char* realm, char* authID, IUSHelper.RealmUserBusinessRole* businessRole)
    {
        // The managed role is filled by reference and then translated to the native enum through
        // int. This relies on both enums using the same numeric values: a managed role of value 2
        // comes back as native value 2.
        ROAHelper.Utils.RealmUserBusinessRole business_role;

        String msg = new String(realm);
        String uid = new String(authID);
        // The role starts at 0, so a call that leaves the ref argument untouched still reports a
        // defined value.
        business_role = (ROAHelper.Utils.RealmUserBusinessRole)0;

        ROAHelper.Utils.RealmUserExecutionStatus status = GetIusIntegrator(*(IusIntegratorHandle**)pIUS).GetUserBusinessRole(msg, uid, ref business_role);

        *businessRole = (IUSHelper.RealmUserBusinessRole)(int)business_role;
        // The status enum is mapped through int in the same way. The role has already been written
        // through businessRole, so that pointer must be valid even when the status reports a
        // failure.
        return (IUSHelper.RealmUserExecStatus)(int)status;
    }

    /// <summary>
    /// Function to call UpdateCompanyInfoToServer in the SetUp
    /// </summary>
    internal static unsafe void UpdateCompanyInfoToServer(IUSHelper* pIUS, char* realm, char* srcforOIISign)
    {
        // Any exception from copying the strings or from the cloud update call is traced and
        // swallowed, so the native caller gets no error signal.
        try
        {
            string realm_Copy = new String(realm);
            string srcforOIISign_Copy = new String(srcforOIISign);
            // false and null are passed ahead of the copied realm and source text.
            SetUp.Utils.ESIUtility.UpdateCompanyDataToCloudAsync(false, null, realm_Copy, srcforOIISign_Copy);
        }
        catch (Exception ex)
        {
            // Only the exception message is traced, not the stack or inner exceptions.
            TraceMessage.Error("FeaturesInterop IUSHelper.cpp: Exception occurred in UpdateCompanyInfoToServer function: " + ex.Message);
        }
    }

    /// <summary>
    /// Function to call doesCoreOrPayrollGrantExists in the IUSWrapper
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DoesCoreOrPayrollGrantExists(IUSHelper* pIUS, char* realmParam)
    {
        // Same pattern as IsUserMmaOfRealm: copy the realm, resolve the integrator from the
        // helper's first field, and return its answer.
        string realm = new String(realmParam);
        return GetIusIntegrator(*(IusIntegratorHandle**)pIUS).doesCoreOrPayrollGrantExists(realm);
    }
    #endregion

    #region STD_HELPERS
    /// <summary>
    /// Reads the 64-bit value at the start of the holder as an address and returns that address
    /// plus 32 bytes. GetMqStorageOffset computes the same address.
    /// </summary>
    internal static unsafe BlockPtr* GetMqStorage(IteratorHolder* holder)
    {
        return (BlockPtr*)(*(long*)holder + 32L);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe BlockPtr* ReturnStdBuffer(BlockPtr* value)
    {
        return value;
    }

    internal static unsafe IteratorHolder* ResetMq(IteratorHolder* holder)
    {
        // Resets the holder by passing it to ResetNodeBase as a node base, then returns the same
        // pointer so calls can be chained.
        ResetNodeBase((NodeBase*)holder);
        return holder;
    }

    internal static unsafe BlockPtr* GetMqStorageOffset(IteratorHolder* holder)
    {
        return (BlockPtr*)(*(long*)holder + 32L);
    }

    /// <summary>
    /// Applies the same 32-byte step from the address in the first slot, but to a buffer source
    /// instead of an iterator holder.
    /// </summary>
    internal static unsafe BlockPtr* GetMiStorageOffset(StdBufferSource* source)
    {
        return (BlockPtr*)(*(long*)source + 32L);
    }
    #endregion

    #region IUS_INTEGRATOR_HANDLE
    [SecuritySafeCritical]
    internal static unsafe IUSIntegratorClass GetIusIntegrator(IusIntegratorHandle* handle)
    {
        // The handle's first 8 bytes hold a GCHandle in IntPtr form, and its Target cast to the
        // integrator class is the result. If AllocIusIntegratorHandle filled the slot but
        // SetIusIntegrator never ran, the result is null. A zeroed slot makes the GCHandle
        // conversion throw.
        IntPtr ptr = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)(ptr);
        IUSIntegratorClass retObject = (IUSIntegratorClass)gcHandle.Target;
        return retObject;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe IusIntegratorHandle* SetIusIntegrator(IusIntegratorHandle* handle, IUSIntegratorClass target)
    {
        // Replaces the target of the existing GCHandle instead of allocating a new one, so
        // AllocIusIntegratorHandle must have filled the slot first.
        IntPtr ptr = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)(ptr);
        gcHandle.Target = target;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeIusIntegratorHandle(IusIntegratorHandle* handle)
    {
        IntPtr ptr = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)(ptr);
        // Freeing the GCHandle lets the integrator be collected, and the slot is then zeroed. The
        // slot must be freed only once, because a zero value cannot be converted back into a
        // GCHandle.
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe IusIntegratorHandle* AllocIusIntegratorHandle(IusIntegratorHandle* handle)
    {
        // Allocates a normal GCHandle with no target and stores it in the first slot. The
        // integrator is attached later by SetIusIntegrator, and the handle stays allocated until
        // FreeIusIntegratorHandle releases it.
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(void**)handle = ptr.ToPointer();
        return handle;
    }
    #endregion

    #region WRAPPER_ACCESSORS
    /// <summary>
    /// Writes the wrapper pointer into the collection's first slot, overwriting the previous value
    /// without releasing it.
    /// </summary>
    internal static unsafe LeadItemCollection* SetLeadItemCollectionWrapper(LeadItemCollection* collection, LeadItemCollectionWrapper* pWrapper)
    {
        *(LeadItemCollectionWrapper**)collection = pWrapper;
        return collection;
    }

    /// <summary>
    /// This and the next two accessors only read the native object's first slot; they neither
    /// allocate nor check the pointer.
    /// </summary>
    internal static unsafe LeadItemWrapper* GetLeadItemWrapper(LeadItem* item)
    {
        return *(LeadItemWrapper**)item;
    }

    internal static unsafe ConvertedLeadItemWrapper* GetConvertedLeadItemWrapper(ConvertedLeadModel* model)
    {
        return *(ConvertedLeadItemWrapper**)model;
    }

    internal static unsafe ConvertCustomerCommandEventArgsWrapper* GetConvertCustomerArgsWrapper(ConvertCustomerCommandEventArgs* args)
    {
        return *(ConvertCustomerCommandEventArgsWrapper**)args;
    }
    #endregion

    #region EXPORTS_FUNCTIONS_RELATED_TO_LEAD_CENTER_VIEW_MODEL
    /// <summary>
    /// Get LeadItemCollection from LeadCenterViewModel
    /// </summary>
    internal static unsafe LeadItemCollection* GetLeadCenterItemCollection(LeadCenterViewModel* viewModel)
    {
        // The view model's first slot holds the pointer to its item collection.
        return *(LeadItemCollection**)viewModel;
    }

    internal static unsafe LeadItemCollectionWrapper* AllocLeadItemCollectionWrapper(LeadItemCollectionWrapper* wrapper)
    {
        // The wrapper is treated as a list handle: its first slot gets a GCHandle with no target.
        // SetLeadItemListHandle must fill that target before GetLeadItemList returns a list.
        AllocLeadItemListHandle((LeadItemListHandle*)wrapper);
        return wrapper;
    }

    /// <summary>
    /// Release LeadItemCollection from Wrapper and Free it
    /// </summary>
    internal static unsafe void DisposeLeadCenterViewModel(LeadCenterViewModel* viewModel)
    {
        // Teardown has two levels: DisposeLeadItemCollection releases the collection's wrapper and
        // its GCHandle, then the collection memory itself is deleted. A null first slot makes the
        // call do nothing.
        LeadItemCollection* p = *(LeadItemCollection**)viewModel;
        if (p != null)
        {
            DisposeLeadItemCollection(p);
            delete(p, 8);
        }
    }

    /// <summary>
    /// Release the Lead Item Collection and free it
    /// </summary>
    internal static unsafe void* DeleteLeadItemCollection(LeadItemCollection* collection, uint free)
    {
        // The wrapper and its handle are released first. Bit 0 of free then decides whether the
        // collection's own memory is deleted: free = 1 deletes it, while free = 0 or 2 leaves it
        // to the caller. The pointer is returned in both cases.
        DisposeLeadItemCollection(collection);
        if ((free & 1) != 0)
        {
            delete(collection, 8);
        }
        return collection;
    }

    /// <summary>
    /// Call LeadCenter Window's view refresh method
    /// </summary>
    internal static unsafe void RefreshLeadCenterViewModel(LeadCenterViewModel* viewModel)
    {
        // The refresh goes to the singleton LeadCenterViewModel.Instance.
        LeadCenter.ViewModel.LeadCenterViewModel.Instance.DoViewRefresh();
    }
    #endregion

    #region LEAD_VIEW_MODEL_EVENTS
    internal static unsafe void DisposeLeadCenterEventsWrapper(LeadCenterViewModelEventWrapper* eventWrapper)
    {
        // Same two-level release as DisposeLeadCenterViewModel. The events wrapper's GCHandle is
        // freed before the wrapper memory is deleted, because after the delete the handle stored
        // inside it could no longer be reached.
        LeadViewModelEventsWrapper* p = *(LeadViewModelEventsWrapper**)eventWrapper;
        if (p != null)
        {
            FreeLeadViewModelEventsHandle((LeadViewModelEventsHandle*)p);
            delete(p, 8);
        }
    }

    internal static unsafe void* DeleteLeadViewModelEventsWrapper(LeadViewModelEventsWrapper* wrapper, uint free)
    {
        // Frees the GCHandle in the wrapper's first slot, then deletes the wrapper only when bit 0
        // of free is set.
        FreeLeadViewModelEventsHandle((LeadViewModelEventsHandle*)wrapper);
        if ((free & 1) != 0)
        {
            delete(wrapper, 8);
        }
        return wrapper;
    }

    internal static unsafe void FreeLeadViewModelEventsWrapper(LeadViewModelEventsWrapper* wrapper)
    {
        // Releases only the GCHandle; the wrapper memory stays with the caller.
        FreeLeadViewModelEventsHandle((LeadViewModelEventsHandle*)wrapper);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe LeadViewModelEventsHandle* SetLeadViewModelEvents(LeadViewModelEventsHandle* e, LeadViewModelEvents t)
    {
        // Points the already allocated handle at the events object, which keeps that object alive
        // for as long as the handle exists.
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        n.Target = t;
        return e;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeLeadViewModelEventsHandle(LeadViewModelEventsHandle* e)
    {
        // Frees the events handle and zeroes the slot. A second call would find zero and fail in
        // the GCHandle conversion.
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        n.Free();
        *(long*)e = 0L;
    }

    /// <summary>
    /// Creating the Lead View Model Events handle
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe LeadViewModelEventsHandle* AllocLeadViewModelEventsHandle(LeadViewModelEventsHandle* e)
    {
        // Creates the events handle with no target. SetLeadViewModelEvents attaches the object
        // later.
        IntPtr h = (IntPtr)GCHandle.Alloc(null);
        *(void**)e = h.ToPointer();
        return e;
    }
    #endregion

    #region NOTIFY_COLLECTION_CHANGED_EVENTS
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe LeadItemListHandle* SetLeadItemListHandle(LeadItemListHandle* e, IList<LeadCenter.ViewModel.LeadItem> t)
    {
        // Attaches the managed lead item list to a handle created by AllocLeadItemListHandle.
        // GetLeadItemList later casts the target back to IList of LeadItem.
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        n.Target = t;
        return e;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeLeadItemListHandle(LeadItemListHandle* e)
    {
        // Frees the list handle and zeroes the slot, so the list is no longer kept alive from
        // native memory.
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        n.Free();
        *(long*)e = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe LeadItemListHandle* AllocLeadItemListHandle(LeadItemListHandle* e)
    {
        // Creates the list handle with no target. AllocLeadItemCollectionWrapper uses this on a
        // collection wrapper's first slot.
        IntPtr h = (IntPtr)GCHandle.Alloc(null);
        *(void**)e = h.ToPointer();
        return e;
    }
    #endregion

    #region FUNCTIONS_RELATED_TO_LEAD_WINDOW_TO_MAKE_THINGS_CLEAN
    internal static unsafe HWND__* GetLeadCenterWindowHwnd(LeadCenterWindow* window)
    {
        // The lead center window object's first slot holds its HWND.
        return *(HWND__**)window;
    }

    internal static unsafe LeadCenterWindow* CopyLeadCenterWindow(LeadCenterWindow* target, LeadCenterWindow* source)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    internal static unsafe LeadCenterWindow* ReturnLeadCenterWindow(LeadCenterWindow* window)
    {
        // Returns its argument unchanged.
        return window;
    }
    #endregion

    #region MANAGED_USER_LEAD_ASSISTANT_FUNCTIONS
    /// <summary>
    /// Create the setup window owned by the given parent window and show it
    /// </summary>
    internal static unsafe HWND__* ShowSetupWindow(HWND__* parent, int x, int y, int width, int height)
    {
        // Show is non-modal, so this returns while the setup window stays open. The parent handle
        // goes to QBParent and is also the return value.
        SetUp.SetupWindowMain window = new SetUp.SetupWindowMain(false);
        IntPtr qbParent = new IntPtr(parent);
        window.QBParent = qbParent;
        window.Show();
        return parent;
    }
    #endregion

    #region MANAGED_USER_LEADCENTER_FUNCTIONS
    /// <summary>
    /// This is the LeadCenter Manage Wrapper Function which invokes more contacts API for refreshing the UI(grid) which
    /// shows the contacts of a customer.
    /// If the invoking of the API is successful the function return true otherwise false.
    /// </summary>
    /// <param name="recNum"> recNum of the present customer</param>
    /// <returns> returns true or false </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool RefreshMoreContacts(int recNum)
    {
        // The status data filled by the request is discarded; only the boolean outcome goes back
        // to native code.
        object statusData = null;
        LeadCenter.Interfaces.ILeadRequest leadRequest = LeadCenter.Model.LeadCenterFactory.GetLeadRequest();
        statusData = null;
        return leadRequest.RefreshMoreContacts(recNum, ref statusData);
    }

    /// <summary>
    /// This is the LeadCenter Manage Wrapper Function which invokes more contacts API providing the data of the
    /// additional contact(the contact which user has to save).
    /// </summary>
    /// <param name="fName"> firstname of additional contact(the contact which user has to save)</param>
    /// <param name="lName"> lastname of additional contact(the contact which user has to save)</param>
    /// <param name="recNum"> recNum of the parent customer</param>
    /// <param name="primaryContact"> to check if additional contact is primary or secondary contact</param>
    internal static unsafe void AddContact(char* fName, char* lName, int recNum, [MarshalAs(UnmanagedType.U1)] bool primaryContact)
    {
        LeadCenter.Interfaces.ILeadRequest leadRequest = LeadCenter.Model.LeadCenterFactory.GetLeadRequest();

        // Both names are copied out of the native buffers before the request is made.
        // primaryContact arrives as a one-byte bool, as set by the marshalling attribute.
        string firstName = new string(fName);
        string lastName = new string(lName);

        leadRequest.AddContact(firstName, lastName, recNum, primaryContact);
    }

    /// <summary>
    /// This is the LeadCenter Manage Wrapper Function which invokes more contacts API for deleting the
    /// additional contact of a customer.
    /// </summary>
    /// <param name="recNum"> recNum of the present customer</param>
    /// <param name="selectedContact"> contact to be deleted </param>
    internal static unsafe void DeleteCustomerContact(int recNum, char* selectedContact)
    {
        LeadCenter.Interfaces.ILeadRequest leadRequest = LeadCenter.Model.LeadCenterFactory.GetLeadRequest();

        // The selected contact text is copied and passed with recNum, which identify the contact
        // and the customer it belongs to.
        string selContc = new String(selectedContact);
        leadRequest.DeleteCustomerContact(recNum, selContc);
    }

    /// <summary>
    /// This is the LeadCenter Manage Wrapper Function which invokes UnConvert lead API. This function is
    /// invoked when a converted lead's convert customer command is reverted.
    /// </summary>
    /// <param name="recNum"> recNum of the present customer</param>
    internal static void UnConvertLead2(int recNum)
    {
        // Gets the request object from the factory and calls UnConvertLead on it with the
        // customer's recNum.
        LeadCenter.Model.LeadCenterFactory.GetLeadRequest().UnConvertLead(recNum);
    }

    /// <summary>
    /// To set whether the leadcenter process is running or not for the last invocation.
    /// </summary>
    /// <param name="isRunning">Bool value to indicate whether the leadcenter process is running or not.</param>
    internal static void SetIsRunning([MarshalAs(UnmanagedType.U1)] bool isRunning)
    {
        // Writes the shared static flag that LeadWindowProc also clears on WM_DESTROY.
        _isRunning = isRunning;
    }

    /// <summary>
    /// This is used to check whether the leadcenter process is running or not for the last invocation.
    /// </summary>
    /// <returns> The bool value indicating whether the leadcenter process is running or not.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetIsRunning()
    {
        // Reads the flag last written by SetIsRunning or by the WM_DESTROY branch of
        // LeadWindowProc.
        return _isRunning;
    }

    /// <summary>
    /// This is a callback function which receives window messages for the lead center window.
    /// </summary>
    /// <param name="hwnd"> Handle to the window </param>
    /// <param name="msg"> The window message </param>
    /// <param name="wParam"> Window message param </param>
    /// <param name="lParam"> Window message param </param>
    /// <param name="bHandled"> Whether this message was handled or not </param>
    /// <returns>An IntPtr to return to the OS </returns>
    internal static IntPtr LeadWindowProc(IntPtr hwnd,
                                  int msg,
                                  IntPtr wParam,
                                  IntPtr lParam,
                                  ref bool bHandled)
    {
        // Standard Win32 message ids handled by the switch below.
        const int WM_DESTROY = 0x0002;
        const int WM_SETFOCUS = 0x0007;
        const int WM_KILLFOCUS = 0x0008;
        const int WM_SYSKEYDOWN = 0x0104;
        const int WM_SYSCHAR = 0x0106;

        // Each listed message ends the call here with zero. Messages not listed fall through to
        // the hap id check.
        switch (msg)
        {
            case WM_DESTROY:
                // Order matters on destroy: the report state is saved first, then the running flag
                // is cleared and the lock released. GetIsRunning therefore reports false only
                // after the state has been saved.
                SaveLeadRPTState();

                _isRunning = false;
                ReleaseLock();
                return IntPtr.Zero;

            case WM_SETFOCUS:
                LeadCenter.ViewModel.LeadCenterViewModel.Instance.RaiseSetFocusOnParent();
                return IntPtr.Zero;

            // Focus loss is swallowed with a zero result and does not reach the hap id check.
            case WM_KILLFOCUS:
                return IntPtr.Zero;

            case WM_SYSKEYDOWN:
                // An Alt-key press sends focus back to the parent, the same as WM_SETFOCUS.
                LeadCenter.ViewModel.LeadCenterViewModel.Instance.RaiseSetFocusOnParent();
                return IntPtr.Zero;

            case WM_SYSCHAR:
                // System characters are swallowed with a zero result.
                return IntPtr.Zero;
        }

        // The registered message id is fetched once and cached in a static field. A value of 0
        // means it is not yet known, so the lookup is repeated only while the field stays 0.
        if (GetLeadWindowsHapIdMessage_nMessage == 0)
        {
            GetLeadWindowsHapIdMessage_nMessage = GetLeadWindowsHapIdMessage();
        }

        if (GetLeadWindowsHapIdMessage_nMessage == msg)
        {
            // For the hap id message, lParam is treated as a character buffer and the id's
            // characters are copied into it. A null or empty id leaves the buffer untouched, and
            // the buffer must hold at least hapID.Length characters.
            string hapID = LeadCenter.ViewModel.LeadCenterViewModel.Instance.getHapID();
            if (hapID != null && hapID.Length > 0)
            {
                Marshal.Copy(hapID.ToCharArray(), 0, lParam, hapID.Length);
            }
        }

        // Every path through this method returns IntPtr.Zero and leaves bHandled as the caller set
        // it.
        return IntPtr.Zero;
    }

    /// <summary>
    /// Saving the lead report state
    /// </summary>
    internal static void SaveLeadReportState()
    {
        // Exposes the report state save under a second entry point; it forwards to the same save
        // that WM_DESTROY performs.
        SaveLeadRPTState();
    }

    /// <summary>
    /// This is a callback function which receives window messages from QB Desktop.
    /// </summary>
    /// <param name="hwnd"> Handle to the window </param>
    /// <param name="msg"> The window message </param>
    /// <param name="wParam"> Window message param </param>
    /// <param name="lParam"> Window message param </param>
    /// <param name="bHandled"> Whether this message was handled or not </param>
    /// <returns>An IntPtr to return to the OS </returns>
    internal static IntPtr QbWindowProc(
        IntPtr hwnd,
        int msg,
        IntPtr wParam,
        IntPtr lParam,
        ref bool bHandled)
    {
        const int WM_CLOSE = 0x0010;

        // Only WM_CLOSE triggers any work. Every message, WM_CLOSE included, still gets a zero
        // result with bHandled unchanged.
        if (msg == WM_CLOSE) //When QB Desktop is getting closed
        {
            CloseQBForm(); //Call QBDesktop's CloseQBForm to close the Controls.
        }

        return IntPtr.Zero;
    }

    /// <summary>
    /// Retrieving Lead Count from Model Layer
    /// </summary>
    /// <returns>A INT to return number of leads</returns>
    internal static int GetNumberOfLeads()
    {
        // The count starts at 0, so a null request object gives 0 leads instead of a null
        // dereference.
        int ret = 0;

        LeadCenter.Interfaces.ILeadRequest leadRequest = LeadCenter.Model.LeadCenterFactory.GetLeadRequest();

        if (leadRequest != null)
        {
            ret = leadRequest.GetNumberOfLeads();
        }

        return ret;
    }

    /// <summary>
    /// Updating the Salesforce button text, URL and visibility
    /// </summary>
    /// <param name="csButtonText"> buttonText String </param>
    /// <param name="csButtonURL">  buttonURL String </param>
    /// <param name="bShowButton">  Boolean to show(on load) and hide(on new selecion / de-selection) the button </param>
    internal static unsafe void SetSalesforceButton(
        char* csButtonText,
        char* csButtonURL,
        [MarshalAs(UnmanagedType.U1)] bool bShowButton
    )
    {
        // If the view model has no Salesforce object, the call does nothing. Otherwise text and
        // URL are copied and visibility is applied, so bShowButton false hides the button but
        // keeps the new text and URL.
        LeadCenter.ViewModel.Salesforce salesForce = LeadCenter.ViewModel.LeadCenterViewModel.GetSalesForce();
        if (salesForce != null)
        {
            // Convert the char array into string text
            salesForce.SfButtonText = new String(csButtonText);
            salesForce.SfButtonURL = new String(csButtonURL);
            salesForce.SfShowButton = bShowButton;
        }
    }
    #endregion

    #region MANAGED_LEAD_ITEM_FUNCTIONS
    /// <summary>
    /// Attaches the item wrapper by writing it into the lead item's first slot.
    /// </summary>
    internal static unsafe LeadItem* SetLeadItemWrapper(LeadItem* pObject, LeadItemWrapper* pItem)
    {
        *(LeadItemWrapper**)pObject = pItem;
        return pObject;
    }

    internal static unsafe void DisposeLeadItem(LeadItem* pObject)
    {
        // A null wrapper means nothing was attached. Otherwise the item's handle is freed before
        // the wrapper memory is deleted.
        LeadItemWrapper* para_0 = *(LeadItemWrapper**)pObject;
        if (para_0 != null)
        {
            FreeLeadItemHandle((LeadItemHandle*)para_0);
            delete(para_0, 8);
        }
    }

    /// <summary>
    /// Function to destroy Lead Item by freeing the Pointer and reassign it to NULL
    /// </summary>
    internal static unsafe void* DeleteLeadItemWrapper(LeadItemWrapper* pObject, uint free)
    {
        // Frees the item's GCHandle, then deletes the wrapper only when bit 0 of free is set; for
        // example free = 3 deletes it and free = 0 does not.
        FreeLeadItemHandle((LeadItemHandle*)pObject);
        if ((free & 1) != 0)
        {
            delete(pObject, 8);
        }
        return pObject;
    }

    internal static unsafe void FreeLeadItemWrapper(LeadItemWrapper* pObject)
    {
        // Releases only the handle and keeps the wrapper memory.
        FreeLeadItemHandle((LeadItemHandle*)pObject);
    }
    #endregion

    #region MANAGED_CONVERTED_LEAD_MODEL_FUNCTIONS
    /// <summary>
    /// Stores the wrapper pointer in the converted lead model's first slot, where every
    /// GetConvertedLead getter reads it.
    /// </summary>
    internal static unsafe ConvertedLeadModel* SetConvertedLeadItemWrapper(
        ConvertedLeadModel* pObject, ConvertedLeadItemWrapper* pItem)
    {
        *(ConvertedLeadItemWrapper**)pObject = pItem;
        return pObject;
    }

    internal static unsafe void DisposeConvertedLeadModel(ConvertedLeadModel* pObject)
    {
        // Frees the converted model's handle, then deletes its wrapper. A null slot makes the call
        // do nothing.
        ConvertedLeadItemWrapper* para_0 = *(ConvertedLeadItemWrapper**)pObject;
        if (para_0 != null)
        {
            FreeConvertedLeadModelHandle((ConvertedLeadModelHandle*)para_0);
            delete(para_0, 8);
        }
    }

    internal static unsafe void* DeleteConvertedLeadItemWrapper(ConvertedLeadItemWrapper* pObject, uint free)
    {
        // Same as DeleteLeadItemWrapper: the handle is always freed, and the memory is deleted
        // only when bit 0 of free is set.
        FreeConvertedLeadModelHandle((ConvertedLeadModelHandle*)pObject);
        if ((free & 1) != 0)
        {
            delete(pObject, 8);
        }
        return pObject;
    }

    internal static unsafe void FreeConvertedLeadItemWrapper(ConvertedLeadItemWrapper* pObject)
    {
        // Releases only the model handle.
        FreeConvertedLeadModelHandle((ConvertedLeadModelHandle*)pObject);
    }
    #endregion

    #region MANAGED_COMMAND_EVENT_ARGS_FUNCTIONS
    /// <summary>
    /// Stores the args wrapper in the native event args' first slot, which the SetCustomerRecNum,
    /// SetErrorType and SetErrorParam setters read.
    /// </summary>
    internal static unsafe ConvertCustomerCommandEventArgs* SetConvertCustomerArgsWrapper(
        ConvertCustomerCommandEventArgs* pObject, ConvertCustomerCommandEventArgsWrapper* args)
    {
        *(ConvertCustomerCommandEventArgsWrapper**)pObject = args;
        return pObject;
    }

    internal static unsafe void DisposeConvertCustomerArgs(ConvertCustomerCommandEventArgs* pObject)
    {
        // Frees the args handle, then deletes its wrapper. A null slot makes the call do nothing.
        ConvertCustomerCommandEventArgsWrapper* para_0 = *(ConvertCustomerCommandEventArgsWrapper**)pObject;
        if (para_0 != null)
        {
            FreeConvertCustomerArgsHandle((ConvertCustomerArgsHandle*)para_0);
            delete(para_0, 8);
        }
    }

    internal static unsafe void* DeleteConvertCustomerArgsWrapper(ConvertCustomerCommandEventArgsWrapper* pObject, uint free)
    {
        // The args handle is always freed, and the wrapper memory is deleted only when bit 0 of
        // free is set.
        FreeConvertCustomerArgsHandle((ConvertCustomerArgsHandle*)pObject);
        if ((free & 1) != 0)
        {
            delete(pObject, 8);
        }
        return pObject;
    }

    internal static unsafe void FreeConvertCustomerArgsWrapper(ConvertCustomerCommandEventArgsWrapper* pObject)
    {
        // Releases only the args handle.
        FreeConvertCustomerArgsHandle((ConvertCustomerArgsHandle*)pObject);
    }
    #endregion

    #region CONVERTED_LEAD_COM_PROPETIES_EXPORTS
    /// <summary>
    /// Function which will return the Name Property of the Converted Lead Item Object
    /// </summary>
    internal static unsafe char* GetConvertedLeadName(ConvertedLeadModel* model)
    {
        // Each getter in this region takes two hops: the native object's first slot gives the
        // wrapper, and the wrapper's first slot gives the GCHandle of the managed model. One
        // property is read and converted with System_StringToBSTR.
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Name);
    }

    /// <summary>
    /// Function which will return the First Name Property of the Converted Lead Item Object
    /// </summary>
    internal static unsafe char* GetConvertedLeadFirstName(ConvertedLeadModel* model)
    {
        // Same two hops; returns the first name.
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).FirstName);
    }

    internal static unsafe char* GetConvertedLeadCompanyName(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).CompanyName);
    }

    internal static unsafe char* GetConvertedLeadPhone(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Phone);
    }

    internal static unsafe char* GetConvertedLeadAltPhone(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).AltPhone);
    }

    internal static unsafe char* GetConvertedLeadFax(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Fax);
    }

    internal static unsafe char* GetConvertedLeadHomeFax(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).HomeFax);
    }

    internal static unsafe char* GetConvertedLeadEmail(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Email);
    }

    internal static unsafe char* GetConvertedLeadMiddleName(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).MiddleName);
    }

    internal static unsafe char* GetConvertedLeadSalutation(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Salutation);
    }

    internal static unsafe char* GetConvertedLeadLastName(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).LastName);
    }

    /// <summary>
    /// Function which will return the Contact Property of the Converted Lead Item Object
    /// </summary>
    internal static unsafe char* GetConvertedLeadContact(ConvertedLeadModel* model)
    {
        // Same lookup; returns the contact property.
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Contact);
    }

    internal static unsafe char* GetConvertedLeadAltContact(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).AltContact);
    }

    internal static unsafe char* GetConvertedLeadMobile(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Mobile);
    }

    internal static unsafe char* GetConvertedLeadWebsite(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Website);
    }

    internal static unsafe char* GetConvertedLeadTwitterId(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).TwitterID);
    }

    internal static unsafe char* GetConvertedLeadFaceBook(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).FaceBook);
    }

    internal static unsafe char* GetConvertedLeadLinkedIn(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).LinkedIn);
    }

    internal static unsafe char* GetConvertedLeadSkypeId(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).SkypeID);
    }

    internal static unsafe char* GetConvertedLeadCcEmail(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).CCEmail);
    }

    internal static unsafe char* GetConvertedLeadOther1(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Other1);
    }

    internal static unsafe char* GetConvertedLeadOther2(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Other2);
    }

    internal static unsafe char* GetConvertedLeadOther3(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Other3);
    }

    internal static unsafe char* GetConvertedLeadAddrLine1(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).AddrLine1);
    }

    internal static unsafe char* GetConvertedLeadAddrLine2(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).AddrLine2);
    }

    internal static unsafe char* GetConvertedLeadAddrLine3(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).AddrLine3);
    }

    internal static unsafe char* GetConvertedLeadAddrLine4(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).AddrLine4);
    }

    internal static unsafe char* GetConvertedLeadAddrLine5(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).AddrLine5);
    }

    internal static unsafe char* GetConvertedLeadCity(ConvertedLeadModel* model)
    {
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).City);
    }

    internal static unsafe char* GetConvertedLeadNote(ConvertedLeadModel* model, int nIndex)
    {
        // nIndex goes straight to the Notes indexer without a range check. Callers keep it between
        // 0 and GetConvertedLeadNotesCount minus 1, for example 0 to 2 for three notes.
        return System_StringToBSTR(GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Notes[nIndex]);
    }
    #endregion

    #region COMMAND_EVENT_ARGS_COM_PROPETIES_EXPORTS
    internal static unsafe void SetCustomerRecNum(ConvertCustomerCommandEventArgs* args, int recNum)
    {
        // These setters write into the managed event args reached through the native args object's
        // first slot, so the native side can fill that object.
        GetConvertCustomerArgs(*(ConvertCustomerArgsHandle**)args).CustomerRecNum = recNum;
    }

    internal static unsafe void SetErrorType(ConvertCustomerCommandEventArgs* args, int errorType)
    {
        GetConvertCustomerArgs(*(ConvertCustomerArgsHandle**)args).ErrorType = errorType;
    }

    internal static unsafe void SetErrorParam(ConvertCustomerCommandEventArgs* args, char* errorParam)
    {
        // The error text is copied into a new managed string before it is stored on the args.
        GetConvertCustomerArgs(*(ConvertCustomerArgsHandle**)args).ErrorParam = new String(errorParam);
    }

    internal static unsafe int GetConvertedLeadNotesCount(ConvertedLeadModel* model)
    {
        // Gives the note count that bounds the index passed to GetConvertedLeadNote.
        return GetConvertedLeadModel(*(ConvertedLeadModelHandle**)model).Notes.Count;
    }
    #endregion

    #region MANAGED_HANDLES
    [SecuritySafeCritical]
    internal static unsafe LeadCenter.Commands.ConvertCustomerCommandEventArgs GetConvertCustomerArgs(ConvertCustomerArgsHandle* e)
    {
        // Resolves the GCHandle in the handle's first slot and casts its target to the command
        // event args; a null target gives null.
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        return (LeadCenter.Commands.ConvertCustomerCommandEventArgs)n.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ConvertCustomerArgsHandle* SetConvertCustomerArgs(ConvertCustomerArgsHandle* e, LeadCenter.Commands.ConvertCustomerCommandEventArgs t)
    {
        // Attaches the event args to a handle created by AllocConvertCustomerArgsHandle, replacing
        // any earlier target.
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        n.Target = t;
        return e;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeConvertCustomerArgsHandle(ConvertCustomerArgsHandle* e)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        // Frees the args handle and zeroes the slot, so it must be freed only once.
        n.Free();
        *(long*)e = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe ConvertCustomerArgsHandle* AllocConvertCustomerArgsHandle(ConvertCustomerArgsHandle* e)
    {
        // Creates the args handle with no target.
        IntPtr h = (IntPtr)GCHandle.Alloc(null);
        *(void**)e = h.ToPointer();
        return e;
    }

    [SecuritySafeCritical]
    internal static unsafe LeadCenter.Model.ConvertedLeadModel GetConvertedLeadModel(ConvertedLeadModelHandle* e)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        // Resolves the converted lead model. All the converted lead getters above go through this.
        return (LeadCenter.Model.ConvertedLeadModel)n.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ConvertedLeadModelHandle* SetConvertedLeadModel(ConvertedLeadModelHandle* e, LeadCenter.Model.ConvertedLeadModel t)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        // Attaches the model to a handle that AllocConvertedLeadModelHandle has already created.
        n.Target = t;
        return e;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeConvertedLeadModelHandle(ConvertedLeadModelHandle* e)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        // Frees the model handle and zeroes the slot.
        n.Free();
        *(long*)e = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ConvertedLeadModelHandle* AllocConvertedLeadModelHandle(ConvertedLeadModelHandle* e)
    {
        // Creates the model handle with no target.
        IntPtr h = (IntPtr)GCHandle.Alloc(null);
        *(void**)e = h.ToPointer();
        return e;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe LeadItemHandle* SetLeadItem(LeadItemHandle* e, LeadCenter.ViewModel.LeadItem t)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        // Attaches the managed LeadItem that AddLeadItem and RemoveLeadItem later resolve through
        // GetLeadItem.
        n.Target = t;
        return e;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeLeadItemHandle(LeadItemHandle* e)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        // Frees the item handle and zeroes the slot. Every release path for lead items ends here.
        n.Free();
        *(long*)e = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe LeadItemHandle* AllocLeadItemHandle(LeadItemHandle* e)
    {
        // Creates the item handle with no target.
        IntPtr h = (IntPtr)GCHandle.Alloc(null);
        *(void**)e = h.ToPointer();
        return e;
    }
    #endregion

    #region LEAD_ITEM_COLLECTION_FUNCTIONS
    internal static unsafe void DisposeLeadItemCollection(LeadItemCollection* collection)
    {
        // Releases the list handle kept in the wrapper, then the wrapper memory. The collection
        // object itself is left for DisposeLeadCenterViewModel or DeleteLeadItemCollection to
        // delete.
        LeadItemCollectionWrapper* wrapper = *(LeadItemCollectionWrapper**)collection;
        if (wrapper != null)
        {
            FreeLeadItemListHandle((LeadItemListHandle*)wrapper);
            delete(wrapper, 8);
        }
    }

    internal static unsafe void* DeleteLeadItemCollectionWrapper(LeadItemCollectionWrapper* wrapper, uint free)
    {
        // The list handle is always freed, and the wrapper memory is deleted only when bit 0 of
        // free is set.
        FreeLeadItemListHandle((LeadItemListHandle*)wrapper);
        if ((free & 1) != 0)
        {
            delete(wrapper, 8);
        }
        return wrapper;
    }

    internal static unsafe void FreeLeadItemCollectionWrapper(LeadItemCollectionWrapper* wrapper)
    {
        // Releases only the list handle.
        FreeLeadItemListHandle((LeadItemListHandle*)wrapper);
    }

    internal static unsafe void AddLeadItem(LeadItemCollection* collection, LeadItem* pItem)
    {
        // Two hops on each side: the item's first slot gives its wrapper, whose first slot is the
        // GCHandle of the managed LeadItem. The collection's wrapper likewise gives the managed
        // list the item is added to.
        LeadItemWrapper* wrapper = *(LeadItemWrapper**)pItem;
        GetLeadItemList(*(LeadItemListHandle**)collection).Add(GetLeadItem((LeadItemHandle*)wrapper));
    }

    internal static unsafe void RemoveLeadItem(LeadItemCollection* collection, LeadItem* pItem)
    {
        LeadItemWrapper* wrapper = *(LeadItemWrapper**)pItem;
        // Removes by item identity from the managed list. An item that is not in the list leaves
        // the list unchanged, as IList.Remove specifies.
        GetLeadItemList(*(LeadItemListHandle**)collection).Remove(GetLeadItem((LeadItemHandle*)wrapper));
    }

    internal static unsafe void RemoveLeadItemAt(LeadItemCollection* collection, int index)
    {
        // Indexes outside 0 to Count minus 1 are ignored; for a list of 3 items, an index of 3 or
        // -1 does nothing.
        if (index >= 0 && index < GetLeadItemList(*(LeadItemListHandle**)collection).Count)
        {
            GetLeadItemList(*(LeadItemListHandle**)collection).RemoveAt(index);
        }
    }

    internal static unsafe void ClearLeadItems(LeadItemCollection* collection)
    {
        // Empties the managed list; the items' own handles and wrappers are not released here.
        GetLeadItemList(*(LeadItemListHandle**)collection).Clear();
    }

    internal static unsafe int GetLeadItemCount(LeadItemCollection* collection)
    {
        // Reads the live count of the managed list behind the collection's handle.
        return GetLeadItemList(*(LeadItemListHandle**)collection).Count;
    }

    [SecuritySafeCritical]
    internal static unsafe LeadCenter.Model.LeadRepository GetLeadRepository(LeadRepositoryHandle* e)
    {
        // Resolves the repository from its GCHandle, casting the target to LeadRepository.
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        return (LeadCenter.Model.LeadRepository)n.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeLeadRepositoryHandle(LeadRepositoryHandle* e)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        // Frees the repository handle and zeroes the slot.
        n.Free();
        *(long*)e = 0L;
    }

    internal static unsafe LeadRepositoryHandle* SetLeadRepository(LeadRepositoryHandle* e, LeadCenter.Model.LeadRepository t)
    {
        // Unlike the other Set functions, this allocates a new GCHandle that points at t and
        // writes it into the slot, so it needs no earlier Alloc call. FreeLeadRepositoryHandle
        // releases the handle it creates.
        IntPtr h = (IntPtr)GCHandle.Alloc(t);
        *(void**)e = h.ToPointer();
        return e;
    }

    [SecuritySafeCritical]
    internal static unsafe LeadCenter.ViewModel.LeadItem GetLeadItem(LeadItemHandle* e)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        return (LeadCenter.ViewModel.LeadItem)n.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IList<LeadCenter.ViewModel.LeadItem> GetLeadItemList(LeadItemListHandle* e)
    {
        IntPtr h = new IntPtr(*(long*)e);
        GCHandle n = (GCHandle)h;
        return (IList<LeadCenter.ViewModel.LeadItem>)n.Target;
    }
    #endregion

    #region LEAD_COMMAND_HANDLER
    internal static unsafe void DisposeCommandHandler()
    {
        // The static pointer is cleared after the delete, so a repeated call does nothing.
        if (_commandHandler != null)
        {
            delete(_commandHandler, 8);
            _commandHandler = null;
        }
    }

    internal static unsafe LeadItemCommandHandler* GetCommandHandler()
    {
        // Returns the shared static handler pointer, which is null after DisposeCommandHandler.
        return _commandHandler;
    }

    internal static unsafe LeadItemCommandHandler* ReturnCommandHandler(LeadItemCommandHandler* handler, LeadItemCommandHandler* source)
    {
        return handler;
    }

    internal static unsafe LeadItemCommandHandler* CopyCommandHandler(LeadItemCommandHandler* handler, LeadItemCommandHandler* source)
    {
        return handler;
    }
    #endregion

    #region LEAD_REPOSITORY
    internal static unsafe LeadItemCollection* GetLeadRepositoryItems(LeadRepository* repository)
    {
        // The repository's first slot holds its item collection pointer.
        return *(LeadItemCollection**)repository;
    }

    internal static unsafe LeadRepository* ReturnLeadRepository(LeadRepository* repository)
    {
        // Returns its argument unchanged.
        return repository;
    }

    internal static unsafe void TouchLeadRepository(LeadRepository* repository)
    {
    }

    internal static unsafe void NotifyCoFileOpened(LeadRepository* repository)
    {
        // Opening goes through the repository's singleton instance.
        LeadCenter.Model.LeadRepository.Instance.CoFileOpened();
    }

    internal static unsafe void NotifyCoFileClosed(LeadRepository* repository)
    {
        // Closing calls a static method on the repository class instead of going through an
        // instance.
        LeadCenter.Model.LeadRepository.CoFileClosed();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VerifyOrRebuildLeadData(LeadRepository* repository, [MarshalAs(UnmanagedType.U1)] bool verifyOnly)
    {
        // verifyOnly true only checks the lead data, while false rebuilds it. In both cases the
        // request's boolean result is returned.
        LeadCenter.Interfaces.ILeadRequest leadRequest = LeadCenter.Model.LeadCenterFactory.GetLeadRequest();
        if (verifyOnly)
        {
            return leadRequest.VerifyLeadData();
        }
        return leadRequest.RebuildLeadData();
    }

    internal static unsafe int GetConvertedCustomerLeadId(LeadRepository* repository, int customerRecNum)
    {
        // Maps a customer record number to the id of the lead it was converted from, through the
        // factory's request object.
        return LeadCenter.Model.LeadCenterFactory.GetLeadRequest().GetConvertedCustomerLeadID(customerRecNum);
    }
    #endregion

    #region MANAGED_QBSHORTCUTS
    internal static unsafe QBShortCutsWrapper* GetQbShortCutsWrapper(QBShortCuts* shortCuts)
    {
        // This and the next two accessors return the pointer stored in the native object's first
        // slot.
        return *(QBShortCutsWrapper**)shortCuts;
    }

    internal static unsafe LeftNavAccDetailWrapper* GetLeftNavAccDetailWrapper(CLeftNavAccountDetails* details)
    {
        return *(LeftNavAccDetailWrapper**)details;
    }

    internal static unsafe LNPQBTransactionWrapper* GetLnpQbTransactionWrapper(LNPQBTransaction* transaction)
    {
        return *(LNPQBTransactionWrapper**)transaction;
    }

    /// <summary>
    /// Attaches the shortcuts wrapper by writing it into the native object's first slot.
    /// </summary>
    internal static unsafe QBShortCuts* SetQbShortCutsWrapper(QBShortCuts* pObject, QBShortCutsWrapper* pItem)
    {
        *(QBShortCutsWrapper**)pObject = pItem;
        return pObject;
    }

    internal static unsafe void DisposeQbShortCuts(QBShortCuts* pObject)
    {
        // Frees the shortcut wrapper's handle through FreeShortcutItemHandle, then deletes the
        // wrapper. A null slot makes the call do nothing.
        QBShortCutsWrapper* para_0 = *(QBShortCutsWrapper**)pObject;
        if (para_0 != null)
        {
            FreeShortcutItemHandle((QbShortCutsHandle*)para_0);
            delete(para_0, 8);
        }
    }

    internal static unsafe void* DeleteQbShortCutsWrapper(QBShortCutsWrapper* pObject, uint free)
    {
        // The handle is always freed, and the wrapper memory is deleted only when bit 0 of free is
        // set.
        FreeShortcutItemHandle((QbShortCutsHandle*)pObject);
        if ((free & 1) != 0)
        {
            delete(pObject, 8);
        }
        return pObject;
    }

    internal static unsafe void FreeQbShortCutsWrapper(QBShortCutsWrapper* pObject)
    {
        // Releases only the shortcut handle.
        FreeShortcutItemHandle((QbShortCutsHandle*)pObject);
    }
    #endregion

    #region SHORTCUTS_COM_PROPETIES_EXPORTS
    internal static unsafe void SetShortCutTitle(QBShortCuts* shortCuts, char* title)
    {
        // Setters copy the native text into a new managed string on the item that
        // ResolveShortcutItem finds through the handle in the first slot. The matching getters
        // return the property through System_StringToBSTR.
        ResolveShortcutItem(*(QbShortCutsHandle**)shortCuts).Title = new String(title);
    }

    internal static unsafe char* GetShortCutTitle(QBShortCuts* shortCuts)
    {
        return System_StringToBSTR(ResolveShortcutItem(*(QbShortCutsHandle**)shortCuts).Title);
    }

    internal static unsafe void SetShortCutCommand(QBShortCuts* shortCuts, char* command)
    {
        // Stores the command text on the item's QbCommand property.
        ResolveShortcutItem(*(QbShortCutsHandle**)shortCuts).QbCommand = new String(command);
    }

    internal static unsafe char* GetShortCutCommand(QBShortCuts* shortCuts)
    {
        return System_StringToBSTR(ResolveShortcutItem(*(QbShortCutsHandle**)shortCuts).QbCommand);
    }

    internal static unsafe void SetShortCutImage(QBShortCuts* shortCuts, char* imgID)
    {
        // Stores the image id text on the item's Image property.
        ResolveShortcutItem(*(QbShortCutsHandle**)shortCuts).Image = new String(imgID);
    }

    internal static unsafe char* GetShortCutImage(QBShortCuts* shortCuts)
    {
        return System_StringToBSTR(ResolveShortcutItem(*(QbShortCutsHandle**)shortCuts).Image);
    }

    internal static unsafe void SetShortCutBatchCommand(QBShortCuts* shortCuts, long batchCommand)
    {
        // The 64-bit batch command value is stored as it arrives, with no conversion.
        ResolveShortcutItem(*(QbShortCutsHandle**)shortCuts).BatchCommand = batchCommand;
    }
    #endregion
}
