/*
 * Declares, with their native byte sizes and no fields, the C++, ATL and standard-library types
 * that Module1's functions reach through pointers, together with managed enumerations for native
 * values and the module's start-up state. Module1.Runtime reads some of these blocks at fixed
 * offsets, such as the size at 16 and capacity at 24 inside a 32-byte CharString and the wrapper
 * pointer in the first slot of a DateRangesMgr. Each declared Size must therefore stay equal to
 * the native layout. Progress records the start-up steps that InitializeModule marks done, and
 * __scrt_native_startup_state types Module1's native start-up field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native types Module1's functions take. They are used only through pointers (the first 8-byte slot holds a
// wrapper pointer or a GCHandle), so each is an empty struct of the native size; HWND__ is 009's (Intuit.QBWindows).

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DateRangeItem
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DateRangeItemWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DateRangeItemRoot
{
}

/// <summary>
/// DestroyDateRangesMgr reads this pointer from a DateRangesMgr's first slot, frees it as a
/// DateRangesMgrRoot and then deletes it with size 8, so this Size and that delete size must agree.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DateRangesMgrWrapper
{
}

/// <summary>
/// DestroyDateRangesMgr reaches this type by casting the wrapper's own address, so the wrapper and
/// its root share one pointer when FreeDateRangesMgrRoot runs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DateRangesMgrRoot
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LearningItem
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LearningItemWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LearningItemRoot
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LearningItemCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LearningItemCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LearningItemListRoot
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportItem
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportItemWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportItemRoot
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportItemCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportItemCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportItemsCollectionRoot
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportCenterViewModelRoot
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportCenterViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ViewModelEventsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ViewModelEventsRoot
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SelectionInformationWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SelectionInformationRoot
{
}

/// <summary>
/// InitializeModule receives a pointer to this as self and hands it on to
/// InitializeDefaultAppDomain and InitializeUninitializer without reading it itself.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LanguageSupport
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StringRoot
{
}

/// <summary>
/// Sixteen bytes, of which DestroyDateRangesMgr reads only the first eight, as the wrapper pointer;
/// a null pointer there makes destruction do nothing.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct DateRangesMgr
{
    internal enum CalendarType
    {
        /// <summary>
        /// Members are numbered from 0 in declaration order (Fiscal 0, Tax 1, CalendarYear 2), so
        /// reordering or inserting one changes the number used for every later member.
        /// </summary>
        Fiscal,
        Tax,
        CalendarYear
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportCenterViewModel
{
    internal enum SelectedPanelEnum
    {
        /// <summary>
        /// None is 0, the value any zeroed field or default variable of this type holds; the rest
        /// count up to Samples at 7.
        /// </summary>
        None,
        ReportsAll,
        QbmResults,
        Recent,
        Suggested,
        Favorites,
        Memorized,
        Samples
    }

    internal enum ReportViewEnum
    {
        /// <summary>
        /// None is 0 here too, and StdReports, MemReports and IndReports follow as 1, 2 and 3.
        /// </summary>
        None,
        StdReports,
        MemReports,
        IndReports
    }
}

/// <summary>
/// Size 1 is the smallest size a C++ object can have, so this type and the other one-byte types
/// here carry no data on the managed side and serve only as addresses.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ReportCenterWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ShareTemplateWindowInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct StringHelper
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct tagVARIANT
{
}

/// <summary>
/// Sixteen bytes, the two 8-byte pointers of the Windows structure: the exception record and the
/// context record.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct __std_exception_data
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct _s__ThrowInfo
{
}

// The C++ runtime's start-up progress of this module.
internal enum Progress
{
    /// <summary>
    /// _none is 0, the enum's default, so IsPerProcessInitNeeded and IsNativeInitNeeded return true
    /// for a progress field still at its default until InitializeModule sets it to _initialized.
    /// </summary>
    _none,
    _initialized
}

internal enum __scrt_native_startup_state
{
    /// <summary>
    /// uninitialized is 0, so Module1's __scrt_current_native_startup_state reads as uninitialized
    /// until something assigns it.
    /// </summary>
    uninitialized,
    initializing,
    initialized
}

namespace ATL
{
    /// <summary>
    /// Eight bytes, the one BSTR pointer a CComBSTR holds; ToNativeString returns a BSTR of that
    /// kind.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CComBSTR
    {
    }
    /// <summary>
    /// The same 24 bytes as tagVARIANT, because CComVariant derives from VARIANT and adds no
    /// fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct CComVariant
    {
    }
    /// <summary>
    /// Forty bytes, the same as _RTL_CRITICAL_SECTION, because the ATL class holds a single
    /// critical section.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct CComCriticalSection
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CAtlException
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAtlComModule
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAtlReleaseManagedClassFactories
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAtlStringMgr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CNilStringData
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct IAtlStringMgr
    {
    }
    /// <summary>
    /// Module1.TraceCategoryDestructor takes a pointer to this and does nothing with it, so no
    /// teardown step depends on its contents.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategoryBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory1
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory2
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory3
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory4
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory5
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory6
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory7
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory8
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory9
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory10
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory11
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory12
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory13
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory14
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory15
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory16
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory17
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory18
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory19
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory20
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory21
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory22
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct TraceCategory23
    {
    }
}

namespace std
{
    /// <summary>
    /// Module1.Runtime reads this 32-byte block by offset: bytes 0 to 15 hold either the text
    /// inline or a pointer to a heap buffer, offset 16 holds the size and offset 24 the capacity.
    /// Capacity decides which: 15 (set by TidyString) means inline, and 16 or more means the first
    /// 8 bytes are a pointer. Example: ResizeString to 20 on an empty inline string allocates 21
    /// bytes, copies the terminator, stores the pointer, sets capacity 20, pads 20 characters and
    /// sets size 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct CharString
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct StringPair
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct StringVector
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct VectorPair
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct VectorVal
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct VectorAlloc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct exception_ptr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct StringIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct StringConstIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct _Container_base12
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct _Iterator_base12
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CharAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct PropagateTag
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct StringAlloc
    {
    }
    /// <summary>
    /// UninitializedMoveStrings receives a pointer to this and passes it on as a
    /// WrappedStringAllocator pointer, which AllocatorConstructStringFrom never reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct StringAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct StringVectorBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct WrappedAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct WrappedCharAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct WrappedStringAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Any_tag
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Container_base0
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Iterator_base0
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Nil
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct StringVal
    {
        /// <summary>
        /// Sixteen bytes, the size of the inline-or-pointer area at the start of a CharString,
        /// which StringChars reads as text while the capacity is below 16 and as a char pointer
        /// otherwise.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        [NativeCppClass]
        internal struct _Bxty
        {
        }
    }
}

namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CharBuffer
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct WideCharBuffer
    {
    }
}

namespace CQBReportUtilsInterop
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CQBExcelFormulaParser
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CQBExcelCustomData
    {
    }
}
