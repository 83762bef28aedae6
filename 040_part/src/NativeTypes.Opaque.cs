/*
 * Gives each native type its own managed name as a field-less value type, fixed at eight bytes by
 * StructLayout Size = 8. As a result sizeof is 8, a pointer to the type moves eight bytes per
 * step, and pointers to two different types never convert without an explicit cast. None of the
 * types declares a member, so nothing here reads or writes their bytes; they are reached only by
 * casting a pointer to some other type. WideStringData and its nested _Bxty are the only ones of
 * another size. IUSHelper's layout here merges with the enums that its other partial declaration
 * nests.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native types 040's Module1 functions take (the host's *Wrapper/*Handle/*Interop objects and their data), used
// only through pointers: empty structs of one 8-byte slot (the wrapper pointer or GCHandle the slot arithmetic reads).
// The C/C++ runtime and ATL ones are 066's NativeTypes.cs, the std ones NativeTypes.Std.cs; HWND__ is 009's.

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ADRInterop
{
}

/// <summary>
/// Size = 8 is what gives the type any size at all. A C# struct with no fields and no Size is one
/// byte, so without it sizeof here would be 1 and a pointer to it would step one byte at a time
/// instead of eight.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AccountDetailsGcHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AccountDetailsListGcHandle
{
}

/// <summary>
/// Being its own type, an AccountHandle* can't be passed where an AccountListHandle* is expected
/// without an explicit cast. Such a cast only relabels the address and moves no bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AccountHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AccountListHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AlertNameContainer
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AlertNameIterator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AlertNameStorage
{
}

/// <summary>
/// LayoutKind.Sequential orders only declared fields, and none are declared here. So Size = 8 alone
/// sets the layout, and Marshal.SizeOf reports the same eight bytes that sizeof does.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AllocatorBase
{
}

/// <summary>
/// AllocatorHandleH and AllocatorHandleI, next, have identical layouts yet are separate types. Code
/// holding a pointer to one that needs the other must cast it, and the eight bytes read the same
/// either way.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AllocatorHandleH
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AllocatorHandleI
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AltVendorInterop
{
}

/// <summary>
/// With no fields, default(AnyValue) and new AnyValue() are both eight zero bytes. Copying one by
/// value copies all eight, even though C# sees nothing inside.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AnyValue
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AttachDialogEventHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AttachDialogViewModel
{
}

/// <summary>
/// AttachDialogViewModelEventWrapper and AttachDialogViewModelEventsWrapper, next, differ by one
/// letter, and the difference is significant: each is its own type, so the compiler rejects a
/// pointer to one where the other is declared.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AttachDialogViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AttachDialogViewModelEventsWrapper
{
}

/// <summary>
/// A pointer p of this type covers only its own eight bytes. p + 1 is the next slot, 8 bytes
/// further on, and p[2] starts 16 bytes past p.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AttachDialogWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BankAccountHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BatchDeleteEntityHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BatchDeleteEventHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BatchDeleteTransactionViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BatchDeleteTransactionWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BillTrackerViewModel
{
}

/// <summary>
/// The struct holds no reference fields, so it counts as an unmanaged type. Pointers to it,
/// stackalloc of it, and its use under the C# unmanaged generic constraint are all allowed.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BlockIterator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BufferHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BufferSource
{
}

/// <summary>
/// Reading the slot needs a cast such as *(long*)p or *(void**)p, which takes all eight bytes as
/// one value. *(int*)p would take only the low four bytes in a little-endian x64 process.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CAdvInventoryInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CFSearchUtility
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CLeftNavAccountDetails
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CLeftNavAccountDetailsColl
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CMonitorQBIM
{
}

/// <summary>
/// Eight bytes is the size of a pointer or an IntPtr in a 64-bit process, so one such value fills
/// the slot exactly. In a 32-bit process a pointer is four bytes and the other four would be left
/// over.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CQBWCFService
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CRMAddOnLaunch
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CStepUpInteropHelper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CalendarEventsHandle
{
}

/// <summary>
/// CategoryEntryA through CategoryEntryF share one layout but are six separate types. A mix-up
/// between them is a compile error unless a cast is written, and such a cast reads the same eight
/// bytes under the other name.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CategoryEntryA
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CategoryEntryB
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CategoryEntryC
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CategoryEntryD
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CategoryEntryE
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CategoryEntryF
{
}

/// <summary>
/// Changing Size here would change the step of every pointer arithmetic on this type at once. For
/// example, with Size = 16, p[1] would start 16 bytes past p instead of 8, and any indexing that
/// assumes eight-byte slots would land on the wrong bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommandHandleRef
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommonStateHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CompanyInfoEditVMEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CompanyInfoEditViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CompanyInfoEditViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CompanyInfoEditWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ComplianceHelperHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ComplianceInteropDataHelper
{
}

/// <summary>
/// Whatever the name suggests, the type declares no method and no field. Code holding one can only
/// take its address, copy its eight bytes, or cast the pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ComputeMD5Hash
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConfigureFeaturesWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConvertCustomerArgsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConvertCustomerCommandEventArgs
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConvertCustomerCommandEventArgsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConvertedLeadItemWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConvertedLeadModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConvertedLeadModelHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CryptoHash
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DLPCustGroupInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DLPEmployeeGroupInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DLPGroupListInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DLPVendorGroupInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DTMAwarenessInterop
{
}

/// <summary>
/// Attribute order carries no meaning. Here StructLayout precedes NativeCppClass, while the types
/// declared with the e-mail and send-forms structs list them the other way round, with the same
/// effect.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DashboardEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocCenterCommonState
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocCenterCommonStateWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocCenterEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocCenterViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocCenterViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocCenterViewModelEventsWrapper
{
}

/// <summary>
/// Passing a DocCenterWindow by value copies its eight bytes into the callee. Passing a
/// DocCenterWindow* passes only the address, so writes through it reach the caller's slot.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocCenterWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocItem
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocItemCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocItemCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocItemHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocItemListHandle
{
}

/// <summary>
/// The type is internal, so it is visible only inside this assembly. Its name appears in every
/// signature that takes it, so renaming it means renaming it there too.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocItemWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocRecommendation
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocRecommendationWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ECommerceAddOnLaunch
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ECommerceSubscriptionRevalidation
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EInvoiceViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EMVViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EasyUpgraderInterop
{
}

/// <summary>
/// sizeof(EmailAllocator) and sizeof(EmailAllocatorB), next, are both 8, so arrays of either step
/// the same way. The compiler still keeps the two pointer kinds apart.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EmailAllocator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EmailAllocatorB
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EmailAllocatorHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EmailCEventHandle
{
}

/// <summary>
/// As an eight-byte value it can be held in a local and copied freely. Two copies are independent
/// slots, so writing through one copy's address leaves the other unchanged.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EmailDataIterator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EmailMessageHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EventHandleHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EventUploader
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ExpenseTrackerHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ExpenseTrackerWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FileUtility
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct HandlerHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct HelpSystemInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct HomeBaseWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct HomePageInsightsWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IAMHydration
{
}

/// <summary>
/// Though named like an interface, it is a struct, and structs are sealed: nothing can derive from
/// it or implement it. It is a plain eight-byte value that is boxed if passed as object.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IFeaturesSync
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IPDFact
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IPNReconcileFormWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IQBIIFImport
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal partial struct IUSHelper
{
}

/// <summary>
/// The partial IUSHelper just above takes its eight-byte layout and attributes from that
/// declaration, while its two nested enums come from its other declaration. The compiler merges
/// both into one type of eight bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IncomeCollectionHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IncomeTransactionHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct InetClntInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct InvoiceDataHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct InvoiceIntuitViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IteratorHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IusIntegratorHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LEDLogUploader
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LNPQBTransaction
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LNPQBTransactionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadCenterViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadCenterViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadCenterWindow
{
}

/// <summary>
/// sizeof(LeadItem*) and sizeof(LeadItem) are both 8 in a 64-bit process, so the two levels of
/// indirection step the same distance. That makes them easy to confuse: p[1] on a LeadItem** yields
/// an address, while on a LeadItem* it yields eight raw bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadItem
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadItemCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadItemCollectionWrapper
{
}

/// <summary>
/// A block of three of these spans 24 bytes. Element i sits at byte offset 8 × i, so the last
/// starts at byte 16.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadItemCommandHandler
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadItemHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadItemListHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadItemWrapper
{
}

/// <summary>
/// In stackalloc LeadRepository[n], the n slots are contiguous and 8n bytes long. For n = 0 no slot
/// exists, and any read through the result falls outside the block.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadRepository
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadRepositoryHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadViewModelEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeadViewModelEventsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeftNavAccDetailCollWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeftNavAccDetailWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeftNavPaneViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LeftNavPaneWindow
{
}

/// <summary>
/// No == operator is declared for this struct, so two values can't be compared with it directly.
/// Compare addresses with == on pointers, or the raw bytes behind a cast.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ManagedCommonHelper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MelioUtilInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MergeVendorsEventHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MergeVendorsModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MergeVendorsViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MergeVendorsViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MergeVendorsWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MiniDocCenterEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MiniDocCenterViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MiniDocCenterViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MiniDocCenterViewModelEventsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MiniDocCenterWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MoneyBarViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MoneyBarViewModelEventHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MoneyBarWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MultiMonitorWindow
{
}

/// <summary>
/// An assignment *p = *q copies all eight bytes from q's slot to p's, because a struct assignment
/// moves the struct's full size whether fields are declared or not.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeAssignable
{
}

/// <summary>
/// The slot is eight bytes whatever the name holds. Nothing larger than one eight-byte value fits
/// inline, so larger data can be reached from here only through an address stored in the slot.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeListHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeShellWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeTreeHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NavBarEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NetworkCalls
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NudgeInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OAuth2HeaderInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ObjectMapEntry
{
}

/// <summary>
/// OfferingRoleAllocator through OfferingRoleVectorPairAlt, the next six types, are each one
/// eight-byte slot. None can hold more than one eight-byte value inline, and each name stays a
/// separate pointer type for the compiler.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OfferingRoleAllocator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OfferingRoleAllocatorAlt
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OfferingRoleVector
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OfferingRoleVectorData
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OfferingRoleVectorPair
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OfferingRoleVectorPairAlt
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PayLiabilityReminderSync
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentCenterHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentCenterViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentCenterViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentCenterWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentItem
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentItemCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentItemCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentItemHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentItemWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentItemsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PaymentsIdentityViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PersistentTaskQueue
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PrerOaroaWindowHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ProductRegistration
{
}

/// <summary>
/// The run of QB1099 types from here to QB1099WizardWindow repeats one shape for every name. What
/// tells an account from its collection or wrapper is only the static type the compiler checks,
/// never anything in the bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099Account
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099AccountCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099AccountCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099AccountWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099ModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099Threshold
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099ThresholdCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099ThresholdCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099ThresholdWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099Vendor
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099VendorCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099VendorCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099VendorWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099ViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099ViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QB1099WizardWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBAccountCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBAllIncomeTransaction
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBAllIncomeTransactionCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBAllIncomeTransactionCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBAllIncomeTransactionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBBankAccount
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBBankAccountWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBBatchDeleteTransactionModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBBatchDeleteTransactionViewModelEventWrapper
{
}

/// <summary>
/// As a value type it can't be null. An absent instance can be expressed only by a null
/// QBBrowserInterop* pointer, and reading through that pointer faults rather than yielding zeros.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBBrowserInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBBrowserODHydrationInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBCFOptimizerInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBCalendarViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBCalendarViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBCalendarViewModelEventsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBCalendarWindow
{
}

/// <summary>
/// No setting can be read from this type by member access; config.Anything does not compile because
/// no field exists. Only the raw slot behind a cast is reachable.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBDTAppShellEnvironmentConfig
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBDiagnosticsDashboardViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBDiagnosticsDashboardViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBDiagnosticsDashboardViewModelEventsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBDiagnosticsDashboardWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBEmailCmdHandlerWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBExpenseTrackerModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBExpenseTrackerViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBFormNavBarControl
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBFormNavBarViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBFormNavBarViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBIdentityManagerCPPWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBInvoiceData
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBInvoiceDataWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMailEditor
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMailInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMaintenanceAlertsConfiguration
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMaintenanceAlertsViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMaintenanceAlertsViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMaintenanceAlertsViewModelEventsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMaintenanceAlertsWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMoneyBarEmailCViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMoneyBarEmailModelInterface
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMoneyBarModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBMoneyBarViewModelEventWrapper
{
}

/// <summary>
/// Boxing a QBRecommendation to object makes a heap copy of its eight bytes. Later writes through a
/// pointer to the original slot don't reach the boxed copy.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBRecommendation
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBSendFormCmdHandlerWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBSendFormInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBShortCuts
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBShortCutsCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBShortCutsCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBShortCutsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBTemplateCmdHandlerWrapper
{
}

/// <summary>
/// QBTransaction, QBTransactionHandle and QBTransactionWrapper are three types with one layout.
/// Casting a QBTransaction* to a QBTransactionWrapper* keeps the address, so both then read the
/// same eight bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBTransaction
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBTransactionHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBTransactionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBURLHelper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBVendor
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBVendorCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBVendorCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QBVendorWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct Qb1099VendorHandle
{
}

/// <summary>
/// C# names are case-sensitive, so the Qb prefix here and the QB prefix above name unrelated types.
/// Qb1099VendorHandle has nothing to do with QB1099Vendor beyond sharing the eight-byte layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QbEntityHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QbEntityListHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QbShortCutsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QbVendorHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QuickSetupTasksViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QuickSetupWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReLoginWindowHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RealmMgmtManagedCPP
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RealmRoleAllocator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RealmRoleStorage
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RealmRoleVector
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReceivePaymentActPaafEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReceivePaymentActPaafEventsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReceivePaymentEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReceivePaymentWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReceivePaymentWindowViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RecommendationHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RecommendationInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RecommendationLibInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RecommendationsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RemindersWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RuleErrorHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SNSNativeInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SPAWindowViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SSendFormData
{
}

/// <summary>
/// A local of this type lives on the stack only while its method runs. A pointer to it taken with
/// &amp; must not outlive that call, and since the type is eight bytes, no longer buffer sits
/// inside it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SafeAllocaBuffer
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ScheduleReportCenterView
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ScheduleReportInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SearchIndex
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SelectVendorListHandle
{
}

/// <summary>
/// The name is spelled SendFomsTemplateWindow, and every use must match that spelling exactly,
/// because a different spelling names a different, undeclared type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SendFomsTemplateWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SendFormHandleRef
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SetUpTasksStartWorkWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SetUpTasksViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SetUpTasksViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SetUpTasksWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ShippingMgrInterop
{
}

/// <summary>
/// A GCHandle value fits these eight bytes in a 64-bit process because GCHandle wraps a single
/// IntPtr. Stored here, it is only that handle value, with nothing else beside it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ShortcutListGcHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StickyNoteEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StickyNoteViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StickyNoteViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StickyNoteWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StringAllocatorAlt
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StringVectorData
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StringVectorPair
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StringVectorPairAlt
{
}

/// <summary>
/// SybasePermission through SybasePermissionVectorPairAlt, and the SybaseRole types after them, are
/// eight-byte slots like the rest. A SybaseRoleVector* given where a SybasePermissionVector* is
/// declared is a compile error unless cast.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybasePermission
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybasePermissionAllocator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybasePermissionVector
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybasePermissionVectorPair
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybasePermissionVectorPairAlt
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybaseRole
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybaseRoleAllocator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybaseRoleVector
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybaseRoleVectorPair
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SybaseRoleVectorPairAlt
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TSheetsSync
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TaskQueueViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ThresholdHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ThresholdListHandle
{
}

/// <summary>
/// Two adjacent slots of this type at address A occupy A to A+7 and A+8 to A+15. A 16-byte write
/// through a cast pointer at A would therefore cover the first slot and the second.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoCenterViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoCenterViewModelEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoCenterWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoItemCommandHandler
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoModelHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoModelWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoQbEntity
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoQbEntityCollection
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoQbEntityCollectionWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoQbEntityWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoViewModelEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ToDoViewModelEventsWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TrackMileageInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TransactionHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TransactionLeftPaneEventWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TransactionLeftPaneEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TransactionLeftPaneViewModel
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TransactionLeftPaneWindow
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TxnHistoryInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TxnReminderInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TypedAllocatorA
{
}

/// <summary>
/// sizeof is 8 here whatever the name suggests. Indexing a TypedPointerArray* p as p[i] moves
/// across separate TypedPointerArray slots, not along elements inside one.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TypedPointerArray
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ValueHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct VendorListHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ViewModelEventHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ViewModelEventsHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ViewModelEventsQBFormNavBarWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ViewModelEventsSetUpTasksWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ViewModelEventsStickyNoteWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ViewModelEventsTransactionLeftPaneWrapper
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WebConnectorInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WebmailOAuthHelperInterop
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WideCharAllocator
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WideCharAllocatorAlt
{
}

/// <summary>
/// WideString is eight bytes, while WideStringData, next, is 32. A WideString* and a
/// WideStringData* therefore step 8 and 32 bytes, and casting one to the other changes where p[1]
/// lands: 8 bytes past p before the cast, 32 after it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WideString
{
}

/// <summary>The wide string's data (MSVC x64: a 16-byte buffer or pointer, size at 16, capacity at 24).</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct WideStringData
{
    /// <summary>The in-place buffer or the heap pointer, at the start.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct _Bxty
    {
    }
}

/// <summary>
/// Back to eight bytes after WideStringData's 32, so a WideStringPair can't hold even one
/// WideStringData inline. At most it fits one eight-byte value, such as an address.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WideStringPair
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WideStringPairAlt
{
}

/// <summary>
/// Unlike the one-byte std tags FirstIndexSequence and SecondIndexSequence, this tag is declared at
/// eight bytes. Passing it by value copies eight bytes, and offsets computed from its sizeof use 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _Really_trivial_ptr_iterator_tag
{
}

/// <summary>
/// Only eight bytes are declared under this name. A value read or copied as _variant_t moves
/// exactly these eight, and nothing wider is visible through this type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _variant_t
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct jt
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ju
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct jz
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qp
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qq
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qs
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qu
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qv
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qx
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qy
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct qz
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct re
{
}

/// <summary>
/// realmUserOfferingRole starts with a lower-case letter, unlike most names around it. Case
/// matters, so RealmUserOfferingRole would be a different, undeclared name.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct realmUserOfferingRole
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct rf
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct rg
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct rh
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ri
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct rj
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct rk
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct rl
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct rm
{
}

/// <summary>
/// sEnforcementRuleError and sEnforcementRuleErrorCategory, next, are separate eight-byte types. A
/// pointer to the first converts to a pointer to the second only through an explicit cast, even
/// though both read the same width.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct sEnforcementRuleError
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct sEnforcementRuleErrorCategory
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tb
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct td
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tf
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct th
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tj
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tl
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tn
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tp
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tt
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tv
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tx
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct tz
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ub
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ud
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct uf
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct uh
{
}
