/*
 * Bridges native callers to managed objects and views. Native structs carry an 8-byte slot at
 * offset 0 that holds either a raw pointer or the IntPtr form of a GCHandle, and the
 * Alloc/Set/Get/Free helpers turn that slot into the managed event sink, transaction entity or
 * entity list it pins. Entity handles follow a fixed lifecycle: Alloc stores a handle with a null
 * target, Set attaches the object, getters and setters read through Target, and Free releases the
 * handle and zeroes the slot. Other calls pass native strings, window handles and flags to
 * singleton view models, zip helpers and form launchers. Running state lives in static fields
 * shared by the matching setter and getter pairs.
 */
using CrossDlls;
using Intuit.QBWindows;
using LeftNavigationPane.AlertsAndNotifications.Model;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using MiniDocCenter.ViewModel;
using MiniDocCenter.ViewModel.Wrapper;
using QBExpenseTracker.ViewModel;
using QBMoneyBar;
using static QBMoneyBar.DataAccess.QBMoneyBarEntityFactory;
using QBMoneyBar.IProxy;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;

internal partial class Module1
{
  /// <summary>
  /// Reads the GCHandle value from the first 8 bytes of the native handle and returns its target as
  /// a transaction. If the slot is zero, the conversion from IntPtr throws. A target of another
  /// type makes the cast throw.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal unsafe static LeftNavigationPane.AlertsAndNotifications.Model.QBTransaction GetTransactionFromHandle(
    QBTransactionHandle* pManagedObject)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) pManagedObject);
    return (LeftNavigationPane.AlertsAndNotifications.Model.QBTransaction) gcHandle.Target;
  }

  /// <summary>
  /// The window struct's first field is the HWND, so the first 8 bytes are dereferenced and
  /// returned as the handle.
  /// </summary>
  internal unsafe static HWND__* GetLeftNavPaneWindowHandle(
    LeftNavPaneWindow* pLeftNavPaneHost)
  {
    return *(HWND__**) pLeftNavPaneHost;
  }

  /// <summary>
  /// Copies only the first 8 bytes, the HWND slot that GetLeftNavPaneWindowHandle reads, and
  /// returns target so calls can be chained.
  /// </summary>
  internal unsafe static LeftNavPaneWindow* CopyLeftNavPaneWindow(
    LeftNavPaneWindow* target,
    LeftNavPaneWindow* leftNavPaneHost)
  {
    *(long*) target = *(long*) leftNavPaneHost;
    return target;
  }

  internal unsafe static LeftNavPaneWindow* LeftNavPaneWindowSelf(
    LeftNavPaneWindow* pLeftNavPaneHost)
  {
    return pLeftNavPaneHost;
  }

  /// <summary>
  /// Reflectively runs a test entry point from an assembly found by file name, passing the two
  /// native strings plus a boxed 0. Every exception from loading, lookup or invocation is caught
  /// here, so the native caller gets no result either way.
  /// </summary>
  internal unsafe static void RunTestCasesFromDll(
    sbyte* dllName,
    sbyte* mode)
  {
    try
    {
      // Assembly.LoadFrom resolves a relative name like this one against the process's current
      // directory, not necessarily the directory holding this module.
      Type[] types = Assembly.LoadFrom("TestCaseExecutor.dll").GetTypes();
      // Only the first type GetTypes returns is searched. If it has no method of this name, method
      // is null and the Invoke below throws into the empty catch.
      MethodInfo method = types[0].GetMethod("RunTestCasesInQBContext");
      object obj = Activator.CreateInstance(types[0]);
      string dllname = new string(dllName);
      string executionMode = new string(mode);
      // The argument count and order must match the target method's signature, or Invoke throws
      // TargetParameterCountException or ArgumentException, which the catch absorbs.
      object[] parameters = new object[3]
      {
        (object) dllname,
        (object) executionMode,
        (object) 0
      };
      method.Invoke(obj, parameters);
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// s_bDockableWindowStatus is the only state here, shared with IsRunning2. Marshalling as U1
  /// makes the native side pass a one-byte bool.
  /// </summary>
  internal static void SetIsRunning2(
    [MarshalAs(UnmanagedType.U1)] bool isRunning)
  {
    Module1.s_bDockableWindowStatus = isRunning;
  }

  /// <summary>
  /// Returns whatever SetIsRunning2 last stored, or the field's default if it was never called.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsRunning2()
  {
    return Module1.s_bDockableWindowStatus;
  }

  /// <summary>
  /// Has the hook shape used by HwndSource. It always returns IntPtr.Zero and never sets handled,
  /// so every message passes on to the next hook or the default procedure.
  /// </summary>
  internal static IntPtr HandleWindowMessage(
    IntPtr hwnd,
    int msg,
    IntPtr wParam,
    IntPtr lParam,
    ref bool handled)
  {
    return IntPtr.Zero;
  }

  internal unsafe static ManagedCommonHelper* HelperPointerSelf(
    ManagedCommonHelper* helper)
  {
    return helper;
  }

  internal unsafe static ManagedCommonHelper* AssignHelperPointer(
    ManagedCommonHelper* target,
    ManagedCommonHelper* source)
  {
    return target;
  }

  internal unsafe static ManagedCommonHelper* CopyHelperPointer(
    ManagedCommonHelper* target,
    ManagedCommonHelper* source)
  {
    return target;
  }

  /// <summary>
  /// Returns Helper.ExtractZipFile's int result unchanged. If that call throws, the exception is
  /// traced and -1 is returned instead. The helper pointer is not read, and cleanOldFolder is
  /// passed through as an int.
  /// </summary>
  internal unsafe static int ExtractZipArchive(
    ManagedCommonHelper* helper,
    char* archiveFilenameIn,
    char* outFolder,
    int cleanOldFolder)
  {
    int num = 0;
    try
    {
      // new string(char*) reads up to the first NUL. A null pointer gives an empty string rather
      // than throwing, so a null path reaches Helper as "".
      int zipFile = Helper.ExtractZipFile(new string(archiveFilenameIn), new string(outFolder), cleanOldFolder);
      num = zipFile;
    }
    catch (Exception ex)
    {
      TraceMessage.Error("FeaturesInterop ManagedCommonHelper.cpp: Exception occured in ExtractZipFile function. " + ex.ToString());
      num = -1;
    }
    return num;
  }

  /// <summary>
  /// Builds a zip from a source folder with a password, all three arriving as NUL-terminated 8-bit
  /// strings. Returns Helper.CreateZip's result, or false after logging if anything throws.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool CreateZipArchive(
    ManagedCommonHelper* helper,
    sbyte* zipFileFullPath,
    sbyte* toZipSourceFolderPath,
    sbyte* password)
  {
    bool flag;
    try
    {
      // new string(sbyte*) decodes with the system's default ANSI code page. Non-ASCII path
      // characters therefore depend on that code page matching the one the native side used.
      string CSstring1 = new string(zipFileFullPath);
      string CSstring2 = new string(toZipSourceFolderPath);
      string CSstring3 = new string(password);
      flag = Helper.CreateZip(CSstring1, CSstring2, CSstring3);
    }
    catch (Exception ex)
    {
      flag = false;
      TraceMessage.Error("Failed in Creating zip. Error:" + ex.ToString());
    }
    return flag;
  }

  /// <summary>
  /// Forwards the parent window, size and URL to ProxyToQb. There is no try/catch here, so any
  /// exception from the launch propagates to the native caller.
  /// </summary>
  internal unsafe static void LaunchCapitalExplore(
    HWND__* parent,
    int height,
    int width,
    sbyte* URL)
  {
    ProxyToQb.LaunchQBCapitalExplore((IntPtr) parent, height, width, new string(URL));
  }

  /// <summary>
  /// Returns true once ProxyToQb.LaunchPreROA returns without throwing, and false after tracing the
  /// exception otherwise. The two bool flags are forwarded unchanged.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool LaunchPreRoaForm(
    HWND__* parent,
    char* url,
    [MarshalAs(UnmanagedType.U1)] bool showPreROA,
    [MarshalAs(UnmanagedType.U1)] bool isManadotoryWindow)
  {
    try
    {
      ProxyToQb.LaunchPreROA((IntPtr) parent, "", showPreROA, isManadotoryWindow);
      return true;
    }
    catch (Exception ex)
    {
      TraceMessage.Error("ManagedCommonHelper::LaunchPreROAForm - Error in launching QBCapital PreROAForm " + ex.ToString());
    }
    return false;
  }

  /// <summary>
  /// Same success contract as LaunchPreRoaForm: true when LaunchPPPForm returns without throwing,
  /// false after tracing. This one also forwards loanType as a managed string.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool LaunchPppForm(
    HWND__* parent,
    char* url,
    [MarshalAs(UnmanagedType.U1)] bool showPreROA,
    [MarshalAs(UnmanagedType.U1)] bool isManadotoryWindow,
    char* loanType)
  {
    try
    {
      ProxyToQb.LaunchPPPForm((IntPtr) parent, "", showPreROA, isManadotoryWindow, new string(loanType));
      return true;
    }
    catch (Exception ex)
    {
      TraceMessage.Error("ManagedCommonHelper::LaunchPPPForm - Error in launching QBCapital LaunchPPPForm " + ex.ToString());
    }
    return false;
  }

  /// <summary>
  /// The form's height and width are passed straight through, and the proxy's
  /// PaymentReceiptFTUReturnType is returned to the native caller as is.
  /// </summary>
  internal unsafe static PaymentReceiptFTUReturnType LaunchPaymentReceiptFtu(
    HWND__* parent,
    int iFormHeight,
    int iFormWidth)
  {
    return ProxyToQb.LaunchPaymentReceiptFTU((IntPtr) parent, iFormHeight, iFormWidth);
  }

  /// <summary>
  /// The view model struct stores the collection pointer in its first slot. This returns that raw
  /// pointer without checking it or taking ownership.
  /// </summary>
  internal unsafe static DocItemCollection* GetDocItemCollectionPointer(
    MiniDocCenterViewModel* viewModel)
  {
    return *(DocItemCollection**) viewModel;
  }

  /// <summary>
  /// Tears down the collection that the view model's first slot points to. The pointed-to object is
  /// cleaned up first and only then is its 8-byte block freed. A null slot makes this a no-op.
  /// </summary>
  internal unsafe static void ReleaseDocItemCollection(MiniDocCenterViewModel* viewModel)
  {
    DocItemCollection* docItemCollectionPtr = *(DocItemCollection**) viewModel;
    if (docItemCollectionPtr == null)
      return;
    Module1.DeleteDocItemCollection(docItemCollectionPtr);
    // The block is 8 bytes because the collection object holds nothing beyond its single handle
    // slot.
    Module1.delete((void*) docItemCollectionPtr, 8UL);
  }

  internal unsafe static void ReleaseMiniDocEventsWrapper(
    MiniDocCenterViewModelEventWrapper* eventWrapper)
  {
    // The event wrapper struct points to a heap-allocated events wrapper, whose first 8 bytes are
    // the GCHandle slot. That is why the same pointer is cast to MiniDocCenterEventsHandle* below.
    MiniDocCenterViewModelEventsWrapper* centerViewModelEventsWrapperPtr = *(MiniDocCenterViewModelEventsWrapper**) eventWrapper;
    if (centerViewModelEventsWrapperPtr == null)
      return;
    // The handle has to be freed before the block is deleted, because FreeMiniDocEventsHandle
    // reads and zeroes the slot inside that block.
    Module1.FreeMiniDocEventsHandle((MiniDocCenterEventsHandle*) centerViewModelEventsWrapperPtr);
    Module1.delete((void*) centerViewModelEventsWrapperPtr, 8UL);
  }

  /// <summary>
  /// Always frees the GCHandle. Bit 0 of flags decides whether the 8-byte block is also deleted:
  /// flags 1 frees the memory, flags 0 leaves it to the caller. Either way the original pointer is
  /// returned.
  /// </summary>
  internal unsafe static void* DisposeMiniDocEventsWrapper(
    MiniDocCenterViewModelEventsWrapper* wrapper,
    uint flags)
  {
    Module1.FreeMiniDocEventsHandle((MiniDocCenterEventsHandle*) wrapper);
    if (((int) flags & 1) != 0)
      Module1.delete((void*) wrapper, 8UL);
    return (void*) wrapper;
  }

  /// <summary>
  /// Frees only the GCHandle and zeroes its slot. The wrapper's memory stays allocated.
  /// </summary>
  internal unsafe static void FreeMiniDocEventsWrapper(
    MiniDocCenterViewModelEventsWrapper* wrapper)
  {
    Module1.FreeMiniDocEventsHandle((MiniDocCenterEventsHandle*) wrapper);
  }

  /// <summary>
  /// Replaces the target of a handle created earlier by AllocMiniDocEventsHandle. The handle value
  /// itself is unchanged, so native code keeps the same slot contents.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal unsafe static MiniDocCenterEventsHandle* SetMiniDocEventsTarget(
    MiniDocCenterEventsHandle* t0,
    MiniDocCenterViewModelEvents t1)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) t0);
    gcHandle.Target = (object) t1;
    return t0;
  }

  /// <summary>
  /// After Free, the slot is set to 0. A second Free, or any Get or Set on this slot, then converts
  /// a zero IntPtr to GCHandle and throws instead of touching a released handle.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeMiniDocEventsHandle(
    MiniDocCenterEventsHandle* t0)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) t0);
    gcHandle.Free();
    *(long*) t0 = 0L;
  }

  /// <summary>
  /// First step of the handle lifecycle: a normal-strength handle with a null target is allocated
  /// and its IntPtr value is written into the native slot. SetMiniDocEventsTarget fills in the
  /// target later, and FreeMiniDocEventsHandle must eventually release it.
  /// </summary>
  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal unsafe static MiniDocCenterEventsHandle* AllocMiniDocEventsHandle(
    MiniDocCenterEventsHandle* t0)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) null);
    *(long*) t0 = intPtr.ToInt64();
    return t0;
  }

  internal unsafe static MiniDocCenterWindow* AssignMiniDocWindow(
    MiniDocCenterWindow* target,
    MiniDocCenterWindow* leftNavPaneHost)
  {
    return target;
  }

  internal unsafe static MiniDocCenterWindow* CopyMiniDocWindow(
    MiniDocCenterWindow* target,
    MiniDocCenterWindow* pDocCenter)
  {
    return target;
  }

  internal unsafe static MiniDocCenterWindow* MiniDocWindowSelf(
    MiniDocCenterWindow* window)
  {
    return window;
  }

  /// <summary>
  /// Returns the static mDocwnd as it currently stands. Nothing here sets or checks it.
  /// </summary>
  internal unsafe static HWND__* GetMiniDocHostWindow()
  {
    return Module1.mDocwnd;
  }

  /// <summary>
  /// Message 2 triggers MiniDocCenterClosedCleanUp. Every other message makes sure mMsgID is
  /// loaded.
  /// </summary>
  internal static IntPtr MiniDocWindowProc(
    IntPtr hwnd,
    int msg,
    IntPtr wParam,
    IntPtr lParam,
    ref bool handled)
  {
    if (msg != 2)
    {
      // mMsgID is fetched lazily on the first other message that finds it 0. If
      // GetDocWindowsHapIdMessage itself returns 0, it is fetched again on every later message.
      if (Module1.mMsgID == 0)
        Module1.mMsgID = Module1.GetDocWindowsHapIdMessage();
    }
    else
      Module1.MiniDocCenterClosedCleanUp();
    return IntPtr.Zero;
  }

  internal unsafe static QBMoneyBarEmailModelInterface* AssignEmailModelInterface(
    QBMoneyBarEmailModelInterface* target,
    QBMoneyBarEmailModelInterface* source)
  {
    return target;
  }

  internal unsafe static QBMoneyBarEmailModelInterface* CopyEmailModelInterface(
    QBMoneyBarEmailModelInterface* target,
    QBMoneyBarEmailModelInterface* source)
  {
    return target;
  }

  /// <summary>
  /// The argument points at a BSTR pointer, so it is dereferenced once to get the BSTR.
  /// Marshal.PtrToStringBSTR then copies it, length prefix and all, into a managed string on the
  /// singleton. Returns true whenever no exception occurs.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool SetEmailCFromXmlBstr(
    char** EmailInfoInXmlFormat)
  {
    EmailCModelXml.Instance.RawEmailCInformation = Marshal.PtrToStringBSTR((IntPtr) (*(long*) EmailInfoInXmlFormat));
    return true;
  }

  /// <summary>
  /// Casts the event wrapper itself to the handle slot and frees the GCHandle. Unlike the mini-doc
  /// release, there is no pointer indirection and no memory is deleted.
  /// </summary>
  internal unsafe static void ReleaseEmailCEventWrapper(
    QBMoneyBarEmailCViewModelEventWrapper* eventWrapper)
  {
    Module1.FreeEmailCEventHandle((EmailCEventHandle*) eventWrapper);
  }

  /// <summary>
  /// Asks the email view model singleton for the XML of transactions to email for this customer
  /// record, then passes that string through dci_fix_string for return to native code.
  /// </summary>
  internal unsafe static char* GetEmailXmlForTransactions(
    int CustomerRecordNumber)
  {
    return Module1.dci_fix_string(QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.XmlForTransactionsToBeEmailed(CustomerRecordNumber));
  }

  /// <summary>
  /// The attachment name arrives as a NUL-terminated wide string and is copied into a managed
  /// string. The result goes through dci_fix_string before it is returned.
  /// </summary>
  internal unsafe static char* GetBatchEmailAttachment(
    int attachmentNum,
    char* attachmentName)
  {
    return Module1.dci_fix_string(QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.OnDoubleClickBatchEmailAttachment(attachmentNum, new string(attachmentName)));
  }

  /// <summary>
  /// Attaches the email event sink to a handle already allocated by AllocEmailCEventHandle. The
  /// slot's value does not change.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static EmailCEventHandle* SetEmailCEventTarget(
    EmailCEventHandle* t0,
    QBMoneyBarEmailCViewModelEvent t1)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) t0);
    gcHandle.Target = (object) t1;
    return t0;
  }

  /// <summary>
  /// Releases the email event handle and zeroes its slot. Any later use of the same slot throws
  /// during the IntPtr-to-GCHandle conversion.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeEmailCEventHandle(
    EmailCEventHandle* t0)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) t0);
    gcHandle.Free();
    *(long*) t0 = 0L;
  }

  /// <summary>
  /// Creates an empty handle, stores its IntPtr value in the slot and returns the slot pointer for
  /// chaining.
  /// </summary>
  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal unsafe static EmailCEventHandle* AllocEmailCEventHandle(
    EmailCEventHandle* t0)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) null);
    *(long*) t0 = intPtr.ToInt64();
    return t0;
  }

  /// <summary>
  /// A native transaction holds one pointer, to its wrapper. Only that pointer is returned here; no
  /// handle is resolved.
  /// </summary>
  internal unsafe static QBAllIncomeTransactionWrapper* GetIncomeTransactionWrapper(
    QBAllIncomeTransaction* transaction)
  {
    return *(QBAllIncomeTransactionWrapper**) transaction;
  }

  /// <summary>
  /// Overwrites the transaction's wrapper pointer with pItem without freeing the previous wrapper.
  /// The caller has to release that one first, for example with ReleaseIncomeTransaction.
  /// </summary>
  internal unsafe static QBAllIncomeTransaction* SetIncomeTransactionWrapper(
    QBAllIncomeTransaction* transaction,
    QBAllIncomeTransactionWrapper* pItem)
  {
    *(long*) transaction = (long) pItem;
    return transaction;
  }

  /// <summary>
  /// Frees the wrapper's entity handle and then its 8-byte block. A null wrapper pointer returns
  /// early, but the transaction's own pointer is left as it was.
  /// </summary>
  internal unsafe static void ReleaseIncomeTransaction(
    QBAllIncomeTransaction* transaction)
  {
    QBAllIncomeTransactionWrapper* incomeTransactionWrapperPtr = *(QBAllIncomeTransactionWrapper**) transaction;
    if (incomeTransactionWrapperPtr == null)
      return;
    Module1.FreeIncomeTransactionHandle((IncomeTransactionHandle*) incomeTransactionWrapperPtr);
    Module1.delete((void*) incomeTransactionWrapperPtr, 8UL);
  }

  /// <summary>
  /// Bit 0 of flags controls deletion: flags 1 frees the handle and the 8-byte wrapper, while flags
  /// 0 frees only the handle. The original pointer is returned in both cases.
  /// </summary>
  internal unsafe static void* DisposeIncomeTransactionWrapper(
    QBAllIncomeTransactionWrapper* wrapper,
    uint flags)
  {
    Module1.FreeIncomeTransactionHandle((IncomeTransactionHandle*) wrapper);
    if (((int) flags & 1) != 0)
      Module1.delete((void*) wrapper, 8UL);
    return (void*) wrapper;
  }

  internal unsafe static void FreeIncomeTransactionWrapper(
    QBAllIncomeTransactionWrapper* wrapper)
  {
    Module1.FreeIncomeTransactionHandle((IncomeTransactionHandle*) wrapper);
  }

  /// <summary>
  /// Each accessor from here to GetEmailAddress takes the same route. It reads the wrapper pointer
  /// from the transaction, treats the wrapper as an IncomeTransactionHandle, resolves the pinned
  /// entity, and reads or writes one property. A transaction with no wrapper, or one whose handle
  /// was freed, throws on this path.
  /// </summary>
  internal unsafe static void SetTransactionId(
    QBAllIncomeTransaction* transaction,
    int id)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).TransId = id;
  }

  internal unsafe static int GetTransactionId(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).TransId;
  }

  /// <summary>
  /// String setters copy the native wide string when called. A null value pointer stores "" rather
  /// than null, because new string(char*) treats null as empty.
  /// </summary>
  internal unsafe static void SetDateAsString(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).DateAsString = new string(value);
  }

  /// <summary>
  /// String getters return the entity property through dci_fix_string, so the native caller
  /// receives whatever that conversion produces for the current value, including when it is null.
  /// </summary>
  internal unsafe static char* GetDateAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).DateAsString);
  }

  internal unsafe static void SetTransactionType(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Type = new string(value);
  }

  internal unsafe static char* GetTransactionType(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Type);
  }

  internal unsafe static void SetCustomerName(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Name = new string(value);
  }

  internal unsafe static char* GetCustomerName(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Name);
  }

  internal unsafe static void SetDueDateAsString(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).DueDateAsString = new string(value);
  }

  internal unsafe static char* GetDueDateAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).DueDateAsString);
  }

  internal unsafe static void SetAmountDueAsString(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).AmountDueAsString = new string(value);
  }

  internal unsafe static char* GetAmountDueAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).AmountDueAsString);
  }

  internal unsafe static void SetTotalAsString(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).TotalAsString = new string(value);
  }

  internal unsafe static char* GetTotalAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).TotalAsString);
  }

  internal unsafe static void SetTimeAsString(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).TimeAsString = new string(value);
  }

  internal unsafe static char* GetTimeAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).TimeAsString);
  }

  internal unsafe static void SetMileageAsString(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).MileageAsString = new string(value);
  }

  internal unsafe static char* GetMileageAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).MileageAsString);
  }

  internal unsafe static void SetExpenseAsString(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).ExpenseAsString = new string(value);
  }

  internal unsafe static char* GetExpenseAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).ExpenseAsString);
  }

  internal unsafe static void SetItemsAsString(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).ItemsAsString = new string(value);
  }

  internal unsafe static char* GetItemsAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).ItemsAsString);
  }

  internal unsafe static void SetTransactionStatus(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Status = new string(value);
  }

  internal unsafe static char* GetTransactionStatus(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Status);
  }

  internal unsafe static void SetTransactionNumber(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Num = new string(value);
  }

  internal unsafe static char* GetTransactionNumber(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Num);
  }

  internal unsafe static void SetAgingAsString(
    QBAllIncomeTransaction* transaction,
    char* aging)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).AgingAsString = new string(aging);
  }

  internal unsafe static char* GetAgingAsString(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).AgingAsString);
  }

  internal unsafe static void SetPaidAmount(
    QBAllIncomeTransaction* transaction,
    char* paid)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Paid = new string(paid);
  }

  internal unsafe static char* GetPaidAmount(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Paid);
  }

  /// <summary>
  /// The bool crosses as a single byte because of the U1 marshalling, and is the entity's IsActive
  /// value.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsTransactionActive(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).IsActive;
  }

  /// <summary>
  /// Copies the marshalled byte-bool into a local and stores it on the entity. The U1 attribute
  /// means any nonzero byte arrives as true.
  /// </summary>
  internal unsafe static void SetTransactionActive(
    QBAllIncomeTransaction* transaction,
    [MarshalAs(UnmanagedType.U1)] bool bActive)
  {
    bool flag = bActive;
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).IsActive = flag;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsAccountReceivable(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).IsAccntRecievable;
  }

  internal unsafe static void SetAccountReceivable(
    QBAllIncomeTransaction* transaction,
    [MarshalAs(UnmanagedType.U1)] bool bAccntRecievable)
  {
    bool flag = bAccntRecievable;
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).IsAccntRecievable = flag;
  }

  internal unsafe static void SetMemo(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Memo = new string(value);
  }

  internal unsafe static char* GetMemo(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Memo);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsFullyInvoiced(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).IsFullyInvoiced;
  }

  internal unsafe static void SetFullyInvoiced(
    QBAllIncomeTransaction* transaction,
    [MarshalAs(UnmanagedType.U1)] bool bIsInvoiced)
  {
    bool flag = bIsInvoiced;
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).IsFullyInvoiced = flag;
  }

  internal unsafe static void SetSentStatus(
    QBAllIncomeTransaction* transaction,
    char* sentStatus)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).SentStatus = new string(sentStatus);
  }

  internal unsafe static char* GetSentStatus(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).SentStatus);
  }

  /// <summary>
  /// Maps a native 16-bit flag to a bool. For example, NoPost 0 stores false, while 1 or 5 stores
  /// true.
  /// </summary>
  internal unsafe static void SetNoPost(
    QBAllIncomeTransaction* transaction,
    ushort NoPost)
  {
    int num;
    if ((int) NoPost == 0)
      num = 0;
    else
      num = 1;
    bool flag = num != 0;
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).NoPost = flag;
  }

  /// <summary>
  /// The stored bool comes back as exactly 0 or 1, so a value such as 5 set through SetNoPost reads
  /// back as 1.
  /// </summary>
  internal unsafe static ushort GetNoPost(
    QBAllIncomeTransaction* transaction)
  {
    return (ushort) (Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).NoPost ? 1 : 0);
  }

  internal unsafe static void SetPhoneNumber(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).PhoneNumber = new string(value);
  }

  internal unsafe static char* GetPhoneNumber(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).PhoneNumber);
  }

  internal unsafe static void SetEmailAddress(
    QBAllIncomeTransaction* transaction,
    char* value)
  {
    Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Email = new string(value);
  }

  internal unsafe static char* GetEmailAddress(
    QBAllIncomeTransaction* transaction)
  {
    return Module1.dci_fix_string(Module1.GetIncomeTransactionEntity(*(IncomeTransactionHandle**) transaction).Email);
  }

  /// <summary>
  /// Resolves the handle slot to the pinned entity. This is the lookup every transaction accessor
  /// uses. A zero slot throws during conversion, and a null target returns null, so the property
  /// access that follows throws.
  /// </summary>
  [SecuritySafeCritical]
  internal unsafe static QBAllIncomeTransactionEntity GetIncomeTransactionEntity(
    IncomeTransactionHandle* handle)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) handle);
    return (QBAllIncomeTransactionEntity) gcHandle.Target;
  }

  /// <summary>
  /// Binds an entity to a handle already created by AllocIncomeTransactionHandle. Any entity bound
  /// before is replaced and is no longer kept alive by this handle.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static IncomeTransactionHandle* SetIncomeTransactionEntity(
    IncomeTransactionHandle* handle,
    QBAllIncomeTransactionEntity value)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) handle);
    gcHandle.Target = (object) value;
    return handle;
  }

  /// <summary>
  /// Releases the entity handle and zeroes the slot. This is the last step for a transaction
  /// wrapper, after which its accessors must not be called.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal unsafe static void FreeIncomeTransactionHandle(
    IncomeTransactionHandle* t0)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) t0);
    gcHandle.Free();
    *(long*) t0 = 0L;
  }

  /// <summary>
  /// Allocates an empty handle for a new transaction wrapper. SetIncomeTransactionEntity has to run
  /// before any accessor, or they dereference a null entity.
  /// </summary>
  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal unsafe static IncomeTransactionHandle* AllocIncomeTransactionHandle(
    IncomeTransactionHandle* t0)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) null);
    *(long*) t0 = intPtr.ToInt64();
    return t0;
  }

  /// <summary>
  /// Frees the collection wrapper's list handle and its 8-byte block, then clears the native
  /// pointer. Calling it again finds 0 and returns without doing anything.
  /// </summary>
  internal unsafe static void ReleaseIncomeCollection(
    QBAllIncomeTransactionCollection* pAllIncomeTransactionCollection)
  {
    QBAllIncomeTransactionCollectionWrapper* collectionWrapperPtr = (QBAllIncomeTransactionCollectionWrapper*) *(long*) pAllIncomeTransactionCollection;
    if (0UL == (ulong) collectionWrapperPtr)
      return;
    Module1.FreeIncomeCollectionHandle((IncomeCollectionHandle*) collectionWrapperPtr);
    Module1.delete((void*) collectionWrapperPtr, 8UL);
    *(long*) pAllIncomeTransactionCollection = 0L;
  }

  /// <summary>
  /// Bit 0 of flags controls deletion: when it is set, the 8-byte wrapper is deleted after the list
  /// handle is freed. The pointer is returned in both cases.
  /// </summary>
  internal unsafe static void* DisposeIncomeCollectionWrapper(
    QBAllIncomeTransactionCollectionWrapper* wrapper,
    uint flags)
  {
    Module1.FreeIncomeCollectionHandle((IncomeCollectionHandle*) wrapper);
    if (((int) flags & 1) != 0)
      Module1.delete((void*) wrapper, 8UL);
    return (void*) wrapper;
  }

  /// <summary>
  /// Releases only the list handle and zeroes its slot. The wrapper memory remains allocated.
  /// </summary>
  internal unsafe static void FreeIncomeCollectionWrapper(
    QBAllIncomeTransactionCollectionWrapper* t0)
  {
    Module1.FreeIncomeCollectionHandle((IncomeCollectionHandle*) t0);
  }

  /// <summary>
  /// Adds the entity object pinned by the item's handle, not a copy, to the collection's managed
  /// list. Later changes made through the item's setters therefore show up in the list. Adding the
  /// same item twice stores it twice.
  /// </summary>
  internal unsafe static void AddIncomeTransactionToCollection(
    QBAllIncomeTransactionCollection* pAllIncomeTransactionCollection,
    QBAllIncomeTransaction* pItem)
  {
    QBAllIncomeTransactionWrapper* incomeTransactionWrapperPtr = *(QBAllIncomeTransactionWrapper**) pItem;
    Module1.GetIncomeEntityList(*(IncomeCollectionHandle**) pAllIncomeTransactionCollection).Add(Module1.GetIncomeEntityFromHandle((IncomeTransactionHandle*) incomeTransactionWrapperPtr));
  }

  /// <summary>
  /// List.Contains compares with the entity's Equals, so the answer depends on how
  /// QBAllIncomeTransactionEntity defines equality.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ContainsIncomeTransaction(
    QBAllIncomeTransactionCollection* pAllIncomeTransactionCollection,
    QBAllIncomeTransaction* pItem)
  {
    QBAllIncomeTransactionWrapper* incomeTransactionWrapperPtr = *(QBAllIncomeTransactionWrapper**) pItem;
    return Module1.GetIncomeEntityList(*(IncomeCollectionHandle**) pAllIncomeTransactionCollection).Contains(Module1.GetIncomeEntityFromHandle((IncomeTransactionHandle*) incomeTransactionWrapperPtr));
  }

  /// <summary>
  /// Returns the managed list's Count, which includes duplicates added through
  /// AddIncomeTransactionToCollection.
  /// </summary>
  internal unsafe static int GetIncomeCollectionCount(
    QBAllIncomeTransactionCollection* pAllIncomeTransactionCollection)
  {
    return Module1.GetIncomeEntityList(*(IncomeCollectionHandle**) pAllIncomeTransactionCollection).Count;
  }

  /// <summary>
  /// Resolves a transaction handle to its entity in the same way as GetIncomeTransactionEntity. The
  /// collection methods use this one.
  /// </summary>
  [SecuritySafeCritical]
  internal unsafe static QBAllIncomeTransactionEntity GetIncomeEntityFromHandle(
    IncomeTransactionHandle* handle)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) handle);
    return (QBAllIncomeTransactionEntity) gcHandle.Target;
  }

  /// <summary>
  /// The collection handle's target is cast to List&lt;QBAllIncomeTransactionEntity&gt;. A handle
  /// with another target type makes the cast throw.
  /// </summary>
  [SecuritySafeCritical]
  internal unsafe static List<QBAllIncomeTransactionEntity> GetIncomeEntityList(
    IncomeCollectionHandle* handle)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) handle);
    return (List<QBAllIncomeTransactionEntity>) gcHandle.Target;
  }

  /// <summary>
  /// Frees the list handle and zeroes the slot, so later collection calls on it throw.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeIncomeCollectionHandle(
    IncomeCollectionHandle* t0)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) t0);
    gcHandle.Free();
    *(long*) t0 = 0L;
  }

  internal unsafe static MoneyBarViewModel* AssignMoneyBarViewModel(
    MoneyBarViewModel* target,
    MoneyBarViewModel* pMoneyBarViewModel)
  {
    return target;
  }

  internal unsafe static MoneyBarViewModel* MoneyBarViewModelSelf(
    MoneyBarViewModel* viewModel)
  {
    return viewModel;
  }

  internal unsafe static void ResetMoneyBarViewModel(MoneyBarViewModel* viewModel)
  {
  }

  /// <summary>
  /// The view model pointer is not read; the XML is stored on the QBMoneyBarViewModal singleton.
  /// The other MoneyBarViewModel* calls below share that singleton.
  /// </summary>
  internal unsafe static void SetMoneyBarXml(
    MoneyBarViewModel* viewModel,
    char* moneybarXML)
  {
    QBMoneyBarViewModal.Instance.MoneyBarXML = new string(moneybarXML);
  }

  internal unsafe static void SetAllCustomerNameXml(
    MoneyBarViewModel* viewModel,
    char* allCustomerNameXml)
  {
    QBMoneyBarViewModal.Instance.AllCustomerNameXML = new string(allCustomerNameXml);
  }

  /// <summary>
  /// The closed-panel checks forward to the singleton and return its answer as a one-byte bool.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsEstimateUiPanelClosed(
    MoneyBarViewModel* viewModel)
  {
    return QBMoneyBarViewModal.Instance.IsEstimateUIPanelClosed();
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsSoPanelClosed(
    MoneyBarViewModel* viewModel)
  {
    return QBMoneyBarViewModal.Instance.IsSoPanelClosed();
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsTimeAndExpenseClosed(
    MoneyBarViewModel* viewModel)
  {
    return QBMoneyBarViewModal.Instance.IsTimeAndExpenseClosed();
  }

  /// <summary>
  /// Writes to the expense tracker singleton, not the money bar one, even though the signature
  /// matches SetMoneyBarXml.
  /// </summary>
  internal unsafe static void SetExpenseTrackerMoneyBarXml(
    MoneyBarViewModel* viewModel,
    char* moneybarXML)
  {
    QBExpenseTrackerViewModal.Instance.MoneyBarXML = new string(moneybarXML);
  }

  internal unsafe static void SetExpenseTrackerVendorNameXml(
    MoneyBarViewModel* viewModel,
    char* allCustomerNameXml)
  {
    QBExpenseTrackerViewModal.Instance.AllVendorNameXML = new string(allCustomerNameXml);
  }

  /// <summary>
  /// Follows the event wrapper's pointer to the inner wrapper, releases that wrapper's handle and
  /// then frees its 8-byte block. A null inner pointer makes this a no-op.
  /// </summary>
  internal unsafe static void ReleaseMoneyBarEventWrapper(
    QBMoneyBarModelEventWrapper* eventWrapper)
  {
    QBMoneyBarViewModelEventWrapper* viewModelEventWrapperPtr = *(QBMoneyBarViewModelEventWrapper**) eventWrapper;
    if (viewModelEventWrapperPtr == null)
      return;
    Module1.FreeMoneyBarViewModelEventHandle((MoneyBarViewModelEventHandle*) viewModelEventWrapperPtr);
    Module1.delete((void*) viewModelEventWrapperPtr, 8UL);
  }

  internal unsafe static void* DisposeMoneyBarViewModelEventWrapper(
    QBMoneyBarViewModelEventWrapper* wrapper,
    uint flags)
  {
    Module1.FreeMoneyBarViewModelEventHandle((MoneyBarViewModelEventHandle*) wrapper);
    if (((int) flags & 1) != 0)
      Module1.delete((void*) wrapper, 8UL);
    return (void*) wrapper;
  }

  internal unsafe static void FreeMoneyBarViewModelEventWrapper(
    QBMoneyBarViewModelEventWrapper* wrapper)
  {
    Module1.FreeMoneyBarViewModelEventHandle((MoneyBarViewModelEventHandle*) wrapper);
  }

  /// <summary>
  /// Cache maintenance goes to static members of QBMoneyBarEstimateEntityData; the view model
  /// argument is not used.
  /// </summary>
  internal unsafe static void RefreshEstimateCacheOnLinkedTxnChange(
    MoneyBarViewModel* viewModel)
  {
    QBMoneyBarEstimateEntityData.RefreshCacheListOnLinkedTransChange();
  }

  internal unsafe static void DeleteTransactionEntity(
    MoneyBarViewModel* viewModel,
    int txnId)
  {
    // The 32-bit transaction id is widened to long for the call. Negative ids keep their sign.
    QBMoneyBarEstimateEntityData.DeleteTxnEntity((long) txnId);
  }

  /// <summary>
  /// The order matters: the customer XML is stored first, and then
  /// AddUpdateDeleteCustomerName(operation) runs on that singleton, which is how the XML reaches
  /// that call.
  /// </summary>
  internal unsafe static void AddUpdateDeleteCustomerName(
    MoneyBarViewModel* viewModel,
    char* addCustomerName,
    int operation)
  {
    QBMoneyBarViewModal.Instance.AddUpdateDeleteCustomerXml = new string(addCustomerName);
    QBMoneyBarViewModal.Instance.AddUpdateDeleteCustomerName(operation);
  }

  internal unsafe static void ClearTimeAndExpenseIncomeData(
    MoneyBarViewModel* viewModel)
  {
    QBMoneyBarViewModal.Instance.ClearTimeAndExpenseDatainIncomeTracker();
  }

  internal unsafe static void ReleaseMoneyBarEntityFactory(
    MoneyBarViewModel* viewModel)
  {
    QBMoneyBarEstimateEntityData.ReleaseMoneyBarEntityFactory();
  }

  /// <summary>
  /// Attaches the money bar event sink to a handle allocated earlier by
  /// AllocMoneyBarViewModelEventHandle.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static MoneyBarViewModelEventHandle* SetMoneyBarViewModelEventTarget(
    MoneyBarViewModelEventHandle* t0,
    QBMoneyBarViewModelEvent t1)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) t0);
    gcHandle.Target = (object) t1;
    return t0;
  }

  /// <summary>
  /// Frees the money bar event handle and zeroes its slot, so a repeated free throws instead of
  /// releasing twice.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeMoneyBarViewModelEventHandle(
    MoneyBarViewModelEventHandle* t0)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) t0);
    gcHandle.Free();
    *(long*) t0 = 0L;
  }

  /// <summary>
  /// Allocates an empty handle for the money bar event wrapper and records its IntPtr value in the
  /// slot.
  /// </summary>
  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal unsafe static MoneyBarViewModelEventHandle* AllocMoneyBarViewModelEventHandle(
    MoneyBarViewModelEventHandle* t0)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) null);
    *(long*) t0 = intPtr.ToInt64();
    return t0;
  }

  /// <summary>
  /// Like the left navigation pane window, the money bar window struct keeps its HWND in the first
  /// 8 bytes.
  /// </summary>
  internal unsafe static HWND__* GetMoneyBarWindowHandle(
    MoneyBarWindow* window)
  {
    return *(HWND__**) window;
  }

  /// <summary>
  /// Copies only the first 8 bytes, the HWND slot, from the source window to the target.
  /// </summary>
  internal unsafe static MoneyBarWindow* CopyMoneyBarWindow(
    MoneyBarWindow* target,
    MoneyBarWindow* pLeftNavPaneHost)
  {
    *(long*) target = *(long*) pLeftNavPaneHost;
    return target;
  }

  internal unsafe static MoneyBarWindow* MoneyBarWindowSelf(
    MoneyBarWindow* window)
  {
    return window;
  }

  /// <summary>
  /// Hosts the managed money bar view inside the native parent at the given position and size, then
  /// returns the host window's HWND. The parent and default filter are written to the data
  /// repository before the view is shown, and the running flag is set only after Show returns.
  /// </summary>
  internal unsafe static HWND__* CreateMoneyBarWindow(
    HWND__* parent,
    int x,
    int y,
    int width,
    int height,
    int defaultFilterValue)
  {
    // The bridge object is not kept in any field; only the returned host HWND leaves this method.
    QB2WPFBridge qb2WpfBridge = new QB2WPFBridge(new IntPtr((void*) parent), x, y, width, height);
    QBMoneyBarDataRepository.Instance.QBParent = new IntPtr((void*) parent);
    QBMoneyBarDataRepository.Instance.DefaultFilterValue = defaultFilterValue;
    qb2WpfBridge.Show((UIElement) new QBMoneyBarView());
    // Shared with SetMoneyBarIsRunning and IsMoneyBarRunning. If Show throws, this line is not
    // reached and the flag stays as it was.
    Module1.s_isQBMoneyBarRunning = true;
    IntPtr hostWnd = qb2WpfBridge.GetHostWnd();
    return (HWND__*) hostWnd.ToPointer();
  }

  /// <summary>
  /// Stores the new filter first and then tells the view instance to apply it. Calling this before
  /// CreateMoneyBarWindow depends on what QBMoneyBarView.GetInstance returns at that point.
  /// </summary>
  internal static void SetMoneyBarDefaultFilter(int defaultFilterValue)
  {
    QBMoneyBarDataRepository.Instance.DefaultFilterValue = defaultFilterValue;
    QBMoneyBarView.GetInstance().setDefaultFilter();
  }

  /// <summary>
  /// Only changes the flag; no window is created or destroyed. CreateMoneyBarWindow also sets this
  /// flag to true.
  /// </summary>
  internal static void SetMoneyBarIsRunning([MarshalAs(UnmanagedType.U1)] bool isRunning)
  {
    Module1.s_isQBMoneyBarRunning = isRunning;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsMoneyBarRunning()
  {
    return Module1.s_isQBMoneyBarRunning;
  }

  internal unsafe static SearchIndex* AssignSearchIndex(
    SearchIndex* target,
    SearchIndex* source)
  {
    return target;
  }

  internal unsafe static SearchIndex* CopySearchIndex(
    SearchIndex* target,
    SearchIndex* source)
  {
    return target;
  }

  internal unsafe static SearchIndex* SearchIndexSelf(SearchIndex* searchIndex)
  {
    return searchIndex;
  }
}
