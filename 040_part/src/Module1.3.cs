/*
 * Bridges native code to managed UI services. Static methods take raw pointers and native strings,
 * turn them into .NET strings or GCHandles, and pass the work to singletons such as
 * QBBrowser.Instance, CRMAddOnIntegrationHelper.Instance, AttachDialogViewModel.Instance and
 * QBBDTViewModel.Instance. Many native objects are handled as one 8-byte slot at their start,
 * which holds either a pointer to another native object or a GCHandle. The Alloc*, Set* and Free*
 * handle methods maintain that slot, and the Dispose* and Destroy* methods free the handle before
 * releasing the memory with delete. The browser, CRM and alternate-vendor calls catch Exception,
 * log it through TraceMessage and return a fixed fallback, while the document-window, batch-delete
 * and company-info calls have no try block. The static flags aoc and asl record the browser and
 * batch-delete running state, and aqx caches the message number that the document window hook
 * compares against.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


using QBXMLRP2Lib;

using Microsoft.Win32;
using FenriVex.Certificate.Wpf.Controls.Helper;
using ManagedCommon.Utils.Coding;
using System.ServiceModel;

using DocCenterUI.ViewModel;
using Intuit.QBWindows;
using Intuit.QBWindows.QBPlatform;
using AlternateVendor;
using Intuit.BEE.BDT;
using WPFTransactionsCommon.Model;
using FenriVex.Integration.Common;
using QBFormNavBar;
using Intuit.AccountantFeatures.AccountantTransfer;
using BDTUI.ViewModel;

#pragma warning disable 218, 414, 109

#pragma warning disable 429, 1634, 1691

#pragma warning restore 218, 414, 109
internal unsafe partial class Module1
{
    /// <summary>
    /// Releases memory from AllocateBuffer by passing the pointer, the count and the same constant
    /// 48 to gpe. self is never read, so it plays no part in the release.
    /// </summary>
    internal static void ReleaseBuffer(std.NativeIteratorHandle* self, std.NativeValueHandle* _Ptr, ulong _Count)
    {
        gpe(_Ptr, _Count, 48);
    }
    /// <summary>
    /// The cast does no conversion, so the address stays the same. Later use is valid only if the
    /// two types share their layout at that address.
    /// </summary>
    internal static std.NativeIteratorHandle* ToIteratorPointer(std.NativeIteratorSource* source)
    {
        return (std.NativeIteratorHandle*)(source);
    }
    /// <summary>
    /// Returns self and ignores _Right, so nothing is copied. The Forward*, Return* and Pass*
    /// helpers below follow the same pattern.
    /// </summary>
    internal static std.NativeIteratorPair* ReturnFirstArgument(std.NativeIteratorPair* self, std.NativeIteratorPair* _Right)
    {
        return self;
    }
    internal static std.NativeIteratorHandle* ToIteratorPointerAlias(std.NativeIteratorAlias* source)
    {
        return (std.NativeIteratorHandle*)(source);
    }
    /// <summary>
    /// Gets _Count items from gpd with the constant 48 and true, then casts the result to
    /// NativeValueHandle*. ReleaseBuffer and ReleaseBlock pass the same 48 when the memory goes
    /// back.
    /// </summary>
    internal static std.NativeValueHandle* AllocateBuffer(std.NativeIteratorHandle* self, ulong _Count)
    {
        return ((std.NativeValueHandle*)(gpd(_Count, 48, true)));
    }
    /// <summary>
    /// Same release path as ReleaseBuffer, keyed on a NativeVectorHandle owner that is likewise
    /// unused.
    /// </summary>
    internal static void ReleaseBlock(std.NativeVectorHandle* self, std.NativeValueHandle* _Ptr, ulong _Count)
    {
        gpe(_Ptr, _Count, 48);
    }
    /// <summary>
    /// Vector-side twin of AllocateBuffer. ReleaseBlock is its matching release call and takes the
    /// same _Count.
    /// </summary>
    internal static std.NativeValueHandle* AllocateBlock(std.NativeVectorHandle* self, ulong _Count)
    {
        return ((std.NativeValueHandle*)(gpd(_Count, 48, true)));
    }
    /// <summary>
    /// Reports every pair as equal without reading either pointer. Any ordering or lookup built on
    /// it treats all NativeComparable values as one key.
    /// </summary>
    internal static bool AlwaysEqual(std.NativeComparable* left, std.NativeComparable* right)
    {
        return true;
    }
    /// <summary>
    /// Identity helper that returns its argument unchanged, like ReturnSameHandle and
    /// ReturnSameArg.
    /// </summary>
    internal static std.AlertName* ReturnSameValue(std.AlertName* _Val)
    {
        return _Val;
    }
    internal static std.NativeValueHandle** ReturnSameHandle(std.NativeValueHandle** _Val)
    {
        return _Val;
    }
    /// <summary>
    /// When _Ptr is non-null, copies the 8-byte pointer stored at value into the slot at _Ptr. A
    /// null _Ptr makes the call do nothing. value is read without a check, so it must point at
    /// readable memory whenever _Ptr is set.
    /// </summary>
    internal static void CopyPointerSlot(std.NativeIteratorHandle* self, std.NativeValueHandle** _Ptr, std.NativeValueHandle** value)
    {
        if ((((std.NativeValueHandle*)(_Ptr)) != ((null))))
        {
            {
                (*((long*)(_Ptr))) = ((long)((*((long*)(value)))));
            };
        };
    }
    internal static std.NativeValueHandle** ReturnSameArg(std.NativeValueHandle** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Same null-guarded slot copy as CopyPointerSlot; the _Al argument is never read.
    /// </summary>
    internal static void CopyPointerSlotFromBlock(std.NativeVectorHandle* _Al, std.NativeValueHandle** _Ptr, std.NativeValueHandle** value)
    {
        if ((((std.NativeValueHandle*)(_Ptr)) != ((null))))
        {
            {
                (*((long*)(_Ptr))) = ((long)((*((long*)(value)))));
            };
        };
    }
    /// <summary>
    /// Third copy of the same guarded write. It takes a NativeVectorHandle that is likewise
    /// ignored.
    /// </summary>
    internal static void AssignPointerSlot(std.NativeVectorHandle* self, std.NativeValueHandle** _Ptr, std.NativeValueHandle** value)
    {
        if ((((std.NativeValueHandle*)(_Ptr)) != ((null))))
        {
            {
                (*((long*)(_Ptr))) = ((long)((*((long*)(value)))));
            };
        };
    }
    /// <summary>
    /// Like the other pass-through helpers, returns self and leaves source unread.
    /// </summary>
    internal static NudgeInterop* ReturnNudgeInterop(NudgeInterop* self, NudgeInterop* source)
    {
        return self;
    }
    internal static NudgeInterop* ForwardNudgeInterop(NudgeInterop* self, NudgeInterop* source)
    {
        return self;
    }
    internal static NudgeInterop* PassNudgeInterop(NudgeInterop* self)
    {
        return self;
    }
    internal static CRMAddOnLaunch* ForwardCrmAddOnLaunch(CRMAddOnLaunch* self, CRMAddOnLaunch* source)
    {
        return self;
    }
    /// <summary>
    /// Converts the zero-terminated UTF-16 utm_code to a string and hands it to startCRM, but only
    /// when CRMAddOnIntegrationHelper.Instance is non-null. A null instance skips the launch
    /// without logging. Any exception is logged and not rethrown to the native caller.
    /// </summary>
    internal static void LaunchCrmAddOn(char* utm_code)
    {
        try
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("CRM AddOn launch is now in Features Interop."
                + "Executing starCRM.");

            SetUp.ViewModel.CRMAddOnIntegrationHelper instance1;
            instance1 = SetUp.ViewModel.CRMAddOnIntegrationHelper.Instance;
            if ((((object)(instance1)) != ((null))))
            {
                // The string constructor reads characters up to the first zero char, so utm_code
                // must be terminated.
                string str = new string(utm_code);
                instance1.startCRM(str);
            };
        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in CRM Addon launch" + ex.ToString());
        }
    }
    /// <summary>
    /// Returns false in two cases: the helper instance is null, or IsCRMConfigured throws.
    /// Otherwise it returns the helper's own answer.
    /// </summary>
    internal static bool IsCrmConfigured()
    {
        try
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("CRM AddOn launch for IsCRMConfigured is now in Features "
                + "Interop.Executing IsCRMConfigured");

            SetUp.ViewModel.CRMAddOnIntegrationHelper instance = SetUp.ViewModel.CRMAddOnIntegrationHelper.Instance;
            bool isCRMConfigured = false;

            if ((((object)(instance)) != ((null))))
            {
                isCRMConfigured = instance.IsCRMConfigured();
            };
            return isCRMConfigured;
        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in CRM Addon launch IsCRMConfigured method" + ex.ToString());
        };
        return false;
    }
    /// <summary>
    /// Uses a static helper method, so no instance check is needed. An exception yields false, the
    /// same as a disabled kill switch.
    /// </summary>
    internal static bool IsCrmKillSwitchEnabled()
    {
        try
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("CRM AddOn launch for getKillSwitchStatus is now in Features Interop."
                + "Executing IsKillSwitchEnabled");

            return SetUp.ViewModel.CRMAddOnIntegrationHelper.iskillswitchEnabled();
        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in CRM Addon launch IsKillSwitchEnabled method" + ex.ToString());
        };
        return false;
    }

    /// <summary>
    /// Calls resetCRMStatus only on a non-null helper instance. Failures are logged and the method
    /// returns normally.
    /// </summary>
    internal static void ResetCrmStatusInterop()
    {
        try
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("CRM AddOn launch for resetCRMStatus is now in Features "
                + "Interop for reseting.");

            SetUp.ViewModel.CRMAddOnIntegrationHelper resetinstance = SetUp.ViewModel.CRMAddOnIntegrationHelper.Instance;

            if ((((object)(resetinstance)) != ((null))))
            {
                resetinstance.resetCRMStatus();
            };
        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in CRM Addon launch resetCRMStatus method" + ex.ToString());
        }
    }

    /// <summary>
    /// Has an empty body, so releasing a CRMAddOnLaunch frees nothing here.
    /// </summary>
    internal static void ReleaseCrmAddOn(CRMAddOnLaunch* self)
    {
    }
    internal static PayLiabilityReminderSync* ForwardPayLiabilityReminderSync(PayLiabilityReminderSync* self, PayLiabilityReminderSync* source)
    {
        return self;
    }
    internal static PayLiabilityReminderSync* ReturnPayLiabilityReminderSync(PayLiabilityReminderSync* self, PayLiabilityReminderSync* source)
    {
        return self;
    }

    /// <summary>
    /// Copies the first 8 bytes of source into self, so both objects then hold the same stored
    /// pointer. Only the pointer value is copied, not what it points to.
    /// </summary>
    internal static QBBrowserInterop* CopyQBBrowserInterop(QBBrowserInterop* self, QBBrowserInterop* source)
    {
        (*((long*)(self))) = ((long)((*((long*)(source)))));
        return self;
    }
    internal static QBBrowserODHydrationInterop* ForwardQBBrowserODHydration(QBBrowserODHydrationInterop* self, QBBrowserODHydrationInterop* source)
    {
        return self;
    }
    internal static QBBrowserODHydrationInterop* ReturnQBBrowserODHydration(QBBrowserODHydrationInterop* self, QBBrowserODHydrationInterop* source)
    {
        return self;
    }
    ////QBBrowserInterop  -- QB Browser
    internal static bool LaunchBrowserModalCallOut(sbyte* param, sbyte* refRect)
    {
        try
        {
            string stringeURL = new string(param);
            string stringrefRect = new string(refRect);
            FenriVex.Browser.QBBrowser browser = new FenriVex.Browser.QBBrowser();
            FenriVex.Browser.QBBrowser.Instance.LaunchAsModalCallOut(stringeURL, stringrefRect);
            return true;
        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::LaunchBrowserAsModalCallOut" + ex.ToString());
        }
        return false;
    }

    /// <summary>
    /// Builds the instance id string and asks QBBrowser.Instance to dispose that user control.
    /// Errors are only logged, and the void return gives the caller no sign of failure.
    /// </summary>
    internal static void DisposeBrowserUserControl(sbyte* browserInstanceIdParam)
    {
        try
        {
            string browserinstanceId = new string(browserInstanceIdParam);
            FenriVex.Browser.QBBrowser browser = new FenriVex.Browser.QBBrowser();
            FenriVex.Browser.QBBrowser.Instance.DisposeUserControl(browserinstanceId);
        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::DisposeUserControl" + ex.ToString());
        }
    }

    /// <summary>
    /// Runs jsScript in the browser named by browserInstanceId and discards any result.
    /// EvaluateBrowserScript is the variant that returns a value.
    /// </summary>
    internal static void ExecuteBrowserJavaScript(sbyte* browserInstanceId, sbyte* jsScript)
    {
        try
        {
            string stringBrowserIntanceId = new string(browserInstanceId);
            string stringJS = new string(jsScript);
            FenriVex.Browser.QBBrowser browser = new FenriVex.Browser.QBBrowser();
            FenriVex.Browser.QBBrowser.Instance.ExecuteJavaScript(stringBrowserIntanceId, stringJS);

        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::InvokeJavaScript" + ex.ToString());
        }
    }



    /// <summary>
    /// Same true/false contract as LaunchBrowserModalCallOut, but opens a modal window from a URL
    /// alone.
    /// </summary>
    internal static bool LaunchBrowserModalWindow(sbyte* browserparam)
    {
        try
        {
            string strURL = new string(browserparam);
            FenriVex.Browser.QBBrowser browser = new FenriVex.Browser.QBBrowser();
            FenriVex.Browser.QBBrowser.Instance.LaunchAsModalWindow(strURL);
            return true;

        }
        catch (Exception e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::LaunchBrowserAsModal" + e.ToString());
        }
        return false;
    }


    /// <summary>
    /// Returns EvaluateJavaScript's result passed through gss as a char pointer. It returns null
    /// when an exception was caught, so native callers must check for null before reading.
    /// </summary>
    internal static char* EvaluateBrowserScript(sbyte* browserInstanceId, sbyte* jsScript)
    {
        try
        {
            string stringBrowserIntanceId = new string(browserInstanceId);
            string stringJS = new string(jsScript);
            FenriVex.Browser.QBBrowser browser = new FenriVex.Browser.QBBrowser();
            return (gss(((FenriVex.Browser.QBBrowser.Instance.EvaluateJavaScript(stringBrowserIntanceId, stringJS))))
                );

        }
        catch (Exception e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::CanClose" + e.ToString());
        }
        return null;
    }

    /// <summary>
    /// Returns OnPreClose's answer for the given browser instance. If that call throws, true is
    /// returned, so an error looks the same as a true result.
    /// </summary>
    internal static bool PreCloseBrowser(sbyte* browserInstanceId)
    {
        try
        {
            string stringBrowserIntanceId = new string(browserInstanceId);
            FenriVex.Browser.QBBrowser browser = new FenriVex.Browser.QBBrowser();
            return FenriVex.Browser.QBBrowser.Instance.OnPreClose(stringBrowserIntanceId);

        }
        catch (Exception e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::PreClose" + e.ToString());
        }
        return true;
    }

    /// <summary>
    /// Stores the flag in the static field aoc; IsBrowserRunning reads it back.
    /// </summary>
    internal static void SetBrowserRunning(bool isRunning)
    {
        aoc = isRunning;
    }
    internal static bool IsBrowserRunning()
    {
        return aoc;
    }

    /// <summary>
    /// Asks a newly constructed QBBrowser for IsAppshellV2Enabled. An exception makes the method
    /// return true, so a failure reports the feature as enabled.
    /// </summary>
    internal static bool IsAppshellV2Enabled2()
    {
        try
        {
            return (new FenriVex.Browser.QBBrowser()).IsAppshellV2Enabled();

        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::GetAppShellV2KillSwitch" + ex.ToString());
        }
        return true;
    }

    /// <summary>
    /// Calls InitializeFenriVexBrowserPlatform on a newly constructed QBBrowser rather than on
    /// QBBrowser.Instance. Exceptions are logged and not rethrown.
    /// </summary>
    internal static void InitializeBrowserPlatform()
    {
        try
        {
            (new FenriVex.Browser.QBBrowser()).InitializeFenriVexBrowserPlatform();

        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::InitializeFenriVexBrowserPlatform" + ex.ToString());
        }
    }

    /// <summary>
    /// Shuts the browser down through QBBrowser.Instance. As with the other browser calls, an
    /// exception is logged and not rethrown.
    /// </summary>
    internal static void ShutdownBrowserInterop()
    {
        try
        {
            FenriVex.Browser.QBBrowser qbBrowser = new FenriVex.Browser.QBBrowser();
            FenriVex.Browser.QBBrowser.Instance.ShutdownBrowser();

        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in QBBrowserInterop::ShutdownBrowser" + ex.ToString());
        }
    }

    /// <summary>
    /// Clears the browser cache through QBBrowser.Instance, with the same catch-and-log handling.
    /// </summary>
    internal static void ClearBrowserCache()
    {
        try
        {
            FenriVex.Browser.QBBrowser qbBrowser = new FenriVex.Browser.QBBrowser();
            FenriVex.Browser.QBBrowser.Instance.ClearCache();

        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in QBBrowserInterop::ShutdownBrowser" + ex.ToString());
        }
    }


    /// <summary>
    /// Shared body for DoHydration and DoHydrationAsync. It converts the three byte strings and
    /// casts messageType straight to MessageType. It then calls doQBDTODHydrationAsync when isAsync
    /// is true, or doQBDTODHydration otherwise. C# allows any int in that cast, so the native
    /// caller's numbering must match the enum members.
    /// </summary>
    internal static void DoHydrationInternal(sbyte* kpszfromBrowserInstanceId, sbyte* kpsztoBrowserInstanceId, int messageType, sbyte* kpszmessage, bool isAsync)
    {
        try
        {
            FenriVex.Browser.MessageType eMessageType = (FenriVex.Browser.MessageType)messageType;
            FenriVex.Browser.QBBrowser qbBrowser = new FenriVex.Browser.QBBrowser();
            string fromBrowserInstanceId = new string(kpszfromBrowserInstanceId);
            string toBrowserInstanceId = new string(kpsztoBrowserInstanceId);
            string messageObject = new string(kpszmessage);

            if (isAsync)
            {
                FenriVex.Browser.QBBrowser.Instance.doQBDTODHydrationAsync(fromBrowserInstanceId, toBrowserInstanceId, (FenriVex.Browser.MessageType)messageType, messageObject);
            }
            else
            {
                FenriVex.Browser.QBBrowser.Instance.doQBDTODHydration(fromBrowserInstanceId, toBrowserInstanceId, (FenriVex.Browser.MessageType)messageType, messageObject);
            }
        }
        catch (Exception ex)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in QBBrowserODHydrationInterop::doQBDTODHydrationInternal" + ex.ToString());
        }

    }
    /// <summary>
    /// Synchronous entry point: runs DoHydrationInternal with isAsync false.
    /// </summary>
    internal static void DoHydration(sbyte* kpszfromBrowserInstanceId, sbyte* kpsztoBrowserInstanceId, int messageType, sbyte* kpszmessage)
    {
        DoHydrationInternal(kpszfromBrowserInstanceId, kpsztoBrowserInstanceId, messageType, kpszmessage, false);
    }

    /// <summary>
    /// Asynchronous entry point: isAsync true routes the message to doQBDTODHydrationAsync.
    /// </summary>
    internal static void DoHydrationAsync(sbyte* kpszfromBrowserInstanceId, sbyte* kpsztoBrowserInstanceId, int messageType, sbyte* kpszmessage)
    {
        DoHydrationInternal(kpszfromBrowserInstanceId, kpsztoBrowserInstanceId, messageType, kpszmessage, true);
    }

    internal static AltVendorInterop* ForwardAltVendor(AltVendorInterop* self, AltVendorInterop* source)
    {
        return self;
    }
    internal static AltVendorInterop* ReturnAltVendor(AltVendorInterop* self, AltVendorInterop* source)
    {
        return self;
    }
    internal static AltVendorInterop* PassAltVendor(AltVendorInterop* self)
    {
        return self;
    }
    /// <summary>
    /// Wraps the native parent window in an IntPtr and opens the alternate-vendor selection window
    /// for the item. The record numbers pass through unchanged. On failure only e.Message is
    /// logged, not the stack trace.
    /// </summary>
    internal static void LaunchAlternateVendorSelection(HWND__* parent, int itemRecNum, sbyte* itemName, sbyte* itemDesc, int prefVendRecNum)
    {
        try
        {
            IntPtr parentHandle = new IntPtr(parent);
            AlternateVendor.AlternateVendorManager.LaunchAlternateVendorSelectionWindow(parentHandle, itemRecNum, new string(itemName), new string(itemDesc), prefVendRecNum);
        }
        catch (Exception e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in LaunchAVSelectionWindow function: " + e.Message);
        }
    }

    /// <summary>
    /// Stores the wrapper pointer itself, not what it points to, in self's first 8 bytes. This
    /// links the collection to its DocItemCollectionWrapper.
    /// </summary>
    internal static DocItemCollection* BindDocItemCollection(DocItemCollection* self, DocItemCollectionWrapper* pWrapper)
    {
        (*((long*)(self))) = ((long)(pWrapper));
        return self;
    }
    /// <summary>
    /// Reads the first 8 bytes of the AttachDialogViewModel as a DocItemCollection pointer.
    /// DisposeDocItemCollection reads the same slot.
    /// </summary>
    internal static DocItemCollection* GetDocItemCollection(AttachDialogViewModel* self)
    {
        return ((DocItemCollection*)((*((long*)(self)))));
    }
    /// <summary>
    /// Reads the DocItemWrapper pointer stored at the start of a DocItem.
    /// </summary>
    internal static DocItemWrapper* GetDocItemWrapper(DocItem* self)
    {
        return ((DocItemWrapper*)((*((long*)(self)))));
    }

    /// <summary>
    /// Payment-side twin of BindDocItemCollection: it stores the wrapper pointer in self's first
    /// slot.
    /// </summary>
    internal static PaymentItemCollection* BindPaymentItemCollection(PaymentItemCollection* self, PaymentItemCollectionWrapper* pWrapper)
    {
        (*((long*)(self))) = ((long)(pWrapper));
        return self;
    }
    /// <summary>
    /// Reads the PaymentItemCollection pointer held at the start of a PaymentCenterViewModel.
    /// </summary>
    internal static PaymentItemCollection* GetPaymentItemCollection(PaymentCenterViewModel* self)
    {
        return ((PaymentItemCollection*)((*((long*)(self)))));
    }

    internal static SetUpTasksViewModel* ForwardSetUpTasksViewModel(SetUpTasksViewModel* self, SetUpTasksViewModel* source)
    {
        return self;
    }

    /// <summary>
    /// Same first-slot read, here for the QBTransactionWrapper linked to a QBTransaction.
    /// </summary>
    internal static QBTransactionWrapper* GetQBTransactionWrapper(QBTransaction* self)
    {
        return ((QBTransactionWrapper*)((*((long*)(self)))));
    }
    internal static QBCalendarViewModel* ForwardQBCalendarViewModel(QBCalendarViewModel* self, QBCalendarViewModel* source)
    {
        return self;
    }
    internal static ToDoCenterViewModel* ForwardToDoCenterViewModel(ToDoCenterViewModel* self, ToDoCenterViewModel* source)
    {
        return self;
    }
    internal static ToDoCenterViewModelEventWrapper* ForwardToDoCenterEventWrapper(ToDoCenterViewModelEventWrapper* self, ToDoCenterViewModelEventWrapper* source)
    {
        return self;
    }
    internal static ToDoCenterViewModelEventWrapper* ReturnToDoCenterEventWrapper(ToDoCenterViewModelEventWrapper* self, ToDoCenterViewModelEventWrapper* source)
    {
        return self;
    }
    internal static TransactionLeftPaneViewModel* ForwardTransactionLeftPane(TransactionLeftPaneViewModel* self, TransactionLeftPaneViewModel* source)
    {
        return self;
    }
    /// <summary>
    /// Returns the window handle stored in the control's first 8 bytes.
    /// </summary>
    internal static HWND__* GetFormNavBarHandle(QBFormNavBarControl* self)
    {
        return ((HWND__*)((*((long*)(self)))));
    }
    /// <summary>
    /// Copies the stored handle from source to self, so both controls then refer to the same
    /// window.
    /// </summary>
    internal static QBFormNavBarControl* CopyQBFormNavBarControl(QBFormNavBarControl* self, QBFormNavBarControl* source)
    {
        (*((long*)(self))) = ((long)((*((long*)(source)))));
        return self;
    }
    internal static ReceivePaymentWindowViewModel* ForwardReceivePaymentWindow(ReceivePaymentWindowViewModel* self, ReceivePaymentWindowViewModel* source)
    {
        return self;
    }
    /// <summary>
    /// Allocates a GCHandle in the wrapper's first slot through AllocDocItemListHandle. The
    /// handle's target stays null until SetDocItemListHandle attaches a list.
    /// </summary>
    internal static DocItemCollectionWrapper* InitializeDocItemCollectionWrapper(DocItemCollectionWrapper* self)
    {
        AllocDocItemListHandle((DocItemListHandle*)self);
        return self;
    }
    /// <summary>
    /// Reads the DocItemCollection pointer from the view model's first slot. When it is non-null,
    /// runs DeleteDocItemCollection on it and then frees its memory with delete.
    /// </summary>
    internal static void DisposeDocItemCollection(AttachDialogViewModel* self)
    {
        DocItemCollection* collection = ((DocItemCollection*)((*((long*)(self)))));
        if ((((void*)(collection)) != ((null))))
        {
            {
                DeleteDocItemCollection(collection);
                delete(((void*)(collection)), 8);
            };
        };
    }
    /// <summary>
    /// Always runs DeleteDocItemCollection, then frees self only when bit 0 of flags is set. With
    /// flags 1 the memory is released and the returned pointer must not be used. With flags 0 the
    /// object is cleaned up but its storage stays with the caller.
    /// </summary>
    internal static void* DestroyDocItemCollection(DocItemCollection* self, uint flags)
    {
        DeleteDocItemCollection(self);
        if ((((((uint)(flags))) & ((uint)(1)))) != ((uint)(0)))
        {
            {
                delete(((void*)(self)), 8);
            };
        };
        return ((void*)(self));
    }

    /// <summary>
    /// Ignores self and sets PermissionToAddDocs on the AttachDialogViewModel.Instance singleton.
    /// </summary>
    internal static void SetPermissionToAddDocs(AttachDialogViewModel* self, bool aValue)
    {
        DocCenterUI.ViewModel.AttachDialogViewModel.Instance.PermissionToAddDocs = aValue;
    }
    /// <summary>
    /// Follows the pointer in the wrapper's first slot to the events wrapper, frees the GCHandle
    /// held there, then deletes that object. A zero slot skips both steps.
    /// </summary>
    internal static void DisposeAttachDialogEventWrapper(AttachDialogViewModelEventWrapper* self)
    {
        AttachDialogViewModelEventsWrapper* wrapper = ((AttachDialogViewModelEventsWrapper*)((*((long*)(self)))));
        if ((((void*)(wrapper)) != ((null))))
        {
            {
                FreeAttachDialogEventHandle((AttachDialogEventHandle*)wrapper);
                delete(((void*)(wrapper)), 8);
            };
        };
    }
    /// <summary>
    /// Same flags rule as DestroyDocItemCollection: the handle is always freed, but the memory only
    /// when bit 0 is set.
    /// </summary>
    internal static void* DestroyAttachDialogEventWrapper(AttachDialogViewModelEventsWrapper* self, uint flags)
    {
        FreeAttachDialogEventHandle((AttachDialogEventHandle*)self);
        if ((((((uint)(flags))) & ((uint)(1)))) != ((uint)(0)))
        {
            {
                delete(((void*)(self)), 8);
            };
        };
        return ((void*)(self));
    }
    /// <summary>
    /// Frees the handle but not the object's memory.
    /// </summary>
    internal static void ReleaseAttachDialogEventWrapper(AttachDialogViewModelEventsWrapper* self)
    {
        FreeAttachDialogEventHandle((AttachDialogEventHandle*)self);
    }
    /// <summary>
    /// Replaces the target of the GCHandle whose value sits in self's first slot. The slot must
    /// already hold a handle from AllocAttachDialogEventHandle, because a zero value cannot be
    /// converted to a GCHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static AttachDialogEventHandle* SetAttachDialogEventHandler(AttachDialogEventHandle* self, AttachDialogViewModelEvents target)
    {
        IntPtr strptrInstanceHandle = new IntPtr((*((long*)(self))));
        System.Runtime.InteropServices.GCHandle instanceHandle = ((System.Runtime.InteropServices.GCHandle)(strptrInstanceHandle));
        instanceHandle.Target = target;
        return self;
    }
    /// <summary>
    /// Frees the GCHandle in self's first slot and then zeroes the slot. Each
    /// AllocAttachDialogEventHandle call needs exactly one matching free.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeAttachDialogEventHandle(AttachDialogEventHandle* self)
    {
        IntPtr strptrInstanceHandle = new IntPtr((*((long*)(self))));
        System.Runtime.InteropServices.GCHandle instanceHandle = ((System.Runtime.InteropServices.GCHandle)(strptrInstanceHandle));
        instanceHandle.Free();
        (*((long*)(self))) = ((long)(((void*)(null)))); 
    }
    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its value in self's first slot, so
    /// the slot holds a handle before any handler is set. Whatever the slot held before is
    /// overwritten.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static AttachDialogEventHandle* AllocAttachDialogEventHandle(AttachDialogEventHandle* self)
    {
        IntPtr strptrInstanceHandle = ((IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((AttachDialogViewModelEvents)(null)))));
        (*((long*)(self))) = ((long)(strptrInstanceHandle.ToPointer()));
        return self;
    }
    /// <summary>
    /// Same pattern as SetAttachDialogEventHandler, here for the IList of DocItem.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static DocItemListHandle* SetDocItemListHandle(DocItemListHandle* self, System.Collections.Generic.IList<DocCenterUI.ViewModel.DocItem> target)
    {
        IntPtr strptrInstanceHandle = new IntPtr((*((long*)(self))));
        System.Runtime.InteropServices.GCHandle instanceHandle = ((System.Runtime.InteropServices.GCHandle)(strptrInstanceHandle));
        instanceHandle.Target = target;
        return self;
    }
    /// <summary>
    /// Frees the list handle and zeroes the slot, matching FreeAttachDialogEventHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeDocItemListHandle(DocItemListHandle* self)
    {
        IntPtr strptrInstanceHandle = new IntPtr((*((long*)(self))));
        System.Runtime.InteropServices.GCHandle instanceHandle = ((System.Runtime.InteropServices.GCHandle)(strptrInstanceHandle));
        instanceHandle.Free();
        (*((long*)(self))) = ((long)(((void*)(null)))); 
    }
    /// <summary>
    /// Creates the list handle with no target; InitializeDocItemCollectionWrapper calls it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static DocItemListHandle* AllocDocItemListHandle(DocItemListHandle* self)
    {
        IntPtr strptrInstanceHandle = ((IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((System.Collections.Generic.IList<DocCenterUI.ViewModel.DocItem>)(null)))));
        (*((long*)(self))) = ((long)(strptrInstanceHandle.ToPointer()));
        return self;
    }
    internal static AttachDialogWindow* ForwardAttachDialogWindow(AttachDialogWindow* self, AttachDialogWindow* source)
    {
        return self;
    }
    internal static AttachDialogWindow* ReturnAttachDialogWindow(AttachDialogWindow* self, AttachDialogWindow* source)
    {
        return self;
    }
    internal static AttachDialogWindow* PassAttachDialogWindow(AttachDialogWindow* self)
    {
        return self;
    }
    /// <summary>
    /// Returns the static aqy cast to a window handle.
    /// </summary>
    internal static HWND__* GetDocWindowHandle()
    {
        return ((HWND__*)(aqy));
    }
    /// <summary>
    /// Window hook. Message 2 runs AttachDialogClosedCleanUp. For any other message, aqx is loaded
    /// from GetDocWindowsHapIdMessage while it is zero. When msg equals aqx, the hap id from
    /// AttachDialogViewModel.Instance is copied into the buffer at lParam. The hook always returns
    /// IntPtr.Zero and leaves handled untouched.
    /// </summary>
    internal static IntPtr HandleDocWindowMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (((uint)(msg)) != 2)
        {
            {
                // Zero marks aqx as not yet fetched. If GetDocWindowsHapIdMessage itself returns
                // zero, the lookup repeats on every message.
                if (((uint)(aqx)) == 0)
                {
                    {
                        aqx = ((uint)(GetDocWindowsHapIdMessage()));
                    };
                };
                if (((uint)(aqx)) == ((uint)(msg)))
                {
                    {
                        string hapId = DocCenterUI.ViewModel.AttachDialogViewModel.Instance.GetHapID();
                        // A null or empty hap id writes nothing to the buffer.
                        if (!string.IsNullOrEmpty(hapId))
                        {
                            {
                                // Copies hapId.Length UTF-16 chars and no terminating zero. For
                                // "A12" that is 3 chars, or 6 bytes, so the buffer at lParam must
                                // be at least that large. Any terminator must come from the
                                // buffer's existing contents.
                                System.Runtime.InteropServices.Marshal.Copy(hapId.ToCharArray(), 0, lParam, hapId.Length);
                            };
                        };
                    };
                };
            };
        }
        else
        {
            {
                AttachDialogClosedCleanUp();
            };
        };
        return ((System.IntPtr.Zero));
    }
    internal static BatchDeleteTransactionViewModel* ForwardBatchDeleteViewModel(BatchDeleteTransactionViewModel* self, BatchDeleteTransactionViewModel* source)
    {
        return self;
    }

    /// <summary>
    /// Links the all-income collection to its wrapper by storing the wrapper pointer in its first 8
    /// bytes.
    /// </summary>
    internal static QBAllIncomeTransactionCollection* BindAllIncomeTransactionCollection(QBAllIncomeTransactionCollection* self, QBAllIncomeTransactionCollectionWrapper* pWrapper)
    {
        (*((long*)(self))) = ((long)(pWrapper));
        return self;
    }

    internal static BatchDeleteTransactionViewModel* PassBatchDeleteViewModel(BatchDeleteTransactionViewModel* self)
    {
        return self;
    }
    /// <summary>
    /// Has an empty body, so releasing the view model frees nothing here.
    /// </summary>
    internal static void ReleaseBatchDeleteViewModel(BatchDeleteTransactionViewModel* self)
    {
    }
    /// <summary>
    /// Stores the XML on the QBBDTViewModel singleton. self is not used, as with the other
    /// batch-delete setters and queries below.
    /// </summary>
    internal static void SetBatchDeleteMoneyBarXml(BatchDeleteTransactionViewModel* self, char* batchDeleteTransactionXML)
    {
        BDTUI.ViewModel.QBBDTViewModel.Instance.MoneyBarXML = new string(batchDeleteTransactionXML);
    }
    internal static void SetBatchDeleteAllEntityXml(BatchDeleteTransactionViewModel* self, char* allEntityXml)
    {
        BDTUI.ViewModel.QBBDTViewModel.Instance.AllEntityNameXML = new string(allEntityXml);
    }
    /// <summary>
    /// This and the next two queries forward to the same singleton with no try block, so an
    /// exception propagates to the caller.
    /// </summary>
    internal static bool IsBatchDeleteEstimatePanelClosed(BatchDeleteTransactionViewModel* self)
    {
        return BDTUI.ViewModel.QBBDTViewModel.Instance.IsEstimateUIPanelClosed();
    }
    
    internal static bool IsBatchDeleteSoPanelClosed(BatchDeleteTransactionViewModel* self)
    {
        return BDTUI.ViewModel.QBBDTViewModel.Instance.IsSoPanelClosed();
    }
    
    internal static bool IsBatchDeleteTimeExpenseClosed(BatchDeleteTransactionViewModel* self)
    {
        return BDTUI.ViewModel.QBBDTViewModel.Instance.IsTimeAndExpenseClosed();
    }
    /// <summary>
    /// Writes to QBExpenseTrackerViewModal.Instance rather than the batch-delete view model,
    /// although it takes a BatchDeleteTransactionViewModel pointer.
    /// </summary>
    internal static void SetExpenseTrackerMoneyBarXml(BatchDeleteTransactionViewModel* self, char* moneybarXML)
    {
        QBExpenseTracker.ViewModel.QBExpenseTrackerViewModal.Instance.MoneyBarXML = new string(moneybarXML);
    }

    /// <summary>
    /// Same dispose sequence as DisposeAttachDialogEventWrapper, for the batch-delete event
    /// wrapper.
    /// </summary>
    internal static void DisposeBatchDeleteEventWrapper(QBBatchDeleteTransactionModelEventWrapper* self)
    {
        QBBatchDeleteTransactionViewModelEventWrapper* wrapper = ((QBBatchDeleteTransactionViewModelEventWrapper*)((*((long*)(self)))));
        if ((((void*)(wrapper)) != ((null))))
        {
            {
                FreeBatchDeleteEventHandle((BatchDeleteEventHandle*)wrapper);
                delete(((void*)(wrapper)), 8);
            };
        };
    }
    /// <summary>
    /// Bit 0 of flags decides whether the memory is freed after the handle; the handle is always
    /// freed.
    /// </summary>
    internal static void* DestroyBatchDeleteEventWrapper(QBBatchDeleteTransactionViewModelEventWrapper* self, uint flags)
    {
        FreeBatchDeleteEventHandle((BatchDeleteEventHandle*)self);
        if ((((((uint)(flags))) & ((uint)(1)))) != ((uint)(0)))
        {
            {
                delete(((void*)(self)), 8);
            };
        };
        return ((void*)(self));
    }
    internal static void ReleaseBatchDeleteEventWrapper(QBBatchDeleteTransactionViewModelEventWrapper* self)
    {
        FreeBatchDeleteEventHandle((BatchDeleteEventHandle*)self);
    }
    /// <summary>
    /// Static call on WPFEntityLoaderBDT; the view model pointer is ignored.
    /// </summary>
    internal static void RefreshBatchDeleteLinkedCache(BatchDeleteTransactionViewModel* self)
    {
        WPFTransactionsCommon.DataAccess.WPFEntityLoaderFactory.WPFEntityLoaderBDT.RefreshCacheListOnLinkedTransChange();
    }
    /// <summary>
    /// Passes txnId to DeleteTxnEntity unchanged.
    /// </summary>
    internal static void DeleteBatchDeleteTxnEntity(BatchDeleteTransactionViewModel* self, int txnId)
    {
        WPFTransactionsCommon.DataAccess.WPFEntityLoaderFactory.WPFEntityLoaderBDT.DeleteTxnEntity(txnId);
    }
    /// <summary>
    /// AddUpdateDeleteName receives only type and operation. The name XML reaches the view model
    /// only through the AddUpdateDeleteNameXml property, which is set first.
    /// </summary>
    internal static void AddUpdateDeleteBatchName(BatchDeleteTransactionViewModel* self, int type, char* nameXML, int operation)
    {
        BDTUI.ViewModel.QBBDTViewModel.Instance.AddUpdateDeleteNameXml = new string(nameXML);
        BDTUI.ViewModel.QBBDTViewModel.Instance.AddUpdateDeleteName(type, operation);
    }
    internal static void ClearBatchDeleteTimeExpenseData(BatchDeleteTransactionViewModel* self)
    {
        BDTUI.ViewModel.QBBDTViewModel.Instance.ClearTimeAndExpenseDatainIncomeTracker();
    }
    
    /// <summary>
    /// Releases the batch-delete entity loader through WPFEntityLoaderFactory; the view model
    /// pointer is unused.
    /// </summary>
    internal static void ReleaseBatchDeleteEntityLoader(BatchDeleteTransactionViewModel* self)
    {
        WPFTransactionsCommon.DataAccess.WPFEntityLoaderFactory.ReleaseBDTEntityLoader();
    }
    /// <summary>
    /// Casts the target of the GCHandle in self's first slot to WPFTransactionEntity. A null target
    /// yields null, and a target of another type throws InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static WPFTransactionsCommon.Model.WPFTransactionEntity GetWpfTransactionEntity(BatchDeleteEntityHandle* self)
    {
        IntPtr strptrInstanceHandle = new IntPtr((*((long*)(self))));
        System.Runtime.InteropServices.GCHandle instanceHandle = ((System.Runtime.InteropServices.GCHandle)(strptrInstanceHandle));
        return ((WPFTransactionsCommon.Model.WPFTransactionEntity)(instanceHandle.Target));
    }
    /// <summary>
    /// Same target-replacing pattern as SetAttachDialogEventHandler, for batch-delete events.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static BatchDeleteEventHandle* SetBatchDeleteEventHandler(BatchDeleteEventHandle* self, QBBatchDeleteTransactionViewModelEvent target)
    {
        IntPtr strptrInstanceHandle = new IntPtr((*((long*)(self))));
        System.Runtime.InteropServices.GCHandle instanceHandle = ((System.Runtime.InteropServices.GCHandle)(strptrInstanceHandle));
        instanceHandle.Target = target;
        return self;
    }
    /// <summary>
    /// Frees the batch-delete event handle and zeroes the slot, so each allocation pairs with
    /// exactly one free.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeBatchDeleteEventHandle(BatchDeleteEventHandle* self)
    {
        IntPtr strptrInstanceHandle = new IntPtr((*((long*)(self))));
        System.Runtime.InteropServices.GCHandle instanceHandle = ((System.Runtime.InteropServices.GCHandle)(strptrInstanceHandle));
        instanceHandle.Free();
        (*((long*)(self))) = ((long)(((void*)(null)))); 
    }
    /// <summary>
    /// Creates the batch-delete event handle with a null target, ready for
    /// SetBatchDeleteEventHandler.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static BatchDeleteEventHandle* AllocBatchDeleteEventHandle(BatchDeleteEventHandle* self)
    {
        IntPtr strptrInstanceHandle = ((IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((QBBatchDeleteTransactionViewModelEvent)(null)))));
        (*((long*)(self))) = ((long)(strptrInstanceHandle.ToPointer()));
        return self;
    }
    /// <summary>
    /// Reads the window handle stored at the start of the native window object.
    /// </summary>
    internal static HWND__* GetBatchDeleteWindowHandle(BatchDeleteTransactionWindow* self)
    {
        return ((HWND__*)((*((long*)(self)))));
    }
    /// <summary>
    /// Copies source's stored handle into self, so both then name the same window.
    /// </summary>
    internal static BatchDeleteTransactionWindow* CopyBatchDeleteWindow(BatchDeleteTransactionWindow* self, BatchDeleteTransactionWindow* source)
    {
        (*((long*)(self))) = ((long)((*((long*)(source)))));
        return self;
    }
    internal static BatchDeleteTransactionWindow* PassBatchDeleteWindow(BatchDeleteTransactionWindow* self)
    {
        return self;
    }
    /// <summary>
    /// Creates the summary dialog, sets its owner to the native parent, loads the result XML,
    /// applies width and height and shows the dialog modally. ShowDialog blocks until the dialog
    /// closes, and the method then returns the parent handle it was given.
    /// </summary>
    internal static HWND__* ShowDeleteVoidSummaryDialog(HWND__* parent, int x, int y, int width, int height, sbyte* message)
    {
        BDTUI.QBBDTDeleteVoidSummary deleteSummary = new BDTUI.QBBDTDeleteVoidSummary();
        System.Windows.Interop.WindowInteropHelper hwndHelper = new System.Windows.Interop.WindowInteropHelper(deleteSummary);
        IntPtr hWndParent = new IntPtr(parent);
        // The owner is set through WindowInteropHelper, which lets a native window own the WPF
        // dialog.
        hwndHelper.Owner = hWndParent;

        if (deleteSummary != null)
        {
            deleteSummary.DeleteVoidResultXML = new string(message);

            IntPtr parentHandle = new IntPtr(parent);
            deleteSummary.QBParent = parentHandle;
            deleteSummary.Width = width;
            deleteSummary.Height = height;
            deleteSummary.ShowDialog();
        }
        return ((HWND__*)parent);
    }

    internal static void FocusBatchDeleteMainGrid()
    {
        BDTUI.Model.QBBDTDataRepository.Instance.SetFocusOnMainGrid();
    }
    /// <summary>
    /// Creates a QB2WPFBridge child at the given position inside the native parent and sets the
    /// repository's QBParent before QBBDTView is constructed. It then shows the view in the bridge
    /// and sets asl to true, which IsBatchDeleteRunning then reports. It returns the bridge's host
    /// window, not the parent.
    /// </summary>
    internal static HWND__* ShowBatchDeleteWindow(HWND__* parent, int x, int y, int width, int height)
    {
        IntPtr parentHandle = new IntPtr(parent);
        Intuit.QBWindows.QB2WPFBridge bridgeChild = new Intuit.QBWindows.QB2WPFBridge(parentHandle, x, y, width, height);
        
        IntPtr parentHandle1 = new IntPtr(parent);
        BDTUI.Model.QBBDTDataRepository.Instance.QBParent = parentHandle1;
        bridgeChild.Show(new BDTUI.QBBDTView());

        asl = true;

        IntPtr wpfHwnd1= bridgeChild.GetHostWnd();
        return (HWND__*)wpfHwnd1.ToPointer();
    }

    /// <summary>
    /// Stores the filter value unchanged in QBBDTDataRepository.Instance.
    /// </summary>
    internal static void SetBatchDeleteDefaultFilter(int defaultFilterValue)
    {
        BDTUI.Model.QBBDTDataRepository.Instance.BatchDeleteTxnFilter = defaultFilterValue;
    }
    /// <summary>
    /// This setter and DisableBillsOnUi each move a repository flag in one direction only, taking
    /// no argument.
    /// </summary>
    internal static void EnableRightClickSelect()
    {
        BDTUI.Model.QBBDTDataRepository.Instance.ShowRightClickSelect = true;
    }
    internal static void DisableBillsOnUi()
    {
        BDTUI.Model.QBBDTDataRepository.Instance.EnableBillsOnUI = false;
    }
    
    /// <summary>
    /// Shares asl with ShowBatchDeleteWindow, which sets it to true; this setter can also set it
    /// false.
    /// </summary>
    internal static void SetBatchDeleteRunning(bool isRunning)
    {
        asl = isRunning;
    }
    internal static bool IsBatchDeleteRunning()
    {
        return asl;
    }

    /// <summary>
    /// Sets the static QBBDTViewState.Restore flag to the given value.
    /// </summary>
    internal static void RestoreBatchDeleteViewState(bool restoreEnable)
    {
        BDTUI.Model.QBBDTViewState.Restore = restoreEnable;
    }

    /// <summary>
    /// Pass-through like the others: returns self and leaves source unread.
    /// </summary>
    internal static CompanyInfoEditViewModel* ForwardCompanyInfoEditViewModel(CompanyInfoEditViewModel* self, CompanyInfoEditViewModel* source)
    {
        return self;
    }
    /// <summary>
    /// Writes status unchanged to CompanyInfoEditModel.Instance; self is ignored.
    /// </summary>
    internal static void SetCompanyInfoFieldValidationStatus(CompanyInfoEditViewModel* self, int status)
    {
        HBUI.Model.CompanyInfoEditModel.Instance.FieldValidationStatus = status;
    }

    /// <summary>
    /// Same singleton write, here for DocumentAttachedState.
    /// </summary>
    internal static void SetCompanyInfoDocumentAttachedState(CompanyInfoEditViewModel* self, int status)
    {
        HBUI.Model.CompanyInfoEditModel.Instance.DocumentAttachedState = status;
    }
}
