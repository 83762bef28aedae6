/*
 * Connects native callers to managed report-center view models. Each native item struct stores a
 * pointer to a small wrapper, and the wrapper's first field holds the IntPtr of a GCHandle; the
 * Alloc, Set, Get/FromRoot and Free root helpers create, retarget, read and release that handle,
 * so native code can read and write managed properties through plain getter and setter functions.
 * Strings come in as null-terminated char or sbyte pointers and become managed strings; on the way
 * out they pass through ToNativeString. Enums are mapped case by case, with a fixed fallback for
 * unknown values, and report-center calls ignore their native self pointer and act on the
 * singleton Instance. The rest of the class holds runtime support: thin wrappers over native
 * allocation, string, handle, BSTR and critical-section calls, overflow-checked arithmetic, module
 * load and unload sequencing, a reference-counted lock, and the exit-callback tables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Interop;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for its lifetime, so native
    /// code can keep pointers to them. moduleUninitialized is switched from 0 to 1 once by an
    /// Interlocked.Exchange in DomainUnload, so the unload work runs a single time.
    /// </summary>
    [FixedAddressValueType]
    internal static int moduleUninitialized;
    [FixedAddressValueType]
    internal static Progress nativeProgress;
    [FixedAddressValueType]
    internal static Progress perAppDomainProgress;
    /// <summary>
    /// DomainUnload does nothing while this is still zero, so a module that never finished
    /// initializing skips the exit callbacks; ResetInitialized puts it back to zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int moduleInitialized;
    /// <summary>
    /// Cleared by ResetIsDefaultDomain along with the other progress fields when the module state
    /// is reset.
    /// </summary>
    [FixedAddressValueType]
    internal static bool isDefaultDomain;
    /// <summary>
    /// The progress fields start at Progress._none, and the Reset*Progress methods return them to
    /// that value.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress vtablesProgress;
    [FixedAddressValueType]
    internal static Progress perProcessProgress;
    /// <summary>
    /// End of the per-app-domain exit table. _initatexit_app_domain sets it equal to
    /// __onexitbegin_app_domain, so the table starts with no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Raw form of the GCHandle IntPtr for the lock object. GetLockHandle turns a non-null value
    /// back into a GCHandle, and SetLockObject clears it before storing a new handle.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;
    /// <summary>
    /// Counts InitLock calls not yet matched by ReleaseLock. AddLockRef resets it to 0 when it
    /// creates a fresh lock object, and ReleaseLockRef destroys the lock when it drops back to
    /// zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount;
    /// <summary>
    /// Number of callback slots in the app-domain table. _initatexit_app_domain sets it to 32,
    /// which is the 256-byte block divided by 8 bytes per function pointer.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit table. It is stored in EncodePointer form, so it must pass
    /// through DecodePointer before use.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Native state save. It runs from ReportCenterWndProc when message 2 arrives and from
    /// SaveReportState.
    /// </summary>
    [DllImport("reportbridge.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern void SaveRPTState();
    /// <summary>
    /// Supplies the message number that ReportCenterWndProc treats as the HapId query. The result
    /// is cached in rptCenterMsgQueryHapId after the first nonzero answer.
    /// </summary>
    [DllImport("reportbridge.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetWindowsHapIdMessage();

    /// <summary>
    /// DecodePointer reverses EncodePointer. The exit-table start pointers written by _initatexit_m
    /// and _initatexit_app_domain are stored encoded, so readers have to decode them.
    /// </summary>
    [DllImport("KERNEL32.dll")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern unsafe void* DecodePointer(void* _Ptr);
    [DllImport("KERNEL32.dll")]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* EncodePointer(void* _Ptr);
    /// <summary>
    /// Scalar new goes straight to malloc, so a failed allocation gives a null pointer rather than
    /// an exception; callers must check the result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void* @new(ulong p0) => malloc(p0);
    [DllImport("oleaut32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* SysAllocString(char* p0);
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void DeleteArray(void* p0, ulong p1) => free(p0);
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void delete(void* p0, ulong p1) => free(p0);
    [DllImport("msvcp140", EntryPoint = "?_Xlength_error@std@@YAXPEBD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowLengthError(sbyte* p0);
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void* NewArray(ulong p0) => malloc(p0);
    /// <summary>
    /// GetWideCharCount calls this with a null output buffer and length 0, so it returns only the
    /// number of wide characters needed and writes nothing.
    /// </summary>
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);
    [DllImport("msvcp140", EntryPoint = "?_Xout_of_range@std@@YAXPEBD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowOutOfRange(sbyte* p0);
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void DeleteArray(void* p0) => free(p0);
    /// <summary>
    /// Native C++ exception support: registering, filtering, querying and throwing exception
    /// objects across the managed boundary.
    /// </summary>
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void delete(void* p0) => free(p0);
    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();
    [DllImport("msvcp140", EntryPoint = "?_Xbad_alloc@std@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ThrowBadAlloc();
    /// <summary>
    /// memmove allows the source and destination ranges to overlap, which CopyChars depends on when
    /// it copies within one buffer.
    /// </summary>
    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);
    /// <summary>
    /// AssignExceptionPtr forwards here, and DestroyExceptionPtr forwards to __ExceptionPtrDestroy
    /// below.
    /// </summary>
    [DllImport("msvcp140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);
    [DllImport("msvcp140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrDestroy(void* p0);
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);
    /// <summary>
    /// Returns 0 on failure. InitCriticalSection then reads GetLastError and converts the code with
    /// HRESULT_FROM_WIN32.
    /// </summary>
    [DllImport("kernel32", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);
    /// <summary>
    /// These three ATL module entry points have no DllImport; MethodImplOptions.Unmanaged marks
    /// them as implemented in native code.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CAtlComModule* InitAtlComModule(ATL.CAtlComModule* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void TermAtlComModule(ATL.CAtlComModule* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyAtlComModule(ATL.CAtlComModule* p0);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GetProcessHeap();
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);
    /// <summary>
    /// Every delete and DeleteArray overload in this class ends here, whatever size argument it was
    /// given.
    /// </summary>
    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* p0);
    [DllImport("user32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int UnregisterClassW(char* p0, HINSTANCE__* p1);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int HeapDestroy(void* p0);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* HeapAlloc(void* p0, uint p1, ulong p2);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void RaiseException(uint p0, uint p1, uint p2, ulong* p3);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* HeapReAlloc(void* p0, uint p1, void* p2, ulong p3);
    /// <summary>
    /// CopyBstr uses the byte length from SysStringByteLen with SysAllocStringByteLen to copy the
    /// exact bytes of a BSTR, including any embedded nulls.
    /// </summary>
    [DllImport("oleaut32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint SysStringByteLen(char* p0);
    [DllImport("oleaut32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint GetLastError();
    [DllImport("oleaut32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong HeapSize(void* p0, uint p1, void* p2);
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int HeapFree(void* p0, uint p1, void* p2);
    /// <summary>
    /// BstrEquals treats only a return value of 1 from this comparison as equal.
    /// </summary>
    [DllImport("oleaut32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VarBstrCmp(char* p0, char* p1, uint p2, uint p3);
    [DllImport("oleaut32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SysFreeString(char* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();
    /// <summary>
    /// Called from NativeExitCallback only when this module owns native startup.
    /// </summary>
    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();
    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);
    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __security_init_cookie();
    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();
    [DllImport("vcruntime140", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool _Init_thread_wait(uint p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _Init_thread_notify();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _Init_thread_unlock();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _Init_thread_lock();
    /// <summary>
    /// Runs DestroyDateRangesMgr and then, only if bit 0 of flags is set, frees the 16-byte object.
    /// With flags 0 the memory stays for its owner to release. self is returned either way.
    /// </summary>
    internal unsafe static void* DeleteDateRangesMgr(DateRangesMgr* self, uint flags)
    {
        DestroyDateRangesMgr(self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 16ul);
        }
        return self;
    }

    /// <summary>
    /// A DateRangeItem's first field is the pointer to its wrapper; this reads that field without
    /// checking it.
    /// </summary>
    internal unsafe static DateRangeItemWrapper* GetDateRangeItemWrapper(DateRangeItem* self) => *(DateRangeItemWrapper**)self;

    /// <summary>
    /// Stores the wrapper pointer as the collection's first field. DestroyReportItemCollection
    /// later frees the wrapper's handle and deletes the wrapper, so the collection owns it from
    /// here on.
    /// </summary>
    internal unsafe static ReportItemCollection* InitReportItemCollection(ReportItemCollection* self, ReportItemCollectionWrapper* pWrapper)
    {
        *(ReportItemCollectionWrapper**)self = pWrapper;
        return self;
    }

    /// <summary>
    /// Same ownership rule as for report collections: DestroyLearningItemCollection releases the
    /// wrapper stored here.
    /// </summary>
    internal unsafe static LearningItemCollection* InitLearningItemCollection(LearningItemCollection* self, LearningItemCollectionWrapper* pWrapper)
    {
        *(LearningItemCollectionWrapper**)self = pWrapper;
        return self;
    }

    /// <summary>
    /// A native ReportCenterViewModel keeps its ReportItemCollection pointer as its first field,
    /// and this getter reads it.
    /// </summary>
    internal unsafe static ReportItemCollection* GetReportItemCollection(ReportCenterViewModel* self) => *(ReportItemCollection**)self;

    /// <summary>
    /// Takes ownership of pItem, which DestroyDateRangeItem frees later. A null pointer is allowed
    /// and makes the destroy a no-op.
    /// </summary>
    internal unsafe static DateRangeItem* InitDateRangeItem(DateRangeItem* self, DateRangeItemWrapper* pItem)
    {
        *(DateRangeItemWrapper**)self = pItem;
        return self;
    }

    /// <summary>
    /// A wrapper's first field is its GCHandle slot, so the wrapper pointer can be cast straight to
    /// DateRangeItemRoot*. The handle is freed before the 8-byte wrapper is deleted.
    /// </summary>
    internal unsafe static void DestroyDateRangeItem(DateRangeItem* self)
    {
        DateRangeItemWrapper* wrapper = *(DateRangeItemWrapper**)self;
        if (wrapper != null)
        {
            FreeDateRangeItemRoot((DateRangeItemRoot*)wrapper);
            delete(wrapper, 8ul);
        }
    }

    /// <summary>
    /// Frees the handle and, only when bit 0 of flags is set, the 8-byte wrapper. With flags 0 the
    /// wrapper memory is left for whoever embedded it.
    /// </summary>
    internal unsafe static void* DeleteDateRangeItemWrapper(DateRangeItemWrapper* self, uint flags)
    {
        FreeDateRangeItemRoot((DateRangeItemRoot*)self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    /// <summary>
    /// Frees only the handle and leaves the wrapper's memory in place.
    /// </summary>
    internal unsafe static void DestroyDateRangeItemWrapper(DateRangeItemWrapper* self) => FreeDateRangeItemRoot((DateRangeItemRoot*)self);

    /// <summary>
    /// Two dereferences: self holds the wrapper pointer, whose first field is the root slot, and
    /// GetDateRangeItemRoot turns that slot into the managed item.
    /// </summary>
    internal unsafe static void SetDateRangeItemID(DateRangeItem* self, int value) => GetDateRangeItemRoot(*(DateRangeItemRoot**)self).ID = value;

    internal unsafe static int GetDateRangeItemID(DateRangeItem* self) => GetDateRangeItemRoot(*(DateRangeItemRoot**)self).ID;

    /// <summary>
    /// Native and managed calendar enums differ, so each direction goes through
    /// ConvertCalendarType; values outside the three known cases become Fiscal.
    /// </summary>
    internal unsafe static void SetDateRangeItemCalendarType(DateRangeItem* self, DateRangesMgr.CalendarType value) => GetDateRangeItemRoot(*(DateRangeItemRoot**)self).CalendarType = ConvertCalendarType(value);

    internal unsafe static DateRangesMgr.CalendarType GetDateRangeItemCalendarType(DateRangeItem* self) => ConvertCalendarType(GetDateRangeItemRoot(*(DateRangeItemRoot**)self).CalendarType);

    /// <summary>
    /// new string(char*) copies up to the first null character, so the native buffer may be
    /// released as soon as this returns.
    /// </summary>
    internal unsafe static void SetDateRangeItemDisplayText(DateRangeItem* self, char* value) => GetDateRangeItemRoot(*(DateRangeItemRoot**)self).DisplayText = new string(value);

    /// <summary>
    /// Returns a fresh native copy made by ToNativeString from the managed DisplayText, not a
    /// pointer into managed memory.
    /// </summary>
    internal unsafe static char* GetDateRangeItemDisplayText(DateRangeItem* self) => ToNativeString(GetDateRangeItemRoot(*(DateRangeItemRoot**)self).DisplayText);

    internal unsafe static void SetDateRangeItemLow(DateRangeItem* self, char* value) => GetDateRangeItemRoot(*(DateRangeItemRoot**)self).DateRangeLow = new string(value);

    internal unsafe static char* GetDateRangeItemLow(DateRangeItem* self) => ToNativeString(GetDateRangeItemRoot(*(DateRangeItemRoot**)self).DateRangeLow);

    internal unsafe static void SetDateRangeItemHigh(DateRangeItem* self, char* value) => GetDateRangeItemRoot(*(DateRangeItemRoot**)self).DateRangeHigh = new string(value);

    internal unsafe static char* GetDateRangeItemHigh(DateRangeItem* self) => ToNativeString(GetDateRangeItemRoot(*(DateRangeItemRoot**)self).DateRangeHigh);

    /// <summary>
    /// GCHandle.FromIntPtr throws if the slot is zero, for example after FreeDateRangeItemRoot. A
    /// target still null from AllocDateRangeItemRoot comes back as null, and a target of another
    /// type fails the cast.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.DateRangeItem GetDateRangeItemRoot(DateRangeItemRoot* root) => (ReportCenter.ViewModel.DateRangeItem)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// GCHandle is a struct that only names an entry in the runtime handle table, so setting Target
    /// on this local copy retargets the handle that native code holds in the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static DateRangeItemRoot* SetDateRangeItemRoot(DateRangeItemRoot* root, ReportCenter.ViewModel.DateRangeItem value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// After Free the slot is zeroed so it no longer names a released handle. Freeing the same slot
    /// again would then fail inside the GCHandle conversion.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeDateRangeItemRoot(DateRangeItemRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Allocates a normal handle with a null target; SetDateRangeItemRoot has to run before any
    /// getter can return an object.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static DateRangeItemRoot* AllocDateRangeItemRoot(DateRangeItemRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Gives a new DateRangesMgr wrapper an empty handle, which SetDateRangesMgrRoot fills later.
    /// </summary>
    internal unsafe static DateRangesMgrWrapper* InitDateRangesMgrWrapper(DateRangesMgrWrapper* self)
    {
        AllocDateRangesMgrRoot((DateRangesMgrRoot*)self);
        return self;
    }

    /// <summary>
    /// Same deleting pattern as the item wrappers: the handle is always freed, and the 8-byte
    /// wrapper only when bit 0 of flags is set.
    /// </summary>
    internal unsafe static void* DeleteDateRangesMgrWrapper(DateRangesMgrWrapper* self, uint flags)
    {
        FreeDateRangesMgrRoot((DateRangesMgrRoot*)self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    internal unsafe static void DestroyDateRangesMgrWrapper(DateRangesMgrWrapper* self) => FreeDateRangesMgrRoot((DateRangesMgrRoot*)self);

    /// <summary>
    /// Same handle lookup as the item roots, cast to the utilities DateRangesMgr type.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.Utils.DateRangesMgr GetDateRangesMgrRoot(DateRangesMgrRoot* root) => (ReportCenter.Utils.DateRangesMgr)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// Retargets the manager handle in place; the slot's IntPtr stays the same.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static DateRangesMgrRoot* SetDateRangesMgrRoot(DateRangesMgrRoot* root, ReportCenter.Utils.DateRangesMgr value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Frees the manager handle and zeroes the slot so it no longer refers to the released handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeDateRangesMgrRoot(DateRangesMgrRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static DateRangesMgrRoot* AllocDateRangesMgrRoot(DateRangesMgrRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Same lookup as GetDateRangeItemRoot. SetReportItemDefaultDateRange uses it to reach the
    /// managed date range from a native item's wrapper.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.DateRangeItem DateRangeItemFromRoot(DateRangeItemRoot* root) => (ReportCenter.ViewModel.DateRangeItem)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// Native enum to the DateUtil CalendarType. Fiscal, Tax and CalendarYear map by name, and any
    /// other value also becomes Fiscal.
    /// </summary>
    internal static Intuit.QBWindows.DateUtil.CalendarType ConvertCalendarType(DateRangesMgr.CalendarType calType) => calType switch
        {
            DateRangesMgr.CalendarType.Fiscal => Intuit.QBWindows.DateUtil.CalendarType.Fiscal,
            DateRangesMgr.CalendarType.Tax => Intuit.QBWindows.DateUtil.CalendarType.Tax,
            DateRangesMgr.CalendarType.CalendarYear => Intuit.QBWindows.DateUtil.CalendarType.CalendarYear,
            _ => Intuit.QBWindows.DateUtil.CalendarType.Fiscal,
        };


    /// <summary>
    /// Reverse mapping with the same fallback, so an unrecognized DateUtil value reads back as
    /// Fiscal.
    /// </summary>
    internal static DateRangesMgr.CalendarType ConvertCalendarType(Intuit.QBWindows.DateUtil.CalendarType calType) => calType switch
    {
        Intuit.QBWindows.DateUtil.CalendarType.Fiscal => DateRangesMgr.CalendarType.Fiscal,
        Intuit.QBWindows.DateUtil.CalendarType.Tax => DateRangesMgr.CalendarType.Tax,
        Intuit.QBWindows.DateUtil.CalendarType.CalendarYear => DateRangesMgr.CalendarType.CalendarYear,
        _ => DateRangesMgr.CalendarType.Fiscal,
    };
    /// <summary>
    /// Reads the wrapper pointer stored as the LearningItem's first field.
    /// </summary>
    internal unsafe static LearningItemWrapper* GetLearningItemWrapper(LearningItem* self) => *(LearningItemWrapper**)self;

    /// <summary>
    /// Stores pItem as the item's wrapper; DestroyLearningItem frees it later.
    /// </summary>
    internal unsafe static LearningItem* InitLearningItem(LearningItem* self, LearningItemWrapper* pItem)
    {
        *(LearningItemWrapper**)self = pItem;
        return self;
    }

    /// <summary>
    /// A null wrapper is skipped. Otherwise the learning-item handle is freed and then the 8-byte
    /// wrapper is deleted.
    /// </summary>
    internal unsafe static void DestroyLearningItem(LearningItem* self)
    {
        LearningItemWrapper* wrapper = *(LearningItemWrapper**)self;
        if (wrapper != null)
        {
            FreeLearningItemRoot((LearningItemRoot*)wrapper);
            delete(wrapper, 8ul);
        }
    }

    /// <summary>
    /// The handle is always released, and the wrapper memory only when bit 0 of flags is set.
    /// </summary>
    internal unsafe static void* DeleteLearningItemWrapper(LearningItemWrapper* self, uint flags)
    {
        FreeLearningItemRoot((LearningItemRoot*)self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    internal unsafe static void DestroyLearningItemWrapper(LearningItemWrapper* self) => FreeLearningItemRoot((LearningItemRoot*)self);

    /// <summary>
    /// Every learning-item setter copies the native null-terminated text into a new managed string
    /// before assigning it, through the same two dereferences as the date range accessors.
    /// </summary>
    internal unsafe static void SetLearningItemTitle(LearningItem* self, char* value) => GetLearningItemRoot(*(LearningItemRoot**)self).Title = new string(value);

    /// <summary>
    /// The getters return a native copy made by ToNativeString, one per call.
    /// </summary>
    internal unsafe static char* GetLearningItemTitle(LearningItem* self) => ToNativeString(GetLearningItemRoot(*(LearningItemRoot**)self).Title);

    internal unsafe static void SetLearningItemDescription(LearningItem* self, char* value) => GetLearningItemRoot(*(LearningItemRoot**)self).Description = new string(value);

    internal unsafe static char* GetLearningItemDescription(LearningItem* self) => ToNativeString(GetLearningItemRoot(*(LearningItemRoot**)self).Description);

    internal unsafe static void SetLearningItemGroupTitle(LearningItem* self, char* value) => GetLearningItemRoot(*(LearningItemRoot**)self).GroupTitle = new string(value);

    internal unsafe static char* GetLearningItemGroupTitle(LearningItem* self) => ToNativeString(GetLearningItemRoot(*(LearningItemRoot**)self).GroupTitle);

    /// <summary>
    /// HapId is stored as given. ReportCenterWndProc reads a HapId through the view model's
    /// getHapID when it answers the query message.
    /// </summary>
    internal unsafe static void SetLearningItemHapId(LearningItem* self, char* value) => GetLearningItemRoot(*(LearningItemRoot**)self).HapId = new string(value);

    internal unsafe static char* GetLearningItemHapId(LearningItem* self) => ToNativeString(GetLearningItemRoot(*(LearningItemRoot**)self).HapId);

    internal unsafe static void SetLearningItemQBCommand(LearningItem* self, char* value) => GetLearningItemRoot(*(LearningItemRoot**)self).QBCommand = new string(value);

    internal unsafe static char* GetLearningItemQBCommand(LearningItem* self) => ToNativeString(GetLearningItemRoot(*(LearningItemRoot**)self).QBCommand);

    /// <summary>
    /// Fails if the slot has been freed and returns null while the handle target has not been set.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.LearningItem GetLearningItemRoot(LearningItemRoot* root) => (ReportCenter.ViewModel.LearningItem)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// Retargets the existing handle; native copies of the slot stay valid because the IntPtr does
    /// not change.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static LearningItemRoot* SetLearningItemRoot(LearningItemRoot* root, ReportCenter.ViewModel.LearningItem value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Zeroes the slot after freeing so no later call converts a released handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeLearningItemRoot(LearningItemRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Empty handle; SetLearningItemRoot gives it a target.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static LearningItemRoot* AllocLearningItemRoot(LearningItemRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// The collection's first field is its wrapper, and the wrapper's first field is the list
    /// handle; both are released here unless the wrapper is null.
    /// </summary>
    internal unsafe static void DestroyLearningItemCollection(LearningItemCollection* self)
    {
        LearningItemCollectionWrapper* wrapper = *(LearningItemCollectionWrapper**)self;
        if (wrapper != null)
        {
            FreeLearningItemListRoot((LearningItemListRoot*)wrapper);
            delete(wrapper, 8ul);
        }
    }

    /// <summary>
    /// Frees the list handle and, when bit 0 of flags is set, the 8-byte wrapper.
    /// </summary>
    internal unsafe static void* DeleteLearningItemCollectionWrapper(LearningItemCollectionWrapper* self, uint flags)
    {
        FreeLearningItemListRoot((LearningItemListRoot*)self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    internal unsafe static void DestroyLearningItemCollectionWrapper(LearningItemCollectionWrapper* self) => FreeLearningItemListRoot((LearningItemListRoot*)self);

    /// <summary>
    /// Resolves the native item to its managed LearningItem and appends it to the managed list.
    /// Unlike report items, this is a plain IList.Add with no threaded variant.
    /// </summary>
    internal unsafe static void AddLearningItem(LearningItemCollection* self, LearningItem* pItem)
    {
        LearningItemWrapper* wrapper = *(LearningItemWrapper**)pItem;
        GetLearningItemListRoot(*(LearningItemListRoot**)self).Add(LearningItemFromRoot((LearningItemRoot*)wrapper));
    }

    /// <summary>
    /// IList.Remove returns false when the item is absent; that result is dropped, so removing an
    /// unknown item does nothing.
    /// </summary>
    internal unsafe static void RemoveLearningItem(LearningItemCollection* self, LearningItem* pItem)
    {
        LearningItemWrapper* wrapper = *(LearningItemWrapper**)pItem;
        GetLearningItemListRoot(*(LearningItemListRoot**)self).Remove(LearningItemFromRoot((LearningItemRoot*)wrapper));
    }

    /// <summary>
    /// Count of the managed list behind the collection handle.
    /// </summary>
    internal unsafe static int GetLearningItemCount(LearningItemCollection* self) => GetLearningItemListRoot(*(LearningItemListRoot**)self).Count;

    /// <summary>
    /// The handle target is cast to the IList interface, so any list type set through
    /// SetLearningItemListRoot works.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static IList<ReportCenter.ViewModel.LearningItem> GetLearningItemListRoot(LearningItemListRoot* root) => (IList<ReportCenter.ViewModel.LearningItem>)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeLearningItemListRoot(LearningItemListRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Same lookup as GetLearningItemRoot; AddLearningItem and RemoveLearningItem use it.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.LearningItem LearningItemFromRoot(LearningItemRoot* root) => (ReportCenter.ViewModel.LearningItem)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// Reads the wrapper pointer stored as the ReportItem's first field.
    /// </summary>
    internal unsafe static ReportItemWrapper* GetReportItemWrapper(ReportItem* self) => *(ReportItemWrapper**)self;

    /// <summary>
    /// Maps the managed filter to the native panel enum. Any filter outside the seven listed
    /// becomes SelectedPanelEnum.None.
    /// </summary>
    internal static ReportCenterViewModel.SelectedPanelEnum ToSelectedPanel(ReportCenter.ViewModel.ReportFilter rFilter) => rFilter switch
    {
        ReportCenter.ViewModel.ReportFilter.Favorites => ReportCenterViewModel.SelectedPanelEnum.Favorites,
        ReportCenter.ViewModel.ReportFilter.ReportsAll => ReportCenterViewModel.SelectedPanelEnum.ReportsAll,
        ReportCenter.ViewModel.ReportFilter.Memorized => ReportCenterViewModel.SelectedPanelEnum.Memorized,
        ReportCenter.ViewModel.ReportFilter.QbmResults => ReportCenterViewModel.SelectedPanelEnum.QbmResults,
        ReportCenter.ViewModel.ReportFilter.Recent => ReportCenterViewModel.SelectedPanelEnum.Recent,
        ReportCenter.ViewModel.ReportFilter.Suggested => ReportCenterViewModel.SelectedPanelEnum.Suggested,
        ReportCenter.ViewModel.ReportFilter.Samples => ReportCenterViewModel.SelectedPanelEnum.Samples,
        _ => ReportCenterViewModel.SelectedPanelEnum.None,
    };


    /// <summary>
    /// Reverse of ToSelectedPanel, but None and any unknown panel map to ReportsAll, so a None
    /// round trip comes back as ReportsAll.
    /// </summary>
    internal static ReportCenter.ViewModel.ReportFilter ToReportFilter(ReportCenterViewModel.SelectedPanelEnum selectedPanel) => selectedPanel switch
    {
        ReportCenterViewModel.SelectedPanelEnum.ReportsAll => ReportCenter.ViewModel.ReportFilter.ReportsAll,
        ReportCenterViewModel.SelectedPanelEnum.QbmResults => ReportCenter.ViewModel.ReportFilter.QbmResults,
        ReportCenterViewModel.SelectedPanelEnum.Recent => ReportCenter.ViewModel.ReportFilter.Recent,
        ReportCenterViewModel.SelectedPanelEnum.Suggested => ReportCenter.ViewModel.ReportFilter.Suggested,
        ReportCenterViewModel.SelectedPanelEnum.Favorites => ReportCenter.ViewModel.ReportFilter.Favorites,
        ReportCenterViewModel.SelectedPanelEnum.Memorized => ReportCenter.ViewModel.ReportFilter.Memorized,
        ReportCenterViewModel.SelectedPanelEnum.Samples => ReportCenter.ViewModel.ReportFilter.Samples,
        _ => ReportCenter.ViewModel.ReportFilter.ReportsAll,
    };


    /// <summary>
    /// Unknown managed views map to ReportViewEnum.None.
    /// </summary>
    internal static ReportCenterViewModel.ReportViewEnum ToReportViewEnum(ReportCenter.ViewModel.ReportView rView) => rView switch
    {
        ReportCenter.ViewModel.ReportView.StdReports => ReportCenterViewModel.ReportViewEnum.StdReports,
        ReportCenter.ViewModel.ReportView.MemReports => ReportCenterViewModel.ReportViewEnum.MemReports,
        ReportCenter.ViewModel.ReportView.IndReports => ReportCenterViewModel.ReportViewEnum.IndReports,
        _ => ReportCenterViewModel.ReportViewEnum.None,
    };


    /// <summary>
    /// None and unknown values map to StdReports, so StdReports is the default view.
    /// </summary>
    internal static ReportCenter.ViewModel.ReportView ToReportView(ReportCenterViewModel.ReportViewEnum rViewEnum) => rViewEnum switch
    {
        ReportCenterViewModel.ReportViewEnum.StdReports => ReportCenter.ViewModel.ReportView.StdReports,
        ReportCenterViewModel.ReportViewEnum.MemReports => ReportCenter.ViewModel.ReportView.MemReports,
        ReportCenterViewModel.ReportViewEnum.IndReports => ReportCenter.ViewModel.ReportView.IndReports,
        _ => ReportCenter.ViewModel.ReportView.StdReports,
    };


    /// <summary>
    /// Gives a new collection wrapper an empty handle. SetReportItemsCollectionRoot must attach the
    /// managed collection before any add, remove or count call.
    /// </summary>
    internal unsafe static ReportItemCollectionWrapper* InitReportItemCollectionWrapper(ReportItemCollectionWrapper* self)
    {
        AllocReportItemsCollectionRoot((ReportItemsCollectionRoot*)self);
        return self;
    }

    /// <summary>
    /// Empty list handle; SetLearningItemListRoot must supply the IList before AddLearningItem or
    /// GetLearningItemCount are used.
    /// </summary>
    internal unsafe static LearningItemCollectionWrapper* InitLearningItemCollectionWrapper(LearningItemCollectionWrapper* self)
    {
        AllocLearningItemListRoot((LearningItemListRoot*)self);
        return self;
    }

    /// <summary>
    /// Destroys the collection, which releases its wrapper, and frees the 8-byte collection object
    /// only when bit 0 of flags is set.
    /// </summary>
    internal unsafe static void* DeleteReportItemCollection(ReportItemCollection* self, uint flags)
    {
        DestroyReportItemCollection(self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    /// <summary>
    /// Same deleting pattern as DeleteReportItemCollection, for learning collections.
    /// </summary>
    internal unsafe static void* DeleteLearningItemCollection(LearningItemCollection* self, uint flags)
    {
        DestroyLearningItemCollection(self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    /// <summary>
    /// The self pointer is not used; this and DoRecentViewRefresh act on the singleton
    /// ReportCenterViewModel.Instance.
    /// </summary>
    internal unsafe static void DoMemFavRecentPanelRefresh(ReportCenterViewModel* self) => ReportCenter.ViewModel.ReportCenterViewModel.Instance.DoMemFavRecentPanelRefresh();

    internal unsafe static void DoRecentViewRefresh(ReportCenterViewModel* self) => ReportCenter.ViewModel.ReportCenterViewModel.Instance.DoRecentViewRefresh();

    /// <summary>
    /// Reads the singleton's ActiveFilter with the same mapping as ToSelectedPanel; unknown filters
    /// give None.
    /// </summary>
    internal unsafe static ReportCenterViewModel.SelectedPanelEnum GetActiveFilter(ReportCenterViewModel* self) => ReportCenter.ViewModel.ReportCenterViewModel.Instance.ActiveFilter switch
    {
        ReportCenter.ViewModel.ReportFilter.Favorites => ReportCenterViewModel.SelectedPanelEnum.Favorites,
        ReportCenter.ViewModel.ReportFilter.ReportsAll => ReportCenterViewModel.SelectedPanelEnum.ReportsAll,
        ReportCenter.ViewModel.ReportFilter.Memorized => ReportCenterViewModel.SelectedPanelEnum.Memorized,
        ReportCenter.ViewModel.ReportFilter.QbmResults => ReportCenterViewModel.SelectedPanelEnum.QbmResults,
        ReportCenter.ViewModel.ReportFilter.Recent => ReportCenterViewModel.SelectedPanelEnum.Recent,
        ReportCenter.ViewModel.ReportFilter.Suggested => ReportCenterViewModel.SelectedPanelEnum.Suggested,
        ReportCenter.ViewModel.ReportFilter.Samples => ReportCenterViewModel.SelectedPanelEnum.Samples,
        _ => ReportCenterViewModel.SelectedPanelEnum.None,
    };


    /// <summary>
    /// Writes the singleton's ActiveFilter with the same mapping as ToReportFilter; None and
    /// unknown panels select ReportsAll.
    /// </summary>
    internal unsafe static void SetActiveFilter(ReportCenterViewModel* self, ReportCenterViewModel.SelectedPanelEnum tabEnum)
    {
        ReportCenter.ViewModel.ReportCenterViewModel.Instance.ActiveFilter = tabEnum switch
        {
            ReportCenterViewModel.SelectedPanelEnum.ReportsAll => ReportCenter.ViewModel.ReportFilter.ReportsAll,
            ReportCenterViewModel.SelectedPanelEnum.QbmResults => ReportCenter.ViewModel.ReportFilter.QbmResults,
            ReportCenterViewModel.SelectedPanelEnum.Recent => ReportCenter.ViewModel.ReportFilter.Recent,
            ReportCenterViewModel.SelectedPanelEnum.Suggested => ReportCenter.ViewModel.ReportFilter.Suggested,
            ReportCenterViewModel.SelectedPanelEnum.Favorites => ReportCenter.ViewModel.ReportFilter.Favorites,
            ReportCenterViewModel.SelectedPanelEnum.Memorized => ReportCenter.ViewModel.ReportFilter.Memorized,
            ReportCenterViewModel.SelectedPanelEnum.Samples => ReportCenter.ViewModel.ReportFilter.Samples,
            _ => ReportCenter.ViewModel.ReportFilter.ReportsAll,
        };
    }

    /// <summary>
    /// Copies the native category name into a managed string on the singleton; self is not used.
    /// </summary>
    internal unsafe static void SetActiveCategory(ReportCenterViewModel* self, char* catName) => ReportCenter.ViewModel.ReportCenterViewModel.Instance.ActiveCategory = new string(catName);

    /// <summary>
    /// Frees the report item handle, then the 8-byte wrapper only when bit 0 of flags is set.
    /// </summary>
    internal unsafe static void* DeleteReportItemWrapper(ReportItemWrapper* self, uint flags)
    {
        FreeReportItemRoot((ReportItemRoot*)self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    /// <summary>
    /// Same deleting pattern for selection information wrappers.
    /// </summary>
    internal unsafe static void* DeleteSelectionInformationWrapper(SelectionInformationWrapper* self, uint flags)
    {
        FreeSelectionInformationRoot((SelectionInformationRoot*)self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    /// <summary>
    /// Handle-only release; the wrapper's memory is left alone.
    /// </summary>
    internal unsafe static void DestroyReportItemWrapper(ReportItemWrapper* self) => FreeReportItemRoot((ReportItemRoot*)self);

    internal unsafe static void DestroySelectionInformationWrapper(SelectionInformationWrapper* self) => FreeSelectionInformationRoot((SelectionInformationRoot*)self);

    /// <summary>
    /// The event wrapper's first field points to a ViewModelEventsWrapper. When present, its handle
    /// is freed and it is deleted as 8 bytes.
    /// </summary>
    internal unsafe static void DestroyReportCenterViewModelEventWrapper(ReportCenterViewModelEventWrapper* self)
    {
        ViewModelEventsWrapper* wrapper = *(ViewModelEventsWrapper**)self;
        if (wrapper != null)
        {
            FreeViewModelEventsRoot((ViewModelEventsRoot*)wrapper);
            delete(wrapper, 8ul);
        }
    }

    /// <summary>
    /// The events handle is always freed, and the wrapper memory only when bit 0 of flags is set.
    /// </summary>
    internal unsafe static void* DeleteViewModelEventsWrapper(ViewModelEventsWrapper* self, uint flags)
    {
        FreeViewModelEventsRoot((ViewModelEventsRoot*)self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    internal unsafe static void DestroyViewModelEventsWrapper(ViewModelEventsWrapper* self) => FreeViewModelEventsRoot((ViewModelEventsRoot*)self);

    /// <summary>
    /// Both setters copy the native text and assign it to the singleton view model, ignoring self.
    /// </summary>
    internal unsafe static void SetSearchFolder(ReportCenterViewModel* self, char* value) => ReportCenter.ViewModel.ReportCenterViewModel.Instance.SearchFolder = new string(value);

    internal unsafe static void SetIndustriesXml(ReportCenterViewModel* self, char* xmlData) => ReportCenter.ViewModel.ReportCenterViewModel.Instance.IndustriesXml = new string(xmlData);

    /// <summary>
    /// The XML request arrives as 8-bit, null-terminated text and is copied into a managed string.
    /// The boolean result of UploadQBRFile is passed back as a one-byte value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ShareReportInterop(sbyte* szXMLRequest, [MarshalAs(UnmanagedType.U1)] bool finalUpload)
    {
        string xmlRequest = new string(szXMLRequest);
        return ReportCenter.ViewModel.ReportCenterViewModel.Instance.UploadQBRFile(xmlRequest, finalUpload);
    }

    /// <summary>
    /// Both out strings start as null and are filled by the share-template view through ref
    /// parameters. Each is then converted with ToNativeString and written through the caller's
    /// pointers, so both pointers must be writable.
    /// </summary>
    internal unsafe static void GetReportTitleAndDescInterop(char** title, char** description)
    {
        string reportTitle = null;
        string reportDescription = null;
        ReportCenter.ViewModel.ShareTemplateViewModel.Instance.GetReportTitleAndDescFromView(ref reportTitle, ref reportDescription);
        *title = ToNativeString(reportTitle);
        *description = ToNativeString(reportDescription);
    }

    /// <summary>
    /// Looks up the managed SelectionInformation through its handle slot, with the same failure
    /// rules as the other root getters.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.SelectionInformation GetSelectionInformationRoot(SelectionInformationRoot* root) => (ReportCenter.ViewModel.SelectionInformation)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// Retargets the selection handle in place.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static SelectionInformationRoot* SetSelectionInformationRoot(SelectionInformationRoot* root, ReportCenter.ViewModel.SelectionInformation value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Frees the selection handle and zeroes the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeSelectionInformationRoot(SelectionInformationRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Empty selection handle, to be set by SetSelectionInformationRoot.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static SelectionInformationRoot* AllocSelectionInformationRoot(SelectionInformationRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Attaches a ViewModelEvents object to an existing events handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ViewModelEventsRoot* SetViewModelEventsRoot(ViewModelEventsRoot* root, ViewModelEvents value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Frees the events handle; DestroyReportCenterViewModelEventWrapper and the events wrapper
    /// deleters rely on it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeViewModelEventsRoot(ViewModelEventsRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Empty events handle, to be filled by SetViewModelEventsRoot.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static ViewModelEventsRoot* AllocViewModelEventsRoot(ViewModelEventsRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Attaches the managed learning-item list that AddLearningItem, RemoveLearningItem and
    /// GetLearningItemCount work on.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static LearningItemListRoot* SetLearningItemListRoot(LearningItemListRoot* root, IList<ReportCenter.ViewModel.LearningItem> value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Empty list handle used by InitLearningItemCollectionWrapper.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static LearningItemListRoot* AllocLearningItemListRoot(LearningItemListRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Attaches the managed ReportItemsCollection used by the report collection functions.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ReportItemsCollectionRoot* SetReportItemsCollectionRoot(ReportItemsCollectionRoot* root, ReportCenter.ViewModel.ReportItemsCollection value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Frees the report collection handle and zeroes the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeReportItemsCollectionRoot(ReportItemsCollectionRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Empty collection handle used by InitReportItemCollectionWrapper.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static ReportItemsCollectionRoot* AllocReportItemsCollectionRoot(ReportItemsCollectionRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// The report item getters and setters reach the managed ReportItem through this lookup.
    /// ReportItemFromRoot below does the same thing and serves the collection add and remove calls.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.ReportItem GetReportItemRoot(ReportItemRoot* root) => (ReportCenter.ViewModel.ReportItem)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.ReportItem ReportItemFromRoot(ReportItemRoot* root) => (ReportCenter.ViewModel.ReportItem)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// Retargets a report item handle in place.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ReportItemRoot* SetReportItemRoot(ReportItemRoot* root, ReportCenter.ViewModel.ReportItem value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Frees a report item handle; DestroyReportItem and the report wrapper deleters call it before
    /// releasing memory.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeReportItemRoot(ReportItemRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Empty report item handle, to be filled by SetReportItemRoot.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static ReportItemRoot* AllocReportItemRoot(ReportItemRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// ReportCenterWindow carries no state here, so assignment, copy and construction return self
    /// unchanged.
    /// </summary>
    internal unsafe static ReportCenterWindow* AssignReportCenterWindow(ReportCenterWindow* self, ReportCenterWindow* other) => self;

    internal unsafe static ReportCenterWindow* CopyReportCenterWindow(ReportCenterWindow* self, ReportCenterWindow* other) => self;

    internal unsafe static ReportCenterWindow* InitReportCenterWindow(ReportCenterWindow* self) => self;

    /// <summary>
    /// Each of these tracking and navigation calls copies its native strings and forwards them to
    /// the PreLoadReportCenterDlls singleton.
    /// </summary>
    internal unsafe static void NavigateURL(char* url) => ReportCenter.PreLoadReportCenterDlls.Instance.NavigateURL(new string(url));

    internal static void UseQaTrackingURL() => ReportCenter.PreLoadReportCenterDlls.Instance.UseQaTrackingURL();

    internal unsafe static void TrackPage(char* pageName, char* productName) => ReportCenter.PreLoadReportCenterDlls.Instance.TrackPage(new string(pageName), new string(productName));

    internal unsafe static void TrackPageWithVisitorID(char* pageName, char* productName, char* visitorId) => ReportCenter.PreLoadReportCenterDlls.Instance.TrackPageWithVisitorID(new string(pageName), new string(productName), new string(visitorId));

    internal unsafe static void TrackCustomLink(char* linkName, char* productName) => ReportCenter.PreLoadReportCenterDlls.Instance.TrackCustomLink(new string(linkName), new string(productName));

    internal unsafe static void TrackEvent(char* eventName, char* eventOutcome, char* detail, char* productName) => ReportCenter.PreLoadReportCenterDlls.Instance.TrackEvent(new string(eventName), new string(eventOutcome), new string(detail), new string(productName));

    /// <summary>
    /// Loading is deferred: a ReportCenterWindowWrapper captures the parent handle, position, size
    /// and tracking flag, and its work is queued on the current thread's dispatcher. The return
    /// value is always a null window handle; the window later comes from GetPreLoadRunningHwnd.
    /// </summary>
    internal unsafe static HWND__* PreLoadReportCenter(HWND__* parent, int x, int y, int width, int height, [MarshalAs(UnmanagedType.U1)] bool useQATrackingURL)
    {
        ReportCenterWindowWrapper reportCenterWindowWrapper = new ReportCenterWindowWrapper();
        reportCenterWindowWrapper.parentHandle = parent;
        reportCenterWindowWrapper.x = x;
        reportCenterWindowWrapper.y = y;
        reportCenterWindowWrapper.width = width;
        reportCenterWindowWrapper.height = height;
        reportCenterWindowWrapper.useQATrackingURL = useQATrackingURL;
        // ApplicationIdle priority makes the load wait until the dispatcher has finished more
        // urgent work. The delegate is bound by the method name PreLoadReportCenterDlls, so
        // renaming that method makes CreateDelegate throw at run time.
        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, System.Delegate.CreateDelegate(typeof(PreloadAction), reportCenterWindowWrapper, "PreLoadReportCenterDlls"));
        return (HWND__*)0L;
    }

    /// <summary>
    /// Sets the shared running flag that IsPreLoadRunning reports. ReportCenterWndProc clears it
    /// when message 2 arrives.
    /// </summary>
    internal static void SetPreLoadRunning([MarshalAs(UnmanagedType.U1)] bool isRunning) => PreLoadReportCenterDlls_isRunning = isRunning;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPreLoadRunning() => PreLoadReportCenterDlls_isRunning;

    /// <summary>
    /// Returns the stored window handle of the running preload.
    /// </summary>
    internal unsafe static HWND__* GetPreLoadRunningHwnd() => PreLoadReportCenterDlls_runningHwnd;

    /// <summary>
    /// A window hook with two cases. Message 2 saves native report state and marks the preload as
    /// not running. The registered HapId query message copies the current HapId into the buffer at
    /// lParam. It always returns zero and never sets handled.
    /// </summary>
    internal static nint ReportCenterWndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
    {
        if (msg != 2)
        {
            // The query message number is fetched once and cached. If GetWindowsHapIdMessage
            // returns 0, the lookup is retried on the next message.
            if (rptCenterMsgQueryHapId == 0)
            {
                rptCenterMsgQueryHapId = GetWindowsHapIdMessage();
            }
            if (rptCenterMsgQueryHapId == msg)
            {
                string hapID = ReportCenter.ViewModel.ReportCenterViewModel.Instance.getHapID();
                if (hapID != null && hapID.Length > 0)
                {
                    // Copies hapID.Length characters without a terminating null, so the caller's
                    // buffer at lParam must hold at least that many chars and supply its own
                    // terminator. A null or empty HapId leaves the buffer untouched.
                    System.Runtime.InteropServices.Marshal.Copy(hapID.ToCharArray(), 0, lParam, hapID.Length);
                }
            }
        }
        else
        {
            // State is saved before the flag is cleared, so a caller that sees IsPreLoadRunning
            // return false finds the saved state already written.
            SaveRPTState();
            PreLoadReportCenterDlls_isRunning = false;
        }
        return System.IntPtr.Zero;
    }

    /// <summary>
    /// Lets callers save report state directly, without the window message.
    /// </summary>
    internal static void SaveReportState() => SaveRPTState();

    /// <summary>
    /// Stores pItem as the item's wrapper; DestroyReportItem or DeleteReportItem later frees it.
    /// </summary>
    internal unsafe static ReportItem* InitReportItem(ReportItem* self, ReportItemWrapper* pItem)
    {
        *(ReportItemWrapper**)self = pItem;
        return self;
    }

    /// <summary>
    /// A null wrapper is skipped. Otherwise the managed handle is released before the 8-byte
    /// wrapper memory.
    /// </summary>
    internal unsafe static void DestroyReportItem(ReportItem* self)
    {
        ReportItemWrapper* wrapper = *(ReportItemWrapper**)self;
        if (wrapper != null)
        {
            FreeReportItemRoot((ReportItemRoot*)wrapper);
            delete(wrapper, 8ul);
        }
    }

    /// <summary>
    /// Report item string setters copy the native text into a managed string, and the getters
    /// return a fresh copy made by ToNativeString.
    /// </summary>
    internal unsafe static void SetReportItemStdRptID(ReportItem* self, char* value) => GetReportItemRoot(*(ReportItemRoot**)self).StdRptID = new string(value);

    internal unsafe static char* GetReportItemStdRptID(ReportItem* self) => ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).StdRptID);

    internal unsafe static void SetReportItemMemRptID(ReportItem* self, char* value) => GetReportItemRoot(*(ReportItemRoot**)self).MemRptID = new string(value);

    internal unsafe static char* GetReportItemMemRptID(ReportItem* self) => ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).MemRptID);

    internal unsafe static void SetReportItemTitle(ReportItem* self, char* value) => GetReportItemRoot(*(ReportItemRoot**)self).Title = new string(value);

    internal unsafe static char* GetReportItemTitle(ReportItem* self) => ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).Title);

    internal unsafe static void SetReportItemDescription(ReportItem* self, char* value) => GetReportItemRoot(*(ReportItemRoot**)self).Description = new string(value);

    internal unsafe static char* GetReportItemDescription(ReportItem* self) => ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).Description);

    internal unsafe static void SetReportItemGroupTitle(ReportItem* self, char* value) => GetReportItemRoot(*(ReportItemRoot**)self).GroupTitle = new string(value);

    internal unsafe static char* GetReportItemGroupTitle(ReportItem* self) => ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).GroupTitle);

    internal unsafe static void SetReportItemSubGroupTitle(ReportItem* self, char* value) => GetReportItemRoot(*(ReportItemRoot**)self).SubGroupTitle = new string(value);

    internal unsafe static char* GetReportItemSubGroupTitle(ReportItem* self) => ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).SubGroupTitle);

    internal unsafe static void SetReportItemHelpID(ReportItem* self, char* value) => GetReportItemRoot(*(ReportItemRoot**)self).HelpID = new string(value);

    internal unsafe static char* GetReportItemHelpID(ReportItem* self) => ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).HelpID);

    /// <summary>
    /// The text becomes a Uri with RelativeOrAbsolute, so relative paths are accepted as well as
    /// absolute ones; text that fits neither form makes the Uri constructor throw.
    /// </summary>
    internal unsafe static void SetReportItemThumbnailUri(ReportItem* self, char* value) => GetReportItemRoot(*(ReportItemRoot**)self).ThumbnailUri = new Uri(new string(value), UriKind.RelativeOrAbsolute);

    /// <summary>
    /// Reads the Uri back through ToString, not as the original text.
    /// </summary>
    internal unsafe static char* GetReportItemThumbnailUri(ReportItem* self) => ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).ThumbnailUri.ToString());

    /// <summary>
    /// Priority passes through unchanged in both directions.
    /// </summary>
    internal unsafe static void SetReportItemPriority(ReportItem* self, int value) => GetReportItemRoot(*(ReportItemRoot**)self).Priority = value;

    internal unsafe static int GetReportItemPriority(ReportItem* self) => GetReportItemRoot(*(ReportItemRoot**)self).Priority;

    internal unsafe static void SetReportItemIsFavorite(ReportItem* self, [MarshalAs(UnmanagedType.U1)] bool value) => GetReportItemRoot(*(ReportItemRoot**)self).IsFavorite = value;

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetReportItemIsFavorite(ReportItem* self) => GetReportItemRoot(*(ReportItemRoot**)self).IsFavorite;

    /// <summary>
    /// Parses the native text with DateTime.TryParse under the current culture. Text that does not
    /// parse is ignored, so the previous LastViewed value stays.
    /// </summary>
    internal unsafe static void SetReportItemLastViewed(ReportItem* self, char* value)
    {
        if (DateTime.TryParse(new string(value), out var result))
        {
            // The parsed value is stored as UTC; GetReportItemLastViewed converts it back to local
            // time when reading.
            DateTime lastViewed = result.ToUniversalTime();
            GetReportItemRoot(*(ReportItemRoot**)self).LastViewed = lastViewed;
        }
    }

    /// <summary>
    /// DateTime.MinValue marks an item that was never viewed and reads back as an empty string, not
    /// as a formatted date.
    /// </summary>
    internal unsafe static char* GetReportItemLastViewed(ReportItem* self)
    {
        if (GetReportItemRoot(*(ReportItemRoot**)self).LastViewed == DateTime.MinValue)
        {
            return ToNativeString("");
        }

        // The stored UTC value is turned back into local time, as the setter took it. The "u" format
        // gives "yyyy-MM-dd HH:mm:ssZ", and the trailing Z is removed. Example: 2:05:09 PM on 3
        // January 2020 gives "2020-01-03 14:05:09".
        return ToNativeString(GetReportItemRoot(*(ReportItemRoot**)self).LastViewed.ToLocalTime().ToString("u").Replace("Z", ""));
    }
    /// <summary>
    /// IsSuggested is copied across as a one-byte bool.
    /// </summary>
    internal unsafe static void SetReportItemIsSuggested(ReportItem* self, [MarshalAs(UnmanagedType.U1)] bool value) => GetReportItemRoot(*(ReportItemRoot**)self).IsSuggested = value;

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetReportItemIsSuggested(ReportItem* self) => GetReportItemRoot(*(ReportItemRoot**)self).IsSuggested;

    /// <summary>
    /// pItem's first field is its DateRangeItemWrapper, which is resolved to the managed
    /// DateRangeItem. The report item then refers to that shared object, not a copy.
    /// </summary>
    internal unsafe static void SetReportItemDefaultDateRange(ReportItem* self, DateRangeItem* pItem)
    {
        DateRangeItemWrapper* pDateRangeItemWrapper = *(DateRangeItemWrapper**)pItem;
        GetReportItemRoot(*(ReportItemRoot**)self).DefaultDateRangeItem = DateRangeItemFromRoot((DateRangeItemRoot*)pDateRangeItemWrapper);
    }

    /// <summary>
    /// IsStdRpt and IsIndustry only have getters here; native code cannot set them.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetReportItemIsStdRpt(ReportItem* self) => GetReportItemRoot(*(ReportItemRoot**)self).IsStdRpt;

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetReportItemIsIndustry(ReportItem* self) => GetReportItemRoot(*(ReportItemRoot**)self).IsIndustry;

    /// <summary>
    /// Releases the collection's handle and deletes its 8-byte wrapper; a null wrapper is skipped.
    /// </summary>
    internal unsafe static void DestroyReportItemCollection(ReportItemCollection* self)
    {
        ReportItemCollectionWrapper* wrapper = *(ReportItemCollectionWrapper**)self;
        if (wrapper != null)
        {
            FreeReportItemsCollectionRoot((ReportItemsCollectionRoot*)wrapper);
            delete(wrapper, 8ul);
        }
    }

    /// <summary>
    /// The handle is always freed, and the wrapper memory only when bit 0 of flags is set.
    /// </summary>
    internal unsafe static void* DeleteReportItemCollectionWrapper(ReportItemCollectionWrapper* self, uint flags)
    {
        FreeReportItemsCollectionRoot((ReportItemsCollectionRoot*)self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    internal unsafe static void DestroyReportItemCollectionWrapper(ReportItemCollectionWrapper* self) => FreeReportItemsCollectionRoot((ReportItemsCollectionRoot*)self);

    /// <summary>
    /// Resolves the native item to its managed ReportItem and adds it through the collection's
    /// ThreadedAdd, passing true.
    /// </summary>
    internal unsafe static void AddReportItem(ReportItemCollection* self, ReportItem* pItem)
    {
        ReportItemWrapper* pWrapper = *(ReportItemWrapper**)pItem;
        GetReportItemsCollectionRoot(*(ReportItemsCollectionRoot**)self).ThreadedAdd(ReportItemFromRoot((ReportItemRoot*)pWrapper), true);
    }

    /// <summary>
    /// Removal also goes through the threaded variant with true.
    /// </summary>
    internal unsafe static void RemoveReportItem(ReportItemCollection* self, ReportItem* pItem)
    {
        ReportItemWrapper* pWrapper = *(ReportItemWrapper**)pItem;
        GetReportItemsCollectionRoot(*(ReportItemsCollectionRoot**)self).ThreadedRemove(ReportItemFromRoot((ReportItemRoot*)pWrapper), true);
    }

    internal unsafe static void RemoveReportItemAt(ReportItemCollection* self, int index)
    {
        // Indexes outside 0..Count-1 are ignored: with Count 3, index 3 or -1 leaves the
        // collection as it is, and index 2 removes the last item.
        if (index >= 0 && index < GetReportItemsCollectionRoot(*(ReportItemsCollectionRoot**)self).Count)
        {
            GetReportItemsCollectionRoot(*(ReportItemsCollectionRoot**)self).ThreadedRemoveAt(index, true);
        }
    }

    /// <summary>
    /// Count of the managed collection behind the handle.
    /// </summary>
    internal unsafe static int GetReportItemCount(ReportItemCollection* self) => GetReportItemsCollectionRoot(*(ReportItemsCollectionRoot**)self).Count;

    /// <summary>
    /// Handle lookup for the managed view model, with the same failure rules as the other root
    /// getters.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.ReportCenterViewModel GetReportCenterViewModelRoot(ReportCenterViewModelRoot* root) => (ReportCenter.ViewModel.ReportCenterViewModel)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// Frees the view model handle and zeroes its slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeReportCenterViewModelRoot(ReportCenterViewModelRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Unlike the other Alloc helpers, this one creates the handle with its target already set, so
    /// no separate Set call is needed.
    /// </summary>
    internal unsafe static ReportCenterViewModelRoot* AllocReportCenterViewModelRoot(ReportCenterViewModelRoot* root, ReportCenter.ViewModel.ReportCenterViewModel value)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(value);
        return root;
    }

    /// <summary>
    /// Lookup used by the add, remove, remove-at and count functions for report collections.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ReportCenter.ViewModel.ReportItemsCollection GetReportItemsCollectionRoot(ReportItemsCollectionRoot* root) => (ReportCenter.ViewModel.ReportItemsCollection)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    internal unsafe static void DestroyExceptionPtr(std.exception_ptr* self) => __ExceptionPtrDestroy(self);

    /// <summary>
    /// Copies other into self through the runtime's exception_ptr copy and returns self for
    /// chaining.
    /// </summary>
    [SpecialName]
    internal unsafe static std.exception_ptr* AssignExceptionPtr(std.exception_ptr* self, std.exception_ptr* other)
    {
        __ExceptionPtrCopy(self, other);
        return self;
    }

    /// <summary>
    /// A count of 0 returns first1 without calling memmove. Otherwise count bytes move from first2
    /// to first1; overlapping ranges are allowed.
    /// </summary>
    internal unsafe static sbyte* CopyChars(sbyte* first1, sbyte* first2, ulong count) => count switch
    {
        0 => first1,
        _ => (sbyte*)memmove(first1, first2, count),
    };


    /// <summary>
    /// Copies a single byte from right to left.
    /// </summary>
    internal unsafe static void AssignChar(sbyte* left, sbyte* right) => *left = *right;

    /// <summary>
    /// Both iterator-tracking hooks are empty, so containers here do no iterator bookkeeping.
    /// </summary>
    internal unsafe static void OrphanAllContainer(std._Container_base0* self)
    {
    }

    internal unsafe static void AdoptIterator(std._Iterator_base0* self, void* parent)
    {
    }

    /// <summary>
    /// Assignment does not copy the proxy pointer from other: the first 8 bytes of self are set to
    /// zero.
    /// </summary>
    [SpecialName]
    internal unsafe static std._Container_base12* AssignContainerBase(std._Container_base12* self, std._Container_base12* other)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// Copies the parent's first field into the iterator. A null parent leaves the iterator
    /// unchanged.
    /// </summary>
    internal unsafe static void AdoptIteratorBase(std._Iterator_base12* self, std._Container_base12* parent)
    {
        if (parent != null)
        {
            *(long*)self = *(long*)parent;
        }
    }

    /// <summary>
    /// The string vector base has no state to copy, so assignment returns self.
    /// </summary>
    [SpecialName]
    internal unsafe static std.StringVectorBase* AssignStringVectorBase(std.StringVectorBase* self, std.StringVectorBase* other) => self;

    /// <summary>
    /// The Excel formula parser and custom data types have nothing to set, copy or assign here;
    /// each call returns self.
    /// </summary>
    internal unsafe static CQBReportUtilsInterop.CQBExcelFormulaParser* InitExcelFormulaParser(CQBReportUtilsInterop.CQBExcelFormulaParser* self) => self;

    internal unsafe static CQBReportUtilsInterop.CQBExcelFormulaParser* AssignExcelFormulaParser(CQBReportUtilsInterop.CQBExcelFormulaParser* self, CQBReportUtilsInterop.CQBExcelFormulaParser* other) => self;

    internal unsafe static CQBReportUtilsInterop.CQBExcelFormulaParser* CopyExcelFormulaParser(CQBReportUtilsInterop.CQBExcelFormulaParser* self, CQBReportUtilsInterop.CQBExcelFormulaParser* other) => self;

    internal unsafe static CQBReportUtilsInterop.CQBExcelCustomData* AssignExcelCustomData(CQBReportUtilsInterop.CQBExcelCustomData* self, CQBReportUtilsInterop.CQBExcelCustomData* other) => self;

    internal unsafe static CQBReportUtilsInterop.CQBExcelCustomData* CopyExcelCustomData(CQBReportUtilsInterop.CQBExcelCustomData* self, CQBReportUtilsInterop.CQBExcelCustomData* other) => self;

    /// <summary>
    /// Measures how many wide characters a multibyte string needs, plus one for a terminator.
    /// Example: a 3-byte ASCII string gives 3 from the conversion and 4 in total.
    /// </summary>
    internal unsafe static ulong GetWideCharCount(sbyte* str, ulong count)
    {
        // MultiByteToWideChar takes an int length, so counts above int.MaxValue are rejected
        // before the cast to int can overflow.
        if (count > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }
        ulong result = (ulong)MultiByteToWideChar(3u, 0u, str, (int)count, null, 0);
        // A result of 0 is an error only when there was input. With count 0 the method returns 1,
        // room for just the terminator.
        if (result == 0 && count != 0)
        {
            throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
        }
        return result + 1;
    }

    /// <summary>
    /// Hands the buffer to the caller and zeroes the stored pointer, so a later DestroyCharBuffer
    /// frees nothing and the caller now owns the memory.
    /// </summary>
    internal unsafe static sbyte* ReleaseCharBuffer(msclr.interop.details.CharBuffer* self)
    {
        sbyte* result = *(sbyte**)self;
        *(long*)self = 0L;
        return result;
    }

    internal unsafe static sbyte* GetCharBuffer(msclr.interop.details.CharBuffer* self) => *(sbyte**)self;

    /// <summary>
    /// Frees whatever the buffer still holds. After ReleaseCharBuffer that is a null pointer, and
    /// free on null does nothing.
    /// </summary>
    internal unsafe static void DestroyCharBuffer(msclr.interop.details.CharBuffer* self) => DeleteArray(*(void**)self);

    /// <summary>
    /// Allocates size bytes with malloc through NewArray; the result is not checked for null here.
    /// </summary>
    internal unsafe static msclr.interop.details.CharBuffer* InitCharBuffer(msclr.interop.details.CharBuffer* self, ulong size)
    {
        *(void**)self = NewArray(size);
        return self;
    }

    internal unsafe static char* GetWideCharBuffer(msclr.interop.details.WideCharBuffer* self) => *(char**)self;

    internal unsafe static void DestroyWideCharBuffer(msclr.interop.details.WideCharBuffer* self) => DeleteArray(*(void**)self);

    internal unsafe static msclr.interop.details.WideCharBuffer* InitWideCharBuffer(msclr.interop.details.WideCharBuffer* self, ulong size)
    {
        // size counts wide characters of 2 bytes each. For size 5 that is 10 bytes. Sizes above
        // long.MaxValue would overflow when doubled, so ulong.MaxValue is requested instead.
        ulong byteCount = ((size <= 9223372036854775807L) ? (size * 2) : ulong.MaxValue);
        *(void**)self = NewArray(byteCount);
        return self;
    }

    /// <summary>
    /// The one-argument resize fills any new characters with 0.
    /// </summary>
    internal unsafe static void ResizeString(std.CharString* self, ulong newSize) => ResizeString(self, newSize, 0);

    /// <summary>
    /// Move assignment: the old content of self is released by TidyString, then other's content is
    /// taken over by MoveStringContent.
    /// </summary>
    internal unsafe static std.CharString* MoveAssignString(std.CharString* self, std.CharString* other)
    {
        // Moving a string onto itself is skipped; without this check TidyString would release the
        // content about to be moved.
        if (self != other)
        {
            TidyString(self, true, 0ul);
            MoveStringContent(self, other);
        }
        return self;
    }

    /// <summary>
    /// These destructors have no work to do; the string and vector parts own no resources of their
    /// own.
    /// </summary>
    internal unsafe static void DestroyStringPair(std.StringPair* self)
    {
    }

    internal unsafe static void DestroyStringAlloc(std.StringAlloc* self)
    {
    }

    internal unsafe static void DestroyStringVal(std.StringVal* self)
    {
    }

    /// <summary>
    /// The vector pair begins with its first-element pointer, so the pair's address serves as that
    /// pointer's address; the allocator and value getters below cast the same address.
    /// </summary>
    internal unsafe static std.CharString** GetVectorFirst(std.VectorPair* self) => (std.CharString**)self;

    internal unsafe static std.StringAllocator* GetVectorAllocator(std.VectorPair* self) => (std.StringAllocator*)self;

    internal unsafe static void DestroyStringRange(std.StringVector* self, std.CharString* first, std.CharString* last)
    {
    }

    internal unsafe static void DestroyStringBuffer(std.StringVal._Bxty* self)
    {
    }

    /// <summary>
    /// Copying a string reuses the given allocator unchanged.
    /// </summary>
    internal unsafe static std.CharAllocator* SelectCharAllocatorOnCopy(std.CharAllocator* self, std.CharAllocator* allocator, std._Nil nil) => allocator;

    internal unsafe static std.CharAllocator* GetStringPairAllocator(std.StringPair* self) => (std.CharAllocator*)self;

    internal unsafe static std.CharAllocator* GetStringPairAllocatorConst(std.StringPair* self) => (std.CharAllocator*)self;

    internal unsafe static void CopyStringPairAllocator(std.StringPair* self, std.CharAllocator* allocator)
    {
    }

    internal unsafe static std.StringAllocator* GetVectorAllocAllocator(std.VectorAlloc* self) => (std.StringAllocator*)self;

    internal unsafe static std.CharString** GetVectorFirstConst(std.VectorPair* self) => (std.CharString**)self;

    internal unsafe static std.VectorVal* GetVectorVal(std.VectorPair* self) => (std.VectorVal*)self;

    /// <summary>
    /// The limit 576460752303423487 is ulong.MaxValue divided by 32, the bytes per string that
    /// AllocateStrings and DeallocateStrings use, so count * 32 cannot overflow.
    /// </summary>
    internal unsafe static ulong GetStringVectorMaxSize(std.StringVector* self) => 576460752303423487uL;

    internal unsafe static std.CharAllocator* GetStringAllocAllocator(std.StringAlloc* self) => (std.CharAllocator*)self;

    internal unsafe static std.CharAllocator* GetStringAllocAllocatorConst(std.StringAlloc* self) => (std.CharAllocator*)self;

    internal unsafe static std.StringConstIterator* InitStringConstIterator(std.StringConstIterator* self, sbyte* parg, std._Container_base0* pstring)
    {
        *(sbyte**)self = parg;
        return self;
    }

    internal unsafe static std.WrappedCharAllocator* InitWrappedCharAllocator(std.WrappedCharAllocator* self, std.WrappedCharAllocator* allocator) => self;

    /// <summary>
    /// Char deallocation forwards to DeallocateBytes with an element size of 1.
    /// </summary>
    internal unsafe static void DeallocateChars(std.CharAllocator* self, sbyte* ptr, ulong count)
    {
        DeallocateBytes(ptr, count, 1uL);
    }

    internal unsafe static sbyte* GetCharAddress(std.CharAllocator* self, sbyte* value) => value;

    internal unsafe static std.StringVal._Bxty* GetStringPairBuffer(std.StringPair* self) => (std.StringVal._Bxty*)self;

    internal unsafe static std.StringVal* GetStringPairVal(std.StringPair* self) => (std.StringVal*)self;

    internal unsafe static std.StringVal* GetStringPairValConst(std.StringPair* self) => (std.StringVal*)self;

    internal unsafe static sbyte* GetCharPointerAddress(sbyte* value) => value;

    internal unsafe static std.VectorVal* GetVectorAllocVal(std.VectorAlloc* self) => (std.VectorVal*)self;

    internal unsafe static ulong GetStringAllocatorMaxSize(std.StringAllocator* self, std._Nil nil) => 576460752303423487uL;

    /// <summary>
    /// Strings are handled as 32-byte elements, which must match the size passed in
    /// AllocateStrings.
    /// </summary>
    internal unsafe static void DeallocateStrings(std.StringAllocator* self, std.CharString* ptr, ulong count)
    {
        DeallocateBytes(ptr, count, 32uL);
    }

    /// <summary>
    /// Allocates count elements of 32 bytes through AllocateBytes, with reserveOverhead set.
    /// </summary>
    internal unsafe static std.CharString* AllocateStrings(std.StringAllocator* self, ulong count) => (std.CharString*)AllocateBytes(count, 32uL, reserveOverhead: true);

    internal unsafe static std.VectorVal* GetVectorValConst(std.VectorPair* self) => (std.VectorVal*)self;

    internal unsafe static std.StringAllocator* GetVectorAllocatorConst(std.VectorPair* self) => (std.StringAllocator*)self;

    internal unsafe static void DestroyVectorPair(std.VectorPair* self)
    {
    }

    internal unsafe static std.StringVal* GetStringAllocVal(std.StringAlloc* self) => (std.StringVal*)self;

    internal unsafe static std.StringVal* GetStringAllocValConst(std.StringAlloc* self) => (std.StringVal*)self;

    internal unsafe static std.StringIterator* InitStringIterator(std.StringIterator* self, sbyte* parg, std._Container_base0* pstring)
    {
        *(sbyte**)self = parg;
        return self;
    }

    /// <summary>
    /// The string length limit is one below ulong.MaxValue.
    /// </summary>
    internal unsafe static ulong GetStringMaxSize(std.CharString* self) => 18446744073709551614uL;

    [SpecialName]
    internal unsafe static std.WrappedAllocator* AssignWrappedAllocator(std.WrappedAllocator* self, std.WrappedAllocator* other) => self;

    internal unsafe static void DeallocateWrappedChars(std.WrappedCharAllocator* self, sbyte* ptr, ulong count)
    {
        DeallocateBytes(ptr, count, 1uL);
    }

    [SpecialName]
    internal unsafe static std.WrappedCharAllocator* AssignWrappedCharAllocator(std.WrappedCharAllocator* self, std.WrappedCharAllocator* other) => self;

    internal unsafe static std.VectorVal* GetVectorAllocValConst(std.VectorAlloc* self) => (std.VectorVal*)self;

    internal unsafe static std.StringAllocator* GetVectorAllocAllocatorConst(std.VectorAlloc* self) => (std.StringAllocator*)self;

    internal unsafe static ulong GetWrappedStringAllocatorMaxSizeStatic(std.WrappedStringAllocator* allocator) => 576460752303423487uL;

    internal unsafe static std.CharString* AllocateWrappedStrings(std.WrappedStringAllocator* self, ulong count) => (std.CharString*)AllocateBytes(count, 32uL, reserveOverhead: true);

    internal unsafe static void DeallocateWrappedStrings(std.WrappedStringAllocator* self, std.CharString* ptr, ulong count)
    {
        DeallocateBytes(ptr, count, 32uL);
    }

    /// <summary>
    /// Char allocators allow up to ulong.MaxValue elements, since each element is 1 byte.
    /// </summary>
    internal unsafe static ulong GetCharAllocatorMaxSize(std.CharAllocator* self, std._Nil nil) => ulong.MaxValue;

    internal unsafe static sbyte* AllocateChars(std.CharAllocator* self, ulong count) => (sbyte*)AllocateBytes(count, 1uL, reserveOverhead: true);

    internal unsafe static ulong GetWrappedStringAllocatorMaxSize(std.WrappedStringAllocator* self) => 576460752303423487uL;

    internal unsafe static ulong GetWrappedCharAllocatorMaxSizeStatic(std.WrappedCharAllocator* allocator) => ulong.MaxValue;

    internal unsafe static sbyte* AllocateWrappedChars(std.WrappedCharAllocator* self, ulong count) => (sbyte*)AllocateBytes(count, 1uL, reserveOverhead: true);

    internal unsafe static ulong GetWrappedCharAllocatorMaxSize(std.WrappedCharAllocator* self) => ulong.MaxValue;

    internal unsafe static std.CharString* GetStringAddress(std.CharString* value) => value;

    internal unsafe static std.CharString* UnfancyString(std.CharString* ptr) => ptr;

    internal unsafe static void ConstructString(std.StringAllocator* self, std.CharString* ptr, std.CharString* source)
    {
        AllocatorConstructString((std.WrappedStringAllocator*)self, ptr, source);
    }

    internal unsafe static void ConstructStringFrom(std.StringAllocator* self, std.CharString* ptr, std.CharString* source)
    {
        AllocatorConstructStringFrom((std.WrappedStringAllocator*)self, ptr, source);
    }

    /// <summary>
    /// All char allocators compare equal and never differ, so moves and swaps can take over buffers
    /// without copying.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CharAllocatorsDiffer(std.CharAllocator* left, std.CharAllocator* right) => false;

    internal unsafe static std.CharString* ForwardString(std.CharString* arg) => arg;

    internal unsafe static std.CharAllocator* ForwardCharAllocator(std.CharAllocator* arg) => arg;

    internal unsafe static std.CharAllocator* InitCharAllocatorFromWrapped(std.CharAllocator* self, std.WrappedCharAllocator* other) => self;

    internal unsafe static void PropagateCharAllocator(std.CharAllocator* left, std.CharAllocator* right)
    {
    }

    internal unsafe static sbyte** GetCharPointerSlot(sbyte** value) => value;

    internal unsafe static void DestroyCharPointer(std.CharAllocator* self, sbyte** ptr)
    {
    }

    internal unsafe static sbyte* UnfancyChars(sbyte* ptr) => ptr;

    /// <summary>
    /// Copies the 8-byte pointer value from source into the slot; a null slot is skipped.
    /// </summary>
    internal unsafe static void ConstructCharPointer(std.CharAllocator* self, sbyte** ptr, sbyte** source)
    {
        if (ptr != null)
        {
            *(long*)ptr = *(long*)source;
        }
    }

    /// <summary>
    /// Moves strings in [first, last) into uninitialized storage at ptr, using the vector itself as
    /// the allocator.
    /// </summary>
    internal unsafe static std.CharString* MoveStringRange(std.StringVector* self, std.CharString* first, std.CharString* last, std.CharString* ptr) => UninitializedMoveStrings(first, last, ptr, (std.StringAllocator*)self);

    internal unsafe static sbyte* ForwardChars(sbyte* value) => value;

    internal unsafe static std.CharAllocator* InitCharAllocator(std.CharAllocator* self) => self;

    internal unsafe static std.WrappedCharAllocator* InitWrappedCharAllocator(std.WrappedCharAllocator* self) => self;

    internal unsafe static std.StringVal._Bxty* InitStringBuffer(std.StringVal._Bxty* self) => self;

    /// <summary>
    /// Iterators are equal when their stored raw pointers match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StringIteratorsEqual(std.StringIterator* self, std.StringIterator* other) => ((*(long*)self == *(long*)other) ? true : false);

    /// <summary>
    /// The difference is in bytes, which equals characters for these single-byte strings. Example:
    /// pointers 0x1010 and 0x1000 give 16.
    /// </summary>
    internal unsafe static long StringIteratorDifference(std.StringIterator* self, std.StringIterator* other) => *(long*)self - *(long*)other;

    internal unsafe static long StringConstIteratorDifference(std.StringConstIterator* self, std.StringIterator* other) => *(long*)self - *(long*)other;

    internal unsafe static sbyte* GetStringConstIteratorPointer(std.StringConstIterator* self) => *(sbyte**)self;

    internal unsafe static void CheckStringIteratorsCompatible(std.StringIterator* self, std.StringIterator* other)
    {
    }

    internal unsafe static sbyte* GetStringIteratorPointer(std.StringIterator* self) => *(sbyte**)self;

    internal unsafe static std.CharString* MoveString(std.CharString* arg) => arg;

    internal unsafe static void ConstructWrappedString(std.WrappedStringAllocator* allocator, std.CharString* ptr, std.CharString* source)
    {
        AllocatorConstructString(allocator, ptr, source);
    }

    internal unsafe static std.CharString* ForwardConstString(std.CharString* arg) => arg;

    internal unsafe static void ConstructWrappedStringFrom(std.WrappedStringAllocator* allocator, std.CharString* ptr, std.CharString* source)
    {
        AllocatorConstructStringFrom(allocator, ptr, source);
    }

    /// <summary>
    /// Wrapped char allocators also always compare equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CharAllocatorsEqual(std.CharAllocator* left, std.CharAllocator* right) => true;

    internal unsafe static std.CharAllocator* MoveCharAllocator(std.CharAllocator* arg) => arg;

    internal unsafe static std.WrappedCharAllocator* ForwardWrappedCharAllocator(std.WrappedCharAllocator* arg) => arg;

    internal unsafe static void PropagateCharAllocator(std.CharAllocator* left, std.CharAllocator* right, std.PropagateTag tag)
    {
    }

    internal unsafe static void AllocatorTraitsDestroyCharPointer(std.WrappedCharAllocator* allocator, sbyte** ptr)
    {
    }

    internal unsafe static sbyte** ForwardCharPointerSlot(sbyte** arg) => arg;

    /// <summary>
    /// Same null-checked pointer copy as ConstructCharPointer, through the allocator-traits path.
    /// </summary>
    internal unsafe static void AllocatorTraitsConstructCharPointer(std.WrappedCharAllocator* allocator, sbyte** ptr, sbyte** source)
    {
        if (ptr != null)
        {
            *(long*)ptr = *(long*)source;
        }
    }

    internal unsafe static std.CharAllocator* AssignCharAllocator(std.CharAllocator* self, std.CharAllocator* other) => self;

    internal unsafe static std.CharAllocator* InitCharAllocator(std.CharAllocator* self, std.CharAllocator* other) => self;

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WrappedCharAllocatorsEqual(std.WrappedCharAllocator* left, std.WrappedCharAllocator* right) => true;

    internal unsafe static void DestroyWrappedCharPointer(std.WrappedCharAllocator* self, sbyte** ptr)
    {
    }

    /// <summary>
    /// Third copy of the null-checked pointer construct, for wrapped allocators.
    /// </summary>
    internal unsafe static void ConstructWrappedCharPointer(std.WrappedCharAllocator* self, sbyte** ptr, sbyte** source)
    {
        if (ptr != null)
        {
            *(long*)ptr = *(long*)source;
        }
    }

    internal unsafe static std.CharString* UnfancyStringSource(std.CharString* source) => source;

    /// <summary>
    /// Stores source through dest and returns dest.
    /// </summary>
    internal unsafe static std.CharString** StoreStringPointer(std.CharString** dest, std.CharString* source)
    {
        *dest = source;
        return dest;
    }

    internal unsafe static std._Any_tag* InitAnyTag(std._Any_tag* self, std.PropagateTag* tag) => self;

    internal unsafe static std.CharString* GetStringAddressOf(std.CharString* arg) => arg;

    /// <summary>
    /// Placement delete frees nothing, because the memory belongs to whoever supplied it to
    /// placement new.
    /// </summary>
    internal unsafe static void delete(void* ptr, void* place)
    {
    }

    /// <summary>
    /// Placement new allocates nothing and returns the caller's address.
    /// </summary>
    internal unsafe static void* @new(ulong _Size, void* _Where) => _Where;

    /// <summary>
    /// ShareTemplateWindowInterop carries no state, so assignment, copy and construction return
    /// self.
    /// </summary>
    internal unsafe static ShareTemplateWindowInterop* AssignShareTemplateWindowInterop(ShareTemplateWindowInterop* self, ShareTemplateWindowInterop* other) => self;

    internal unsafe static ShareTemplateWindowInterop* CopyShareTemplateWindowInterop(ShareTemplateWindowInterop* self, ShareTemplateWindowInterop* other) => self;

    internal unsafe static ShareTemplateWindowInterop* InitShareTemplateWindowInterop(ShareTemplateWindowInterop* self) => self;

    /// <summary>
    /// Shows the share-template window as a modal dialog owned by parent and returns parent once
    /// the dialog closes. The position and size arguments are not used.
    /// </summary>
    internal unsafe static HWND__* ShowShareTemplateWindow(HWND__* parent, int x, int y, int width, int height)
    {
        ReportCenter.ShareTemplateWindow shareTemplateWindow = new ReportCenter.ShareTemplateWindow();
        // Setting Owner through WindowInteropHelper makes the native parent own the window, so the
        // dialog stays above it.
        new WindowInteropHelper(shareTemplateWindow)
        {
            Owner = new System.IntPtr(parent)
        };
        shareTemplateWindow.ShowDialog();
        return parent;
    }
    /// <summary>
    /// Values that are zero or negative as an int pass through unchanged. Positive codes keep their
    /// low 16 bits and are combined with 0x80070000: 5 becomes 0x80070005.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x) => (int)(((int)x <= 0) ? x : ((x & 0xFFFFu) | 0x80070000u));

    /// <summary>
    /// Multiplies in 64 bits and reports overflow with a negative failure code, leaving *piResult
    /// untouched. Example: 70000 × 70000 = 4,900,000,000, which is above uint.MaxValue and fails.
    /// </summary>
    internal unsafe static int UIntMult(uint* piResult, uint iLeft, uint iRight)
    {
        ulong product = (ulong)((long)iLeft * (long)iRight);
        if (product > uint.MaxValue)
        {
            return -2147024362;
        }
        *piResult = (uint)product;
        return 0;
    }

    /// <summary>
    /// Raises a native exception with no arguments.
    /// </summary>
    internal unsafe static void AtlRaiseException(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0u, null);
    }

    /// <summary>
    /// The exception object's only field is its HRESULT, written as the first int.
    /// </summary>
    internal unsafe static ATL.CAtlException* InitAtlException(ATL.CAtlException* self, int hr)
    {
        *(int*)self = hr;
        return self;
    }

    /// <summary>
    /// The destructor is empty; TermCriticalSection is what deletes the native critical section,
    /// and it must be called explicitly.
    /// </summary>
    internal unsafe static void DestroyCriticalSection(ATL.CComCriticalSection* self)
    {
    }

    /// <summary>
    /// Returns 0 on success. On failure GetLastError is read right away and converted, so no other
    /// call may come between them.
    /// </summary>
    internal unsafe static int InitCriticalSection(ATL.CComCriticalSection* self)
    {
        if (InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)self, 0u, 0u) == 0)
        {
            return HRESULT_FROM_WIN32(GetLastError());
        }
        return 0;
    }

    internal unsafe static int TermCriticalSection(ATL.CComCriticalSection* self)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)self);
        return 0;
    }

    /// <summary>
    /// A null BSTR copies as null. Otherwise a new BSTR with the same byte length and bytes is
    /// allocated, and the caller must free it.
    /// </summary>
    internal unsafe static char* CopyBstr(ATL.CComBSTR* self)
    {
        char* bstr = *(char**)self;
        if (bstr == null)
        {
            return null;
        }
        return SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
    }

    /// <summary>
    /// True only when the stored BSTR pointer is zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBstrNull(ATL.CComBSTR* self) => *(long*)self == 0;

    /// <summary>
    /// Treats the CComVariant as a plain VARIANT and copies pSrc into it with VariantCopy,
    /// returning its HRESULT.
    /// </summary>
    internal unsafe static int CopyVariant(ATL.CComVariant* self, tagVARIANT* pSrc) => VariantCopy((tagVARIANT*)self, pSrc);

    /// <summary>
    /// Moves the handle out of other and zeroes other, so only self owns it. The handle self held
    /// before is overwritten, not closed.
    /// </summary>
    [SpecialName]
    internal unsafe static ATL.CHandle* MoveAssignHandle(ATL.CHandle* self, ATL.CHandle* other)
    {
        void* handle = *(void**)other;
        *(long*)other = 0L;
        *(void**)self = handle;
        return self;
    }

    /// <summary>
    /// Stores the handle without closing any previous one.
    /// </summary>
    internal unsafe static void AttachHandle(ATL.CHandle* self, void* handle)
    {
        *(void**)self = handle;
    }

    /// <summary>
    /// Returns the handle and zeroes the field, passing ownership to the caller.
    /// </summary>
    internal unsafe static void* DetachHandle(ATL.CHandle* self)
    {
        void* handle = *(void**)self;
        *(long*)self = 0L;
        return handle;
    }

    internal unsafe static ATL.CAtlReleaseManagedClassFactories* InitReleaseManagedClassFactories(ATL.CAtlReleaseManagedClassFactories* self) => self;

    /// <summary>
    /// Registers AtlExitCallback in the module exit list kept by _atexit_m.
    /// </summary>
    internal unsafe static void RegisterAtlExit()
    {
        _atexit_m((delegate*<void>)&AtlExitCallback);
    }

    /// <summary>
    /// Stores the string manager pointer as the nil string data's first field.
    /// </summary>
    internal unsafe static void SetNilStringManager(ATL.CNilStringData* self, ATL.IAtlStringMgr* pMgr)
    {
        *(ATL.IAtlStringMgr**)self = pMgr;
    }

    internal unsafe static ATL.IAtlStringMgr* GetAtlStringManager(ATL.CAtlStringMgr* self) => (ATL.IAtlStringMgr*)self;

    /// <summary>
    /// Always returns true; a failure inside AtlInitialize shows up only as an exception.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryAtlInitialize()
    {
        AtlInitialize();
        return true;
    }

    /// <summary>
    /// atlInitialized is set only after AtlInitialize returns, so an exception leaves it false.
    /// </summary>
    internal unsafe static void AtlStartup()
    {
        AtlInitialize();
        atlInitialized = true;
    }

    /// <summary>
    /// The check ulong.MaxValue - tLeft &lt; tRight detects overflow without performing the
    /// overflowing add. On failure *ptResult is not written.
    /// </summary>
    internal unsafe static int ULongAdd(ulong* ptResult, ulong tLeft, ulong tRight)
    {
        if (ulong.MaxValue - tLeft < tRight)
        {
            return -2147024362;
        }
        *(long*)ptResult = (long)(tLeft + tRight);
        return 0;
    }

    /// <summary>
    /// The trace category constructors do nothing with the name and return self.
    /// </summary>
    internal unsafe static ATL.TraceCategory1* InitTraceCategory1(ATL.TraceCategory1* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory2* InitTraceCategory2(ATL.TraceCategory2* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory3* InitTraceCategory3(ATL.TraceCategory3* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory4* InitTraceCategory4(ATL.TraceCategory4* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory5* InitTraceCategory5(ATL.TraceCategory5* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory6* InitTraceCategory6(ATL.TraceCategory6* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory7* InitTraceCategory7(ATL.TraceCategory7* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory8* InitTraceCategory8(ATL.TraceCategory8* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory9* InitTraceCategory9(ATL.TraceCategory9* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory10* InitTraceCategory10(ATL.TraceCategory10* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory11* InitTraceCategory11(ATL.TraceCategory11* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory12* InitTraceCategory12(ATL.TraceCategory12* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory13* InitTraceCategory13(ATL.TraceCategory13* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory14* InitTraceCategory14(ATL.TraceCategory14* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory15* InitTraceCategory15(ATL.TraceCategory15* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory16* InitTraceCategory16(ATL.TraceCategory16* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory17* InitTraceCategory17(ATL.TraceCategory17* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory18* InitTraceCategory18(ATL.TraceCategory18* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory19* InitTraceCategory19(ATL.TraceCategory19* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory20* InitTraceCategory20(ATL.TraceCategory20* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory21* InitTraceCategory21(ATL.TraceCategory21* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory22* InitTraceCategory22(ATL.TraceCategory22* self, char* pszCategoryName) => self;

    internal unsafe static ATL.TraceCategory23* InitTraceCategory23(ATL.TraceCategory23* self, char* pszCategoryName) => self;

    /// <summary>
    /// The destructor forwards to TraceCategoryDestructor.
    /// </summary>
    internal unsafe static void DestroyTraceCategory(ATL.TraceCategoryBase* self)
    {
        TraceCategoryDestructor(self);
    }

    internal unsafe static int ULongMult(ulong* ptResult, ulong tLeft, ulong tRight)
    {
        // A zero left operand returns 0 at once; without this the division in the overflow check
        // below would divide by zero.
        if (tLeft == 0)
        {
            *(long*)ptResult = 0L;
            return 0;
        }
        // Overflow test by division: the product fits only if tRight is at most ulong.MaxValue /
        // tLeft. Example: tLeft 2^32 and tRight 2^32 fail, since the limit is 2^32 - 1.
        if (ulong.MaxValue / tLeft < tRight)
        {
            return -2147024362;
        }
        *(long*)ptResult = (long)(tLeft * tRight);
        return 0;
    }

    /// <summary>
    /// Fails when the sum would exceed int.MaxValue, for example 2,147,483,000 + 1000, because
    /// int.MaxValue - tLeft is only 647. *ptResult is written only on success.
    /// </summary>
    internal unsafe static int IntAdd(int* ptResult, int tLeft, int tRight)
    {
        if (int.MaxValue - tLeft < tRight)
        {
            return -2147024362;
        }
        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// Rounds n up to a multiple of nAlign; the bit mask is correct only when nAlign is a power of
    /// two. Example: n 13, nAlign 8 gives 20 &amp; ~7 = 16.
    /// </summary>
    internal static int AlignUp(int n, uint nAlign) => n + (int)nAlign - 1 & ~((int)nAlign - 1);

    /// <summary>
    /// Same overflow pattern as ULongAdd in 32 bits: 4,000,000,000 + 400,000,000 fails.
    /// </summary>
    internal unsafe static int UIntAdd(uint* ptResult, uint tLeft, uint tRight)
    {
        if (uint.MaxValue - tLeft < tRight)
        {
            return -2147024362;
        }
        *(int*)ptResult = (int)(tLeft + tRight);
        return 0;
    }

    internal unsafe static StringHelper* InitStringHelper(StringHelper* self) => self;

    /// <summary>
    /// Destroys the item, releasing its wrapper and handle, and frees the 8-byte item only when bit
    /// 0 of flags is set.
    /// </summary>
    internal unsafe static void* DeleteReportItem(ReportItem* self, uint flags)
    {
        DestroyReportItem(self);
        if ((flags & 1u) != 0U)
        {
            delete(self, 8ul);
        }
        return self;
    }

    /// <summary>
    /// Compares the two BSTRs with fixed locale and flag arguments; only a result of 1 counts as
    /// equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BstrEquals(ATL.CComBSTR* self, ATL.CComBSTR* bstrSrc) => ((VarBstrCmp(*(char**)self, *(char**)bstrSrc, 1024u, 0u) == 1) ? true : false);

    internal unsafe static char* GetBstr(ATL.CComBSTR* self) => *(char**)self;

    /// <summary>
    /// Frees the BSTR but leaves the pointer in the field.
    /// </summary>
    internal unsafe static void DestroyBstr(ATL.CComBSTR* self) => SysFreeString(*(char**)self);

    /// <summary>
    /// Wraps the first load failure and a second one raised while cleaning up, so neither exception
    /// is lost.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException) => throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);

    internal static void ThrowModuleLoadException(string errorMessage) => throw new ModuleLoadException(errorMessage);

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException) => throw new ModuleLoadException(errorMessage, innerException);

    /// <summary>
    /// Adds handler to the module uninitializer; InitializeUninitializer registers DomainUnload
    /// through it.
    /// </summary>
    internal static void RegisterModuleUninitializer(System.EventHandler handler) => ModuleUninitializer._ModuleUninitializer.AddHandler(handler);

    /// <summary>
    /// True only when __scrt_native_dllmain_reason is greater than 1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code() => ((__scrt_native_dllmain_reason > 1) ? true : false);

    /// <summary>
    /// Returns 0 whatever cookie it gets.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when per-process initialization is needed and has not started, or when native
    /// initialization is needed, has not started and native startup is still uninitialized.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsNativeInitialization() => ((IsPerProcessInitNeeded() && !perProcessStarted) || (IsNativeInitNeeded() && !nativeStarted && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)) ? true : false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDefaultDomainInitialized() => defaultDomainInitialized;

    /// <summary>
    /// The Reset methods return the module flags and progress fields to their starting values.
    /// </summary>
    internal static void ResetInitialized() => moduleInitialized = 0;

    internal static void ResetUninitialized() => moduleUninitialized = 0;

    internal static void ResetIsDefaultDomain() => isDefaultDomain = false;

    internal static void ResetVtablesProgress() => vtablesProgress = Progress._none;

    internal static void ResetNativeProgress() => nativeProgress = Progress._none;

    internal static void ResetPerProcessProgress() => perProcessProgress = Progress._none;

    internal static void ResetPerAppDomainProgress() => perAppDomainProgress = Progress._none;

    /// <summary>
    /// The error message is set before the step runs, so a failure during default-domain
    /// initialization is reported with this text.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* self)
    {
        SetErrorMessage((StringRoot*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        RunDefaultDomainInitialization();
    }

    /// <summary>
    /// Sets a stage-specific message, then registers DomainUnload for unload events.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void InitializeUninitializer(LanguageSupport* self)
    {
        SetErrorMessage((StringRoot*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callbacks and marks per-process startup as finished. Only when this module
    /// owns native startup does it run _cexit and reset the startup state, so a shared native
    /// runtime is not torn down by a module that did not start it.
    /// </summary>
    [SecurityCritical]
    internal unsafe static int NativeExitCallback(void* cookie)
    {
        _exit_callback();
        perProcessStarted = false;
        if (ownsNativeStartup)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            ownsNativeStartup = false;
        }
        nativeStarted = false;
        return 0;
    }

    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static void DomainUnload(object sender, System.EventArgs e)
    {
        // Unload work runs at most once: moduleInitialized must be nonzero, and the exchange lets
        // only the first caller continue.
        if (moduleInitialized != 0 && System.Threading.Interlocked.Exchange(ref moduleUninitialized, 1) == 0)
        {
            // The domain count is decremented before the app exit callbacks run, and the default
            // domain is uninitialized only by the domain that brings the count to zero.
            bool lastDomain = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
            RunAppExitCallback();
            if (lastDomain)
            {
                UninitializeDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Undoes the domain count increment after a failed load and runs the same exit path as
    /// DomainUnload. Any exception during cleanup becomes a nested module load exception carrying
    /// the original failure.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void CleanupAfterFailure(LanguageSupport* self, System.Exception innerException)
    {
        try
        {
            bool lastDomain = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
            RunAppExitCallback();
            if (lastDomain)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (System.Exception nestedException)
        {
            // A non-Exception throw from native code reaches the second catch below and is
            // reported with a null nested exception.
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Gives the error message slot a new empty handle; the load stages later set text into it.
    /// </summary>
    [SecurityCritical]
    internal unsafe static LanguageSupport* InitLanguageSupport(LanguageSupport* self)
    {
        AllocErrorMessage((StringRoot*)self);
        return self;
    }

    /// <summary>
    /// Frees the error message handle.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void DestroyLanguageSupport(LanguageSupport* self)
    {
        FreeErrorMessage((StringRoot*)self);
    }

    /// <summary>
    /// Module load entry point. It counts this domain, runs InitializeModule, and on any failure
    /// undoes the count and throws ModuleLoadException carrying the message set by the last stage
    /// that started.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void InitializeLanguageSupport(LanguageSupport* self)
    {
        bool counted = false;
        // Constrained execution regions make the finally block below run without being
        // interrupted, so the increment and the counted flag change together.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((StringRoot*)self, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Incremented inside a finally block so a thread abort cannot land between the
                // increment and counted = true; cleanup then knows whether to decrement.
                System.Threading.Interlocked.Increment(ref domainCount);
                counted = true;
            }
            // The stage methods called during initialization replace the error message before each
            // step, so a failure is reported with the text of the stage that was running.
            InitializeModule(self);
        }
        catch (System.Exception innerException)
        {
            // Cleanup runs only if the count was taken, which avoids decrementing a count that was
            // never incremented.
            if (counted)
            {
                CleanupAfterFailure(self, innerException);
            }
            // GetErrorMessage returns the text set by the last stage, which becomes the
            // ModuleLoadException message.
            ThrowModuleLoadException(GetErrorMessage((StringRoot*)self), innerException);
        }
        catch
        {
            if (counted)
            {
                CleanupAfterFailure(self, null);
            }
            ThrowModuleLoadException(GetErrorMessage((StringRoot*)self), null);
        }
    }

    /// <summary>
    /// Returns the current error text from its handle.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static string GetErrorMessage(StringRoot* root) => (string)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(System.IntPtr*)root).Target;

    /// <summary>
    /// Replaces the error text by retargeting the existing handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static StringRoot* SetErrorMessage(StringRoot* root, string value)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Frees the error message handle and zeroes the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeErrorMessage(StringRoot* root)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(*(System.IntPtr*)root);
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Empty handle for the error message, to be filled by SetErrorMessage.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static StringRoot* AllocErrorMessage(StringRoot* root)
    {
        *(System.IntPtr*)root = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return root;
    }

    /// <summary>
    /// Converts the int count to ulong and forwards to the ulong overload.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor) => __ehvec_dtor(ptr, size, (ulong)count, destructor);

    /// <summary>
    /// Returns the lock's GCHandle boxed as a ValueType, or null when no handle is stored.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static System.ValueType GetLockHandle()
    {
        if (lockHandle != null)
        {
            System.IntPtr pointer = new System.IntPtr(lockHandle);
            return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(pointer);
        }
        return null;
    }

    /// <summary>
    /// lockHandle is cleared before the new object is stored, so nothing reads the previous handle
    /// afterwards.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetLockObject(object value)
    {
        lockHandle = null;
        StoreLockHandle(value);
    }

    /// <summary>
    /// True when GetLockObject returns an object; AddLockRef and the Try methods use this to decide
    /// whether a lock exists.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsLockInitialized() => (GetLockObject() == null) ? false : true;

    /// <summary>
    /// The first reference creates the lock object and starts the count at zero; every call then
    /// adds one. Two calls with no release leave lockRefCount at 2.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AddLockRef()
    {
        if (!IsLockInitialized())
        {
            SetLockObject(new object());
            lockRefCount = 0;
        }

        lockRefCount++;
    }

    /// <summary>
    /// Each release subtracts one, and the lock is destroyed when the count reaches zero, so
    /// releases must match earlier InitLock calls.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLockRef()
    {
        lockRefCount--;
        if (lockRefCount == 0)
        {
            DestroyLock();
        }
    }

    /// <summary>
    /// Monitor.Enter on the shared lock object; InitLock must already have created it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        System.Threading.Monitor.Enter(GetLockObject());
    }

    /// <summary>
    /// Must run on the thread that entered the lock, after a matching EnterLock.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        System.Threading.Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Enters only when a lock exists and returns whether it did, so callers know whether to exit
    /// later.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (IsLockInitialized())
        {
            EnterLock();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Exits only when a lock exists; callers should pair it with a TryEnterLock that returned
    /// true.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (IsLockInitialized())
        {
            ExitLock();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Adds a lock reference and reports whether the lock object now exists.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitLock()
    {
        AddLockRef();
        return IsLockInitialized();
    }

    /// <summary>
    /// Releases one lock reference; the last release destroys the lock.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        ReleaseLockRef();
    }

    /// <summary>
    /// Sets up the module exit table only if InitLock succeeds, returning 1 then and 0 otherwise.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (InitLock() == expected)
        {
            // 256 bytes hold 32 function pointers of 8 bytes. The start pointer is stored encoded,
            // and the end equals the start, so the table starts empty.
            System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            __onexitbegin_m = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32uL;
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// App-domain version of the same setup, except that it returns 1 whether or not InitLock
    /// succeeded.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool expected = true;
        if (InitLock() == expected)
        {
            System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }

        return 1;
    }

    /// <summary>
    /// Handle of the module that defines ThisModule; ResolveMethodPointer resolves tokens against
    /// it.
    /// </summary>
    [DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle() => typeof(ThisModule).Module.ModuleHandle;

    /// <summary>
    /// Reads the pointer's value as a metadata method token, resolves it in this module and returns
    /// the method's native entry point; a value that is not a valid token for this module makes the
    /// resolve call throw.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) => (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer().ToPointer();
}
