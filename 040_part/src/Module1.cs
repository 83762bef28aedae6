/*
 * Declares the static state and native entry points the rest of Module1 works with. These are
 * fixed-address statics, imports from FeaturesBridge.dll, and bindings into the C and C++
 * runtimes, COM automation, and the Win32 window, heap, string and synchronization functions.
 * Memory comes in three families that must not be mixed: C runtime blocks from @new or
 * AllocateBlock, released through free by delete, DeallocateBlock or DeallocateSizedBlock; BSTRs
 * from the Sys* functions; and Win32 heap blocks from the Heap* functions. The methods with bodies
 * are one-line forwards to malloc or free, and every other method is an extern whose behavior
 * lives in the native library it names.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using ATL;
using b;
using std;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for its lifetime, so a
	/// pointer to it handed to native code keeps seeing the value managed code writes.
	/// </summary>
	[FixedAddressValueType]
	internal static int HookDepth;

	[FixedAddressValueType]
	internal static Progress PrimaryProgress;

	[FixedAddressValueType]
	internal static Progress SecondaryProgress;

	[FixedAddressValueType]
	internal static int ProgressStep;

	[FixedAddressValueType]
	internal static bool IsInitialized;

	[FixedAddressValueType]
	internal static Progress TertiaryProgress;

	[FixedAddressValueType]
	internal static Progress BackupProgress;

	/// <summary>
	/// The type is a pointer to parameterless, void-returning unmanaged function pointers, so it
	/// addresses an array of callbacks; adding one moves by one pointer width, 8 bytes in a 64-bit
	/// process.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* ExitHandle;

	[FixedAddressValueType]
	internal static int ExitCounter;

	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Shares its element type with __onexitend_app_domain, so the two can be compared or
	/// subtracted as pointers into one array: a begin at X and an end at X + 24 bytes span three
	/// entries in a 64-bit process.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Every FeaturesBridge.dll import uses Cdecl and takes no arguments, except
	/// SaveQBCalendarState and GetAlertVisibilityInDashboard; int results come back as-is, since
	/// DllImport keeps PreserveSig on and does no HRESULT translation.
	/// </summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "GetDocWindowsHapIdMessage", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetDocWindowsHapIdMessage();

	[DllImport("FeaturesBridge.dll", EntryPoint = "AttachDialogClosedCleanUp", CallingConvention = CallingConvention.Cdecl)]
	public static extern int AttachDialogClosedCleanUp();

	[DllImport("FeaturesBridge.dll", EntryPoint = "DocFormClosedCleanUp", CallingConvention = CallingConvention.Cdecl)]
	public static extern int DocFormClosedCleanUp();

	[DllImport("FeaturesBridge.dll", EntryPoint = "CloseQBForm", CallingConvention = CallingConvention.Cdecl)]
	public static extern void CloseQBForm();

	[DllImport("FeaturesBridge.dll", EntryPoint = "SaveLeadRPTState", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SaveLeadRPTState();

	[DllImport("FeaturesBridge.dll", EntryPoint = "GetLeadWindowsHapIdMessage", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetLeadWindowsHapIdMessage();

	[DllImport("FeaturesBridge.dll", EntryPoint = "ReleaseLock", CallingConvention = CallingConvention.Cdecl)]
	public static extern void ReleaseLock();

	[DllImport("FeaturesBridge.dll", EntryPoint = "MiniDocCenterClosedCleanUp", CallingConvention = CallingConvention.Cdecl)]
	public static extern int MiniDocCenterClosedCleanUp();

	[DllImport("FeaturesBridge.dll", EntryPoint = "SaveRPTState", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SaveRPTState();

	[DllImport("FeaturesBridge.dll", EntryPoint = "GetWindowsHapIdMessage", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetWindowsHapIdMessage();

	[DllImport("FeaturesBridge.dll", EntryPoint = "Get1099WindowsHapIdMsg", CallingConvention = CallingConvention.Cdecl)]
	public static extern int Get1099WindowsHapIdMsg();

	/// <summary>
	/// Both shorts travel by value as 16-bit integers in the order declared, so swapping
	/// viewPreference and panelPreference at a call site still compiles.
	/// </summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "SaveQBCalendarState", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SaveQBCalendarState(short viewPreference, short panelPreference);

	[DllImport("FeaturesBridge.dll", EntryPoint = "GetCalendarWindowsHapIdMessage", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetCalendarWindowsHapIdMessage();

	/// <summary>
	/// With no MarshalAs, the bool return is read as a four-byte Win32 BOOL where any nonzero value
	/// is true; the AlertName goes by pointer, so it must stay alive and unmoved for the call, for
	/// example as a stack local or inside a fixed block.
	/// </summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "GetAlertVisibilityInDashboard", CallingConvention = CallingConvention.Cdecl)]
	public unsafe static extern bool GetAlertVisibilityInDashboard(AlertName* alertName);

	[DllImport("FeaturesBridge.dll", EntryPoint = "GetPaafWindowHapIdMessage", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetPaafWindowHapIdMessage();

	[DllImport("FeaturesBridge.dll", EntryPoint = "SaveToDoRPTState", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SaveToDoRPTState();

	[DllImport("FeaturesBridge.dll", EntryPoint = "GetToDoWindowsHapIdMessage", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetToDoWindowsHapIdMessage();

	/// <summary>
	/// DecodePointer reverses EncodePointer within the same process; the reliability contract lets
	/// both run inside a constrained execution region, declaring that they succeed and do not
	/// corrupt state.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// The encoded value only means something to DecodePointer in this process, so it must be
	/// decoded before being called and must not be shared with another process.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// FreeNarrowString and FreeNarrowStringCopy both bind to the C runtime free under different
	/// names; each takes only blocks from that runtime's allocator, and null is ignored.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeNarrowString(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeNarrowStringCopy(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// Raises a native C++ exception described by the throw info and does not return, so code after
	/// the call is never reached.
	/// </summary>
	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	/// <summary>
	/// Operator delete: blocks come from @new, which takes them from the C runtime's heap.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void delete(void* p0) => free(p0);

	/// <summary>
	/// Reports an invalid argument and does not return to the caller.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	/// <summary>
	/// Forwards the byte count to malloc, and a null result means the allocation failed. A request
	/// of 0 may give either null or a unique block, so callers test the pointer rather than the
	/// size.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void* @new(ulong p0) => malloc(p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void InitializeRuntimeState();

	/// <summary>
	/// Copies p2 bytes from p1 to p0 even when the ranges overlap, such as shifting 10 bytes one
	/// place right in one buffer, and returns p0.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* memmove(void* p0, void* p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcp140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void __ExceptionPtrCopy(void* p0, void* p1);

	[DllImport("msvcp140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrDestroy(void* p0);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void DeallocateSizedBlock(void* p0, ulong p1) => free(p0);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void delete(void* p0, ulong p1) => free(p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

	/// <summary>
	/// Takes the source first and the target second.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void* AllocateBlock(ulong p0) => malloc(p0);

	/// <summary>
	/// Releases a BSTR from SysAllocString, SysAllocStringLen or SysAllocStringByteLen; null is
	/// ignored.
	/// </summary>
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SysFreeString(char* p0);

	/// <summary>
	/// Copies a null-terminated string into a new BSTR that stores its length ahead of the
	/// characters; null input gives null.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern char* SysAllocString(char* p0);

	/// <summary>
	/// Converts UTF-16 to a multibyte code page. With p3 = -1 the source is read through its
	/// terminator, and with p5 = 0 nothing is written and the needed size is returned, which is 4
	/// bytes for "abc". A result of 0 means failure.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void DeallocateBlock(void* p0) => free(p0);

	/// <summary>
	/// Stores p2 on the window under the name p1 and returns nonzero on success; only the pointer
	/// is kept, so what it points to must outlive the property.
	/// </summary>
	[DllImport("user32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int SetPropW(HWND__* p0, char* p1, void* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("user32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern int IsWindowVisible(HWND__* p0);

	/// <summary>
	/// A nonzero result only means the handle names a window now; a destroyed window's handle value
	/// can later be reused.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("user32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int IsWindow(HWND__* p0);

	/// <summary>
	/// Clears p0 before copying p1 into it, so p0 must already hold a valid VARIANT, such as one
	/// set up by VariantInit; a negative HRESULT means failure.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

	/// <summary>
	/// Marks the VARIANT empty without freeing anything it held, so it is meant for fresh storage,
	/// not for clearing a used value.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void VariantInit(tagVARIANT* p0);

	/// <summary>
	/// Turns an HRESULT into a thrown error and does not return.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _com_issue_error(int p0);

	/// <summary>
	/// Lowers a module's load count; handles from GetModuleHandleW did not raise that count and
	/// need no matching call.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int FreeLibrary(HINSTANCE__* p0);

	/// <summary>
	/// With a null name this returns the executable's own module; for a module that is not loaded
	/// it returns null.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern HINSTANCE__* GetModuleHandleW(char* p0);

	/// <summary>
	/// p1 must count the terminator, so copying "abc" needs at least 4. A 0 result means success,
	/// and a buffer that is too small goes to invalid-parameter handling instead of being
	/// truncated.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int strcpy_s(sbyte* p0, ulong p1, sbyte* p2);

	/// <summary>
	/// Works in the reverse direction: with p3 = -1 and p5 = 0 it returns the UTF-16 units needed
	/// with the terminator, which is 4 for "abc".
	/// </summary>
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

	/// <summary>
	/// SetFocus and SetActiveWindow return the window that held focus or activation before, or
	/// null, which a caller can keep in order to restore it.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("user32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern HWND__* SetFocus(HWND__* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("user32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern HWND__* SetActiveWindow(HWND__* p0);

	/// <summary>
	/// Reads the length from the BSTR's stored prefix rather than scanning, so embedded nulls count
	/// and null gives 0; for "abc" it returns 3 while SysStringByteLen returns 6.
	/// </summary>
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint SysStringLen(char* p0);

	/// <summary>
	/// Allocates p1 characters plus a terminator and copies p1 characters from p0; when p0 is null,
	/// nothing is copied.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* SysAllocStringLen(char* p0, uint p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void free(void* p0);

	/// <summary>
	/// Takes a spin count and then flags, and returns nonzero on success; each section it sets up
	/// needs one DeleteCriticalSection.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CAtlComModule* CreateComModule(CAtlComModule* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void InitComModule(CAtlComModule* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void TermComModule(CAtlComModule* p0);

	/// <summary>
	/// The default heap lasts as long as the process and must never be passed to HeapDestroy.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void* GetProcessHeap();

	/// <summary>
	/// Runs only once no thread owns or waits on the section, and the section cannot be entered
	/// again until it is initialized afresh.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// Fails while any window of the class still exists; p1 is the module that registered the
	/// class.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("user32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int UnregisterClassW(char* p0, HINSTANCE__* p1);

	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int HeapDestroy(void* p0);

	/// <summary>
	/// Takes heap, flags and byte count, and returns null on failure unless the flags ask for an
	/// exception.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* HeapAlloc(void* p0, uint p1, ulong p2);

	/// <summary>
	/// Takes a code, flags, an argument count capped at 15, and a pointer to that many ulong
	/// values.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void RaiseException(uint p0, uint p1, uint p2, ulong* p3);

	/// <summary>
	/// On failure this returns null and leaves the old block valid, so the old pointer must not be
	/// overwritten before the result is checked.
	/// </summary>
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* HeapReAlloc(void* p0, uint p1, void* p2, ulong p3);

	/// <summary>
	/// Counts bytes, which is twice SysStringLen for text from SysAllocString but can be odd for a
	/// BSTR from SysAllocStringByteLen.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern uint SysStringByteLen(char* p0);

	/// <summary>
	/// Copies p1 raw bytes with no character conversion and then adds a terminator.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern char* SysAllocStringByteLen(sbyte* p0, uint p1);

	/// <summary>
	/// Because every import sets SetLastError, the runtime saves the Win32 error after each call,
	/// and Marshal.GetLastWin32Error reads that saved value.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern uint GetLastError();

	/// <summary>
	/// Returns the usable size of the block, or ulong.MaxValue on failure rather than 0.
	/// </summary>
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong HeapSize(void* p0, uint p1, void* p2);

	/// <summary>
	/// Returns nonzero on success; the block must come from the same heap p0 and must not be
	/// touched after it is freed.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern int HeapFree(void* p0, uint p1, void* p2);

	/// <summary>
	/// Returns 0 when the text has no leading number, so "0" and "abc" give the same result;
	/// out-of-range values are not reported.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int atoi(sbyte* p0);

	/// <summary>
	/// Returns a code rather than a sign, 0 for less, 1 for equal and 2 for greater, so testing the
	/// result against 0 as with strcmp gives the wrong answer; p2 is a locale and p3 holds flags.
	/// </summary>
	[DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int VarBstrCmp(char* p0, char* p1, uint p2, uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	/// <summary>
	/// Runs the C runtime's exit-time cleanup, such as registered exit handlers, without ending the
	/// process.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _cexit();

	/// <summary>
	/// Blocks the thread for p0 milliseconds; a value of 0 only yields the rest of the time slice.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void Sleep(uint p0);

	/// <summary>
	/// Ends the process at once without running exit handlers, and terminate below also never
	/// returns.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("vcruntime140", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void terminate();

	/// <summary>
	/// MarshalAs U1 reads the return as a one-byte C++ bool, unlike the four-byte BOOL used for
	/// GetAlertVisibilityInDashboard. These four _Init_thread_* externs have no DllImport, so no
	/// library or calling convention is named for them.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool _Init_thread_wait(uint p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_notify();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_unlock();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init_thread_lock();
}
