/*
 * Static bridge routines that let native code reach managed objects and services. Managed objects
 * cross the boundary as GCHandle values stored in the first eight bytes of a native struct. A
 * Create or AllocEmpty routine writes the handle, Get and Set routines read or retarget it, and a
 * Free routine releases it and zeroes the slot, so the create call must come before any get, set
 * or free. Most scheduled-report entry points call ScheduledReportsMgr.Instance.Initialize first
 * and catch and trace exceptions so they do not reach the native caller. The rest are
 * pointer-block allocator helpers, WPF window hosts, setup view-model setters and Win32/ATL
 * helpers that return HRESULT-style codes.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Windows.Input;
using System.Windows.Interop;
using ATL;
using Intuit.QBWindows;
using Intuit.FenriVex.RecommendationsLib.Consumer;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using BrareTro;
using ReceivePaymentActPaaf.Model;
using ScheduledReports.Engine;
using ScheduledReports.UI;
using SetUp;
using SetUp.ViewModel;
using std;
using WebMail.EMailHelper;
using WpfQBTemplateEditor;

internal partial class Module1 {
/// <summary>
/// Allocates a GCHandle with no target and stores its 64-bit value at self, giving a slot that a
/// later target assignment can fill; the handle stays allocated until it is freed.
/// </summary>
[DebuggerStepThrough]
[SecuritySafeCritical]
internal static unsafe jt* AllocEmptyGcHandle(jt* self) {
IntPtr handlePtr = (IntPtr)GCHandle.Alloc(null);
*(long*)self = (long)handlePtr.ToPointer();
return self;
}
/// <summary>
/// Rebuilds the GCHandle from the 64-bit value at self and casts its target to QBBankAccount. A
/// zeroed slot makes the IntPtr-to-GCHandle conversion throw InvalidOperationException, and a
/// target of another type makes the cast throw.
/// </summary>
[SecuritySafeCritical]
internal static unsafe ReceivePaymentActPaaf.Model.QBBankAccount GetBankAccountFromHandle(BankAccountHandle* self) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
return (ReceivePaymentActPaaf.Model.QBBankAccount)handle.Target;
}
/// <summary>
/// Cleanup routine with a flags word: the first call runs in every case, and the 16-byte block at
/// self is also deleted only when bit 0 of flags is set. The pointer is returned either way, so a
/// caller that set the bit must not use it afterwards.
/// </summary>
internal static unsafe void* DisposeRecommendationInterop(RecommendationInterop* self, uint flags) {
lcm(self);
if ((flags & 1u) != 0u) {
delete((void*)self, 16);
}
return (void*)self;
}
/// <summary>
/// Same flags rule as the routine above, but the cleanup frees the GCHandle held at the start of
/// the wrapper, and the deleted block is 8 bytes.
/// </summary>
internal static unsafe void* DisposeRecommendationsWrapper(RecommendationsWrapper* self, uint flags) {
FreeRecommendationHandle((qp*)self);
if ((flags & 1u) != 0u) {
delete((void*)self, 8);
}
return (void*)self;
}
/// <summary>
/// Frees the wrapper's handle without releasing the wrapper memory, leaving a zeroed slot.
/// </summary>
internal static unsafe void ReleaseRecommendationsWrapper(RecommendationsWrapper* self) {
FreeRecommendationHandle((qp*)self);
}
/// <summary>
/// Reads the Recommendation target from a handle slot. The slot must hold a live handle from
/// CreateRecommendationHandle or CreateRecommendationWrapperHandle, since a zero value makes the
/// conversion throw.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Recommendation GetRecommendationFromHandle(qp* self) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
return (Recommendation)handle.Target;
}
/// <summary>
/// Frees the handle and then writes zero into the slot, so a later Get throws instead of reading a
/// released handle; a second free also throws, because zero cannot be converted back to a GCHandle.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void FreeRecommendationHandle(qp* self) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
handle.Free();
*(long*)self = 0;
}
/// <summary>
/// Both assignment routines reinterpret the structs as AlertName and forward to a shared assignment
/// helper; the first uses the range variant and the second the plain one.
/// </summary>
internal static unsafe RecommendationLibInterop* AssignRecommendationLib(RecommendationLibInterop* self, RecommendationLibInterop* other) {
AssignBzRange((AlertName*)self, (AlertName*)other);
return self;
}
internal static unsafe RecommendationLibInterop* CopyAssignRecommendationLib(RecommendationLibInterop* self, RecommendationLibInterop* other) {
AssignBz((AlertName*)self, (AlertName*)other);
return self;
}
/// <summary>
/// GCHandle.Alloc with the default type makes a normal handle, which keeps rec alive for the
/// garbage collector without pinning it, until the slot is freed.
/// </summary>
internal static unsafe RecommendationsWrapper* CreateRecommendationWrapperHandle(RecommendationsWrapper* self, Recommendation rec) {
IntPtr handlePtr = (IntPtr)GCHandle.Alloc(rec);
*(long*)self = (long)handlePtr.ToPointer();
return self;
}
internal static unsafe qp* CreateRecommendationHandle(qp* self, Recommendation t) {
IntPtr handlePtr = (IntPtr)GCHandle.Alloc(t);
*(long*)self = (long)handlePtr.ToPointer();
return self;
}
/// <summary>
/// The routines from here through ReturnIteratorTag adapt a vector of RecommendationInterop
/// pointers. Several only reinterpret self as another view of the same memory, and the range init,
/// reset, destroy, release and move routines have empty bodies, since the elements are raw pointers
/// with nothing to construct or destroy.
/// </summary>
internal static unsafe RecommendationInterop*** AsInteropPointerPointer(qr* self) {
return (RecommendationInterop***)self;
}
internal static unsafe qs* AsVectorProxy(qr* self) {
return (qs*)self;
}
internal static unsafe void NoOpRangeInit(qq* self, RecommendationInterop** _First, RecommendationInterop** _Last) {
}
internal static unsafe qs* AsVectorProxyFromQu(qu* self) {
return (qs*)self;
}
internal static unsafe RecommendationInterop*** AsInteropPointerPointerAlt(qr* self) {
return (RecommendationInterop***)self;
}
internal static unsafe qv* AsAllocatorView(qr* self) {
return (qv*)self;
}
/// <summary>
/// Returns a fixed upper bound on element count. GetMaxSizeForNil, GetMaxAllocationCountAl and
/// GetMaxSizeForAllocator return the same constant, so the size limits agree across the allocator
/// views.
/// </summary>
internal static unsafe ulong GetMaxAllocationCount(qq* self) {
return 2305843009213693951uL;
}
internal static unsafe qv* AsAllocatorViewFromQu(qu* self) {
return (qv*)self;
}
internal static unsafe ulong GetMaxSizeForNil(qs* self, _Nil nil) {
return 2305843009213693951uL;
}
/// <summary>
/// Releases a block from AllocatePointerBlock, passing the count and the same element size of 8
/// used at allocation.
/// </summary>
internal static unsafe void DeallocatePointerBlock(qs* self, RecommendationInterop** _Ptr, ulong _Count) {
gpe((void*)_Ptr, _Count, 8);
}
internal static unsafe RecommendationInterop** AllocatePointerBlock(qs* self, ulong _Count) {
return (RecommendationInterop**)gpd(_Count, 8, true);
}
internal static unsafe qv* AsAllocatorViewAlt(qr* self) {
return (qv*)self;
}
internal static unsafe qs* AsVectorProxyAlt(qr* self) {
return (qs*)self;
}
internal static unsafe void NoOpReset(qr* self) {
}
internal static unsafe void NoOpRangeDestroy(qq* self, RecommendationInterop** _First, RecommendationInterop** _Last) {
}
internal static unsafe qv* AsAllocatorViewAltQu(qu* self) {
return (qv*)self;
}
internal static unsafe qs* AsVectorProxyAltQu(qu* self) {
return (qs*)self;
}
internal static unsafe ulong GetMaxAllocationCountAl(qx* _Al) {
return 2305843009213693951uL;
}
internal static unsafe RecommendationInterop** AllocatePointerBlockAl(qx* self, ulong _Count) {
return (RecommendationInterop**)gpd(_Count, 8, true);
}
internal static unsafe void DeallocatePointerBlockAl(qx* self, RecommendationInterop** _Ptr, ulong _Count) {
gpe((void*)_Ptr, _Count, 8);
}
internal static unsafe ulong GetMaxSizeForAllocator(qx* self) {
return 2305843009213693951uL;
}
internal static unsafe RecommendationInterop** ReturnPointerValue(RecommendationInterop** _Val) {
return _Val;
}
internal static unsafe RecommendationInterop** ReturnPointerAddress(RecommendationInterop** _Ptr) {
return _Ptr;
}
/// <summary>
/// Copies the pointer held at _De into the slot _Ptr; a null _Ptr is skipped and nothing is
/// written. The Alt, Al, AlAlt, AlThird and AlFourth variants follow the same rule.
/// </summary>
internal static unsafe void CopyPointerSlot(qs* self, RecommendationInterop** _Ptr, RecommendationInterop** _De) {
if (_Ptr != null) {
*(long*)_Ptr = *(long*)_De;
}
}
internal static unsafe void CopyPointerSlotAlt(qs* self, RecommendationInterop** _Ptr, RecommendationInterop** _Val) {
if (_Ptr != null) {
*(long*)_Ptr = *(long*)_Val;
}
}
internal static unsafe void NoOpRangeRelease(RecommendationInterop** _First, RecommendationInterop** _Last, qs* _Al) {
}
internal static unsafe RecommendationInterop** ReturnPointerArg(RecommendationInterop** _Arg) {
return _Arg;
}
internal static unsafe void CopyPointerSlotAl(qx* _Al, RecommendationInterop** _Ptr, RecommendationInterop** _De) {
if (_Ptr != null) {
*(long*)_Ptr = *(long*)_De;
}
}
internal static unsafe RecommendationInterop** ReturnPointerArgAlt(RecommendationInterop** _Arg) {
return _Arg;
}
internal static unsafe void CopyPointerSlotAlAlt(qx* _Al, RecommendationInterop** _Ptr, RecommendationInterop** _Val) {
if (_Ptr != null) {
*(long*)_Ptr = *(long*)_Val;
}
}
internal static unsafe void NoOpRangeMove(RecommendationInterop** _First, RecommendationInterop** _Last, qs* _Al, hv _Count) {
}
internal static unsafe void CopyPointerSlotAlThird(qx* self, RecommendationInterop** _Ptr, RecommendationInterop** _Val) {
if (_Ptr != null) {
*(long*)_Ptr = *(long*)_Val;
}
}
internal static unsafe void CopyPointerSlotAlFourth(qx* self, RecommendationInterop** _Ptr, RecommendationInterop** _Val) {
if (_Ptr != null) {
*(long*)_Ptr = *(long*)_Val;
}
}
internal static unsafe RecommendationInterop** ReturnSourcePointer(RecommendationInterop** _Src) {
return _Src;
}
/// <summary>
/// Stores the address _Src itself, not the pointer it points to, into *_Dest.
/// </summary>
internal static unsafe RecommendationInterop*** AssignPointerThroughDest(RecommendationInterop*** _Dest, RecommendationInterop** _Src) {
*(long*)_Dest = (long)_Src;
return _Dest;
}
/// <summary>
/// Returns self unchanged; the range arguments are not read.
/// </summary>
internal static unsafe _Really_trivial_ptr_iterator_tag* ReturnIteratorTag(_Really_trivial_ptr_iterator_tag* self, RecommendationInterop*** _First, RecommendationInterop*** _Last) {
return self;
}
/// <summary>
/// This and the other ScheduleReportInterop, ScheduleReportCenterView, SendFomsTemplateWindow and
/// SetUpTasksStartWorkWindow routines copy nothing: the result is self and other is not read.
/// </summary>
internal static unsafe ScheduleReportInterop* ReturnScheduleReportInterop(ScheduleReportInterop* self, ScheduleReportInterop* other) {
return self;
}
internal static unsafe ScheduleReportInterop* ReturnScheduleReportInteropAlt(ScheduleReportInterop* self, ScheduleReportInterop* other) {
return self;
}
internal static unsafe ScheduleReportInterop* ReturnScheduleReportInteropSelf(ScheduleReportInterop* self) {
return self;
}
/// <summary>
/// Checks the email preconditions first. Only if they hold does it initialize the scheduled-reports
/// manager and, on success, open the scheduler window. A failed precondition returns silently, a
/// failed initialize is traced, and any exception is caught and traced.
/// </summary>
internal static void LaunchScheduleSetupWindow2() {
bool flag = true;
try {
bool flag2 = new EmailUtil().verifyPreConditions();
if (flag2) {
if (ScheduledReportsMgr.Instance.Initialize() == flag) {
LaunchSchedulerWindow.LaunchWindow();
} else {
TraceMessage.Error("ScheduleReportInterop::LaunchScheduleSetupWindow() Failed, Error: ScheduledReports::Engine::ScheduledReportsMgr::Instance::Initialize() failed  ");
}
}
} catch (Exception ex) {
TraceMessage.Error("ScheduleReportInterop::LaunchScheduleSetupWindow() Failed, Error: " + ex.ToString());
}
}
/// <summary>
/// Returns RunSchedules' result only when Initialize returns true; an initialize failure or an
/// exception yields false, passed to native code as a one-byte bool.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool InitializeAndRunSchedules() {
bool flag = true;
try {
if (ScheduledReportsMgr.Instance.Initialize() == flag) {
return ScheduledReportsMgr.Instance.RunSchedules();
}
return false;
} catch (Exception ex) {
TraceMessage.Error("ScheduleReportInterop::LaunchScheduleSetupWindow() Failed, Error: " + ex.ToString());
}
return false;
}
/// <summary>
/// When msg equals the value from GetWindowsHapIdMessage, copies the 28 characters of the
/// identifier into the buffer at lParam. No terminating null is written, so the caller must supply
/// room for at least 28 chars and pre-zero it if it needs a terminated string. Zero is returned for
/// every message and handled is left unchanged.
/// </summary>
internal static IntPtr ScheduledReportsCenterWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
if (msg == GetWindowsHapIdMessage()) {
string text = "HAP_SCHEDULED_REPORTS_CENTER";
Marshal.Copy(text.ToCharArray(), 0, lParam, text.Length);
}
return IntPtr.Zero;
}
/// <summary>
/// Passes the old version straight to the manager's upgrade routine, without the Initialize call
/// the other entry points make.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool UpgradeScheduledReportsCompanyFile(int oldVersion) {
return ScheduledReportsMgr.Instance.ScheduledReportsCompanyFileUpgrade(oldVersion);
}
internal static void UnInitializeScheduledReports() {
ScheduledReportsMgr.Instance.UnInitialize();
}
/// <summary>
/// Tests whether the process's current Windows identity is in the built-in Administrators role;
/// under UAC, a non-elevated process of an admin user reports false.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool IsCurrentUserAdministrator() {
WindowsIdentity current = WindowsIdentity.GetCurrent();
WindowsPrincipal value = new WindowsPrincipal(current);
return value.IsInRole(WindowsBuiltInRole.Administrator);
}
/// <summary>
/// Returns the active schedule count when Initialize succeeds; an initialize failure or an
/// exception gives 0, so callers cannot tell no schedules from a failure.
/// </summary>
internal static int GetActiveScheduleCount() {
bool flag = true;
int result = 0;
try {
if (ScheduledReportsMgr.Instance.Initialize() == flag) {
object instance = Model.Instance;
return Model.GetNumberOfActiveSchedule();
}
} catch (Exception ex) {
result = 0;
TraceMessage.Error("ScheduleReportInterop::GetNumberOfActiveSchedulesSetup() Failed, Error: " + ex.ToString());
}
return result;
}
/// <summary>
/// Marks all schedules inactive after a successful Initialize; failures are traced and otherwise
/// ignored.
/// </summary>
internal static void DeactivateAllSchedules() {
bool flag = true;
try {
if (ScheduledReportsMgr.Instance.Initialize() == flag) {
Model.Instance.MakeSchedulesInactive();
}
} catch (Exception ex) {
TraceMessage.Error("ScheduleReportInterop::MakeSchedulesInactive() Failed, Error: " + ex.ToString());
}
}
/// <summary>
/// Treats self as holding a node address and returns the address 16 bytes past it;
/// GetIteratorValuePointer does the same for the other iterator type. For a node at 0x1000 the
/// result is 0x1010.
/// </summary>
internal static unsafe qz* GetNodeValuePointer(re* self) {
return (qz*)(*(long*)self + 16);
}
/// <summary>
/// Returns true when the two iterators hold different node addresses, the opposite of
/// IsIteratorEqual below.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsSameIterator(rf* self, rf* _Right) {
return (byte)((*(long*)self != *(long*)_Right) ? 1u : 0u) != 0;
}
/// <summary>
/// Writes the node address held by self into _Left and returns _Left.
/// </summary>
internal static unsafe re* CopyIteratorValue(qy* self, re* _Left) {
*(long*)_Left = *(long*)self;
return _Left;
}
/// <summary>
/// Stores _Pnode as the iterator's node; _Plist is not recorded. InitIteratorFromNode and
/// InitTreeIteratorFromNode do the same for their types.
/// </summary>
internal static unsafe re* SetIteratorNode(re* self, rg* _Pnode, rh* _Plist) {
*(long*)self = (long)_Pnode;
return self;
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsIteratorEqual(rf* self, rf* _Right) {
return (byte)((*(long*)self == *(long*)_Right) ? 1u : 0u) != 0;
}
internal static unsafe qz* GetIteratorValuePointer(rf* self) {
return (qz*)(*(long*)self + 16);
}
/// <summary>
/// These casts reinterpret a head or node as a pointer to its first field without reading memory.
/// </summary>
internal static unsafe rg** CastToNodePointerPointer(ri* self) {
return (rg**)self;
}
internal static unsafe rh* CastToListHead(ri* self) {
return (rh*)self;
}
internal static unsafe rg** CastNodeToPointerPointer(rg* _Pnode) {
return (rg**)_Pnode;
}
internal static unsafe rh* CastToTreeHead(rj* self) {
return (rh*)self;
}
internal static unsafe rf* InitIteratorFromNode(rf* self, rg* _Pnode, rh* _Plist) {
*(long*)self = (long)_Pnode;
return self;
}
internal static unsafe rg** CastNodeToPointerPointerAlt(rg* _Pnode) {
return (rg**)_Pnode;
}
internal static unsafe rk* InitTreeIteratorFromNode(rk* self, rg* _Pnode, rh* _Plist) {
*(long*)self = (long)_Pnode;
return self;
}
internal static unsafe AlertName* CastToBaseTuple(qz* _Tuple) {
return (AlertName*)_Tuple;
}
internal static unsafe ScheduleReportCenterView* ReturnCenterView(ScheduleReportCenterView* self, ScheduleReportCenterView* other) {
return self;
}
internal static unsafe ScheduleReportCenterView* ReturnCenterViewAlt(ScheduleReportCenterView* self, ScheduleReportCenterView* other) {
return self;
}
internal static unsafe ScheduleReportCenterView* ReturnCenterViewSelf(ScheduleReportCenterView* self) {
return self;
}
/// <summary>
/// Wraps the native parent window in a QB2WPFBridge at the given position and size, shows a new
/// ScheduleReportCenterView inside it, and returns the bridge's host window handle, so the native
/// caller gets the child window holding the WPF content.
/// </summary>
internal static unsafe HWND__* CreateScheduleReportCenterHost(HWND__* parent, int x, int y, int width, int height) {
IntPtr hwnd = new IntPtr(parent);
QB2WPFBridge qB2WPFBridge = new QB2WPFBridge(hwnd, x, y, width, height);
qB2WPFBridge.Show(new ScheduledReports.UI.View.ScheduleReportCenterView());
IntPtr hostWnd = qB2WPFBridge.GetHostWnd();
return (HWND__*)hostWnd.ToPointer();
}
internal static unsafe SendFomsTemplateWindow* ReturnSendFomsWindow(SendFomsTemplateWindow* self, SendFomsTemplateWindow* other) {
return self;
}
internal static unsafe SendFomsTemplateWindow* ReturnSendFomsWindowAlt(SendFomsTemplateWindow* self, SendFomsTemplateWindow* other) {
return self;
}
internal static unsafe SendFomsTemplateWindow* ReturnSendFomsWindowSelf(SendFomsTemplateWindow* self) {
return self;
}
/// <summary>
/// Runs the wrapper's cleanup and, only when bit 0 of flags is set, deletes its 8 bytes; the
/// pointer is returned either way.
/// </summary>
internal static unsafe void* DisposeTemplateCmdHandlerWrapper(QBTemplateCmdHandlerWrapper* self, uint flags) {
lhd(self);
if ((flags & 1u) != 0u) {
delete((void*)self, 8);
}
return (void*)self;
}
/// <summary>
/// Maps Win32 messages reaching the template editor host to WPF commands. Message 2, the WM_DESTROY
/// code, releases the stored command-handler wrapper, and 768, 769, 770 and 772 run Cut, Copy,
/// Paste and Undo with a null parameter. Zero is returned for every message and handled is not set.
/// </summary>
internal static unsafe IntPtr TemplateEditWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
ICommand paste = ApplicationCommands.Paste;
ICommand copy = ApplicationCommands.Copy;
ICommand cut = ApplicationCommands.Cut;
ICommand undo = ApplicationCommands.Undo;
switch (msg) {
case 2:
{
QBTemplateCmdHandlerWrapper* ptr = fnd;
if (fnd != null) {
lhd(fnd);
delete((void*)ptr, 8);
}
// Resetting the field after deletion means a repeated message 2 finds null and skips the delete.
fnd = null;
break;
}
case 768:
cut.Execute(null);
break;
case 769:
copy.Execute(null);
break;
case 770:
paste.Execute(null);
break;
case 772:
undo.Execute(null);
break;
}
return IntPtr.Zero;
}
/// <summary>
/// Returns the QBTemplateData target of the handle at self; a zeroed slot makes the conversion
/// throw.
/// </summary>
[SecuritySafeCritical]
internal static unsafe QBTemplateData GetTemplateDataFromHandle(rl* self) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
return (QBTemplateData)handle.Target;
}
/// <summary>
/// Frees the template data handle and zeroes the slot, with the same rule as
/// FreeRecommendationHandle.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void FreeTemplateDataHandle(rl* self) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
handle.Free();
*(long*)self = 0L;
}
internal static unsafe rl* CreateTemplateDataHandle(rl* self, QBTemplateData t) {
IntPtr handlePtr = (IntPtr)GCHandle.Alloc(t);
*(long*)self = (long)handlePtr.ToPointer();
return self;
}
[SecuritySafeCritical]
internal static unsafe QBTemplateCmdHandler GetTemplateCmdHandlerFromHandle(rm* self) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
return (QBTemplateCmdHandler)handle.Target;
}
/// <summary>
/// Replaces the target of the existing handle in place. The slot value stays the same, so native
/// copies of it now reach t. The slot must already hold a live handle, such as one from
/// CreateEmptyTemplateCmdHandle.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe rm* SetTemplateCmdHandlerTarget(rm* self, QBTemplateCmdHandler t) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
handle.Target = t;
return self;
}
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void FreeTemplateCmdHandlerHandle(rm* self) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
handle.Free();
*(long*)self = 0L;
}
/// <summary>
/// Creates the target-less handle that SetTemplateCmdHandlerTarget later fills.
/// </summary>
[SecuritySafeCritical]
[DebuggerStepThrough]
internal static unsafe rm* CreateEmptyTemplateCmdHandle(rm* self) {
IntPtr handlePtr = (IntPtr)GCHandle.Alloc(null);
*(long*)self = (long)handlePtr.ToPointer();
return self;
}
internal static unsafe SetUpTasksStartWorkWindow* ReturnStartWorkWindow(SetUpTasksStartWorkWindow* self, SetUpTasksStartWorkWindow* other) {
return self;
}
internal static unsafe SetUpTasksStartWorkWindow* ReturnStartWorkWindowAlt(SetUpTasksStartWorkWindow* self, SetUpTasksStartWorkWindow* other) {
return self;
}
internal static unsafe SetUpTasksStartWorkWindow* ReturnStartWorkWindowSelf(SetUpTasksStartWorkWindow* self) {
return self;
}
internal static unsafe HWND__* GetSetUpTasksFobWindow() {
return fob;
}
internal static IntPtr SetUpTasksWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
return IntPtr.Zero;
}
internal static unsafe SetUpTasksViewModel* ReturnSetUpTasksViewModel(SetUpTasksViewModel* self) {
return self;
}
internal static unsafe void NoOpSetUpTasksViewModelInit(SetUpTasksViewModel* self) {
}
/// <summary>
/// These setters ignore self and write into the SetUpTasksWPFViewModel singleton, so every native
/// view-model object updates the same shared instance.
/// </summary>
internal static unsafe void SetContactCounts(SetUpTasksViewModel* self, int customers, int vendors, int employees) {
SetUpTasksWPFViewModel.Instance.setContacts(customers, vendors, employees);
}
internal static unsafe void SetAccountCounts(SetUpTasksViewModel* self, int bankAccounts, int ccAccounts) {
SetUpTasksWPFViewModel.Instance.setAccounts(bankAccounts, ccAccounts);
}
internal static unsafe void SetItemCounts(SetUpTasksViewModel* self, int serv, int nonInv, int inv) {
SetUpTasksWPFViewModel.Instance.setItems(serv, nonInv, inv);
}
/// <summary>
/// new string(char*) reads up to the first null character, so each XML argument must be
/// null-terminated.
/// </summary>
internal static unsafe void SetContactsXml(SetUpTasksViewModel* self, char* contactsXML) {
SetUpTasksWPFViewModel.Instance.contactNameXML = new string(contactsXML);
}
internal static unsafe void SetAccountsXml(SetUpTasksViewModel* self, char* accntsXML) {
SetUpTasksWPFViewModel.Instance.accntNameXML = new string(accntsXML);
}
internal static unsafe void SetItemsXml(SetUpTasksViewModel* self, char* itemsXML) {
SetUpTasksWPFViewModel.Instance.qbItemsXML = new string(itemsXML);
}
/// <summary>
/// Sets the four bounds one property at a time on the shared instance.
/// </summary>
internal static unsafe void SetStartWindowBounds(SetUpTasksViewModel* self, int sX, int sY, int sW, int sH) {
SetUpTasksWPFViewModel.Instance.StartX = sX;
SetUpTasksWPFViewModel.Instance.StartY = sY;
SetUpTasksWPFViewModel.Instance.SWidth = sW;
SetUpTasksWPFViewModel.Instance.SHeight = sH;
}
/// <summary>
/// Reads the wrapper pointer stored in the first eight bytes of self; when it is non-null, frees
/// the wrapper's handle and then deletes its 8 bytes.
/// </summary>
internal static unsafe void DisposeSetUpTasksEventWrapper(SetUpTasksViewModelEventWrapper* self) {
ViewModelEventsSetUpTasksWrapper* ptr = (ViewModelEventsSetUpTasksWrapper*)(*(long*)self);
if (ptr != null) {
FreeViewModelEventsHandle((jz*)ptr);
delete((void*)ptr, 8);
}
}
internal static unsafe void* DisposeViewModelEventsWrapper(ViewModelEventsSetUpTasksWrapper* self, uint flags) {
FreeViewModelEventsHandle((jz*)self);
if ((flags & 1u) != 0u) {
delete((void*)self, 8);
}
return (void*)self;
}
internal static unsafe void ReleaseViewModelEventsWrapper(ViewModelEventsSetUpTasksWrapper* self) {
FreeViewModelEventsHandle((jz*)self);
}
/// <summary>
/// Retargets the existing events handle to t, leaving the slot value unchanged;
/// CreateEmptyViewModelEventsHandle supplies the live target-less handle this needs.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe jz* SetViewModelEventsTarget(jz* self, SetUpTasksViewModelEvents t) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
handle.Target = t;
return self;
}
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void FreeViewModelEventsHandle(jz* self) {
IntPtr handlePtr = new IntPtr(*(long*)self);
GCHandle handle = (GCHandle)handlePtr;
handle.Free();
*(long*)self = 0L;
}
[SecuritySafeCritical]
[DebuggerStepThrough]
internal static unsafe jz* CreateEmptyViewModelEventsHandle(jz* self) {
IntPtr handlePtr = (IntPtr)GCHandle.Alloc(null);
*(long*)self = (long)handlePtr.ToPointer();
return self;
}
/// <summary>
/// The first eight bytes of a SetUpTasksWindow hold its window handle; this returns it, and
/// CopySetUpTasksWindowHandle copies that value between two instances.
/// </summary>
internal static unsafe HWND__* GetSetUpTasksWindowHandle(SetUpTasksWindow* self) {
return (HWND__*)(*(long*)self);
}
internal static unsafe SetUpTasksWindow* CopySetUpTasksWindowHandle(SetUpTasksWindow* self, SetUpTasksWindow* other) {
*(long*)self = *(long*)other;
return self;
}
internal static unsafe SetUpTasksWindow* ReturnSetUpTasksWindow(SetUpTasksWindow* self) {
return self;
}
/// <summary>
/// Creates the setup window with the two launch flags, sets its QBParent to the native parent, and
/// shows it modelessly. The parent handle passed in is returned, not a handle of the new window.
/// </summary>
internal static unsafe HWND__* ShowSetupWindowMain(HWND__* parent, int x, int y, int width, int height, [MarshalAs(UnmanagedType.U1)] bool launchQBPadLater, [MarshalAs(UnmanagedType.U1)] bool launchImportLeads) {
SetupWindowMain setupWindowMain = new SetupWindowMain(launchQBPadLater, launchImportLeads);
IntPtr qBParent = (setupWindowMain.QBParent = new IntPtr(parent));
setupWindowMain.Show();
return parent;
}
/// <summary>
/// Makes the native parent the owner of the marketing window through WindowInteropHelper. It then
/// shows the window modally when the ACCESSIBILITY/QBACCESSIBILITY config flag is set and
/// modelessly otherwise; ShowDialog blocks until the window closes.
/// </summary>
internal static unsafe HWND__* ShowSetupMarketingWindow(HWND__* parent, int x, int y, int width, int height, [MarshalAs(UnmanagedType.U1)] bool showProgress) {
SetupMarketing setupMarketing = new SetupMarketing(showProgress);
new WindowInteropHelper(setupMarketing).Owner = new IntPtr(parent);
if (new ProxyToQb().ReadConfigFlag("ACCESSIBILITY", "QBACCESSIBILITY")) {
setupMarketing.ShowDialog();
} else {
setupMarketing.Show();
}
return parent;
}
internal static void SaveRptStateOnExit() {
SaveRPTState();
}
internal static unsafe SPAWindowViewModel* ReturnSpaViewModel(SPAWindowViewModel* self, SPAWindowViewModel* other) {
return self;
}
internal static unsafe SPAWindowViewModel* ReturnSpaViewModelSelf(SPAWindowViewModel* self) {
return self;
}
internal static unsafe void NoOpSpaViewModelInit(SPAWindowViewModel* self) {
}
/// <summary>
/// Both routines ignore self and act on the BrareTroOnboardingV2 singleton; the access code is
/// copied from a null-terminated native string.
/// </summary>
internal static unsafe void LaunchPaymentsOnboardingWizard(SPAWindowViewModel* self) {
BrareTroOnboardingV2.Instance.LaunchWizard();
}
internal static unsafe void SetPaymentAccessCode(SPAWindowViewModel* self, char* paymentAccessInfo) {
BrareTroOnboardingV2.Instance.PaymentAccessCode = new string(paymentAccessInfo);
}
/// <summary>
/// Converts a Win32 error code to an HRESULT. Values that are zero or negative as int pass through
/// unchanged, and others keep their low 16 bits and gain 0x80070000. For x = 5 the result is
/// 0x80070005; x = 0 stays 0.
/// </summary>
internal static int HRESULT_FROM_WIN32(uint x) {
uint result;
if ((int)x <= 0) {
result = x;
} else {
uint num = x & 0xFFFF;
result = num | 0x80070000u;
}
return (int)result;
}
/// <summary>
/// Multiplies in 64 bits so overflow can be seen; a product above uint.MaxValue returns the error
/// code and leaves *piResult untouched. For 65536 × 65536 = 4294967296 the error is returned, while
/// 65535 × 65537 = 4294967295 fits and 0 is returned.
/// </summary>
internal static unsafe int MultiplyUnsignedChecked(uint* piResult, uint iLeft, uint iRight) {
ulong num = (ulong)iLeft * (ulong)iRight;
if (num > uint.MaxValue) {
return -2147024362;
}
*(uint*)piResult = (uint)num;
return 0;
}
/// <summary>
/// Raises a native exception with the given code and flags and no arguments.
/// </summary>
internal static unsafe void RaiseWin32Exception(uint dwExceptionCode, uint dwExceptionFlags) {
RaiseException(dwExceptionCode, dwExceptionFlags, 0u, null);
}
internal static unsafe void NoOpCriticalSectionInit(CComCriticalSection* self) {
}
/// <summary>
/// Returns 0 on success. On failure it turns GetLastError into an HRESULT with the same rule as
/// HRESULT_FROM_WIN32, so an error of 8 becomes 0x80070008.
/// </summary>
internal static unsafe int InitializeCriticalSectionChecked(CComCriticalSection* self) {
int result = 0;
if (InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)self, 0u, 0u) == 0) {
uint num = GetLastError();
uint num2 = (((int)num > 0) ? ((num & 0xFFFFu) | 0x80070000u) : num);
result = (int)num2;
}
return result;
}
/// <summary>
/// Deletes the critical section and reports 0 regardless of outcome.
/// </summary>
internal static unsafe int DeleteCriticalSectionChecked(CComCriticalSection* self) {
DeleteCriticalSection((_RTL_CRITICAL_SECTION*)self);
return 0;
}
/// <summary>
/// Returns null when self holds no string. Otherwise it allocates a new BSTR with the source's byte
/// length, so embedded nulls and an odd byte count are kept; the caller receives the new string.
/// </summary>
internal static unsafe char* CopyBstrFromByteLength(CComBSTR* self) {
ulong num = (ulong)(*(long*)self);
if (num == 0) {
return null;
}
if (num != 0) {
char* result = SysAllocStringByteLen((sbyte*)num, SysStringByteLen((char*)num));
return result;
}
char* result2 = SysAllocStringByteLen(null, 0u);
return result2;
}
/// <summary>
/// VariantCopy clears the destination before copying into it; its HRESULT is returned unchanged.
/// </summary>
internal static unsafe int CopyVariant(CComVariant* self, tagVARIANT* pSrc) {
return VariantCopy((tagVARIANT*)self, pSrc);
}
/// <summary>
/// Moves the handle value: other is read, then zeroed, then the saved value is stored in self, so
/// only self holds it afterwards. If self and other are the same object the value survives, because
/// the zero is written before the saved value is put back.
/// </summary>
[SpecialName]
internal static unsafe CHandle* MoveAssignHandle(CHandle* self, CHandle* other) {
void* ptr = (void*)(*(long*)other);
*(long*)other = 0L;
*(long*)self = (long)ptr;
return self;
}
internal static unsafe void SetHandleValue(CHandle* self, void* h) {
*(long*)self = (long)h;
}
/// <summary>
/// Returns the stored value and clears the field, so the caller takes over the handle.
/// </summary>
internal static unsafe void* DetachHandleValue(CHandle* self) {
long num = *(long*)self;
*(long*)self = 0L;
return (void*)num;
}
internal static unsafe CAtlReleaseManagedClassFactories* ReturnReleaseFactories(CAtlReleaseManagedClassFactories* self) {
return self;
}
/// <summary>
/// Registers a static function with _atexit_m so it runs at exit.
/// </summary>
internal static unsafe void RegisterAtExitCleanup() {
_atexit_m((delegate*<void>)(&llk));
}
internal static unsafe void SetNilStringManager(CNilStringData* self, IAtlStringMgr* pMgr) {
*(long*)self = (long)pMgr;
}
internal static unsafe IAtlStringMgr* AsStringManagerInterface(CAtlStringMgr* self) {
return (IAtlStringMgr*)self;
}
/// <summary>
/// Runs the module setup call and returns true without checking anything;
/// InitializeAtlModuleAndMark runs the same call and then sets a static flag.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool InitializeAtlModuleOk() {
lmc();
return true;
}
internal static unsafe void InitializeAtlModuleAndMark() {
lmc();
fqj = true;
}
/// <summary>
/// Checks for overflow before adding: when tRight exceeds the room left below ulong.MaxValue, the
/// error code is returned and *ptResult is untouched. For tLeft = ulong.MaxValue - 1 the room is 1,
/// so tRight = 2 fails and tRight = 1 succeeds.
/// </summary>
internal static unsafe int AddTimeCheckedUlong(ulong* ptResult, ulong tLeft, ulong tRight) {
if (ulong.MaxValue - tLeft < tRight) {
return -2147024362;
}
*(long*)ptResult = (long)(tLeft + tRight);
return 0;
}
/// <summary>
/// This and each following PassThroughCategory routine returns self; the category name is not read.
/// </summary>
internal static unsafe tb* PassThroughCategoryTb(tb* self, char* pszCategoryName) {
return self;
}
internal static unsafe td* PassThroughCategoryTd(td* self, char* pszCategoryName) {
return self;
}
internal static unsafe tf* PassThroughCategoryTf(tf* self, char* pszCategoryName) {
return self;
}
internal static unsafe th* PassThroughCategoryTh(th* self, char* pszCategoryName) {
return self;
}
internal static unsafe tj* PassThroughCategoryTj(tj* self, char* pszCategoryName) {
return self;
}
internal static unsafe tl* PassThroughCategoryTl(tl* self, char* pszCategoryName) {
return self;
}
internal static unsafe tn* PassThroughCategoryTn(tn* self, char* pszCategoryName) {
return self;
}
internal static unsafe tp* PassThroughCategoryTp(tp* self, char* pszCategoryName) {
return self;
}
internal static unsafe tr* PassThroughCategoryTr(tr* self, char* pszCategoryName) {
return self;
}
internal static unsafe tt* PassThroughCategoryTt(tt* self, char* pszCategoryName) {
return self;
}
internal static unsafe tv* PassThroughCategoryTv(tv* self, char* pszCategoryName) {
return self;
}
internal static unsafe tx* PassThroughCategoryTx(tx* self, char* pszCategoryName) {
return self;
}
internal static unsafe tz* PassThroughCategoryTz(tz* self, char* pszCategoryName) {
return self;
}
internal static unsafe ub* PassThroughCategoryUb(ub* self, char* pszCategoryName) {
return self;
}
internal static unsafe ud* PassThroughCategoryUd(ud* self, char* pszCategoryName) {
return self;
}
internal static unsafe uf* PassThroughCategoryUf(uf* self, char* pszCategoryName) {
return self;
}
internal static unsafe uh* PassThroughCategoryUh(uh* self, char* pszCategoryName) {
return self;
}
}
