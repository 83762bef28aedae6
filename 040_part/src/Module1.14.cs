/*
 * Low-level helpers that treat native structures as raw 64-bit slots: iterators over arrays of
 * 128-byte rule errors, 712-byte send-form records and 96-byte email entries, plus allocator shims
 * that reserve, release, build and tear down elements of those sizes (and of 56-byte categories)
 * through gpd, gpe and per-type routines. Each iterator keeps an element address in its first 8
 * bytes, so equality compares addresses and increment adds the element size. Many accessors only
 * reinterpret the incoming address as another type. Allocator comparisons return constants, and
 * their copy, move and propagate calls do nothing. A second group bridges native code to managed
 * objects: GCHandle slots for a send-form data manager and a command handler, calls into the
 * send-form window and the consent message manager, and late loading of a recommendations
 * assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Two record iterators are equal only when the addresses in their first 8 bytes match, meaning
	/// they sit on the same element; the records themselves are never compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RecordPointerEquals(std.RecordPointer* self, std.RecordPointer* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	/// <summary>
	/// Steps the stored address forward by one 128-byte rule-error element, the same size
	/// AllocateErrors and DeallocateErrors use; for example, an iterator at address 0x1000 moves to
	/// 0x1080. It returns the same iterator so calls can be chained.
	/// </summary>
	internal static unsafe std.RecordPointer* IncrementRecordPointer(std.RecordPointer* self)
	{
		*(long*)self += 128L;
		return self;
	}

	/// <summary>
	/// Reads the element address held in the iterator's first 8 bytes; no bounds check is made, so
	/// calling it on an end iterator yields the address one past the last element.
	/// </summary>
	internal static unsafe sEnforcementRuleError* DereferenceRecordPointer(std.RecordPointer* self)
	{
		return (sEnforcementRuleError*)(*(long*)self);
	}

	/// <summary>
	/// Stores only the element address; the container argument is ignored, so the holder carries no
	/// link back to its vector.
	/// </summary>
	internal static unsafe std.RecordHolder* InitRecordHolder(std.RecordHolder* self, sEnforcementRuleError* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	/// <summary>
	/// Returns the source rather than self and leaves self unchanged, so callers must use the
	/// return value.
	/// </summary>
	internal static unsafe std.SetNodePointer* CopySetNodePointer(std.SetNodePointer* self, std.SetNodePointer* other, std._Nil __unnamed002)
	{
		return other;
	}

	/// <summary>
	/// Returns the holder's own address retyped, which works because the array of error pointers is
	/// read from offset 0 of the holder; this and the following Get accessors all rely on that
	/// zero-offset layout.
	/// </summary>
	internal static unsafe sEnforcementRuleError** GetSetHeadErrors(std.SetHeadHolder* self)
	{
		return (sEnforcementRuleError**)(long)self;
	}

	internal static unsafe std.SetHeadPointer* GetSetHead(std.SetHeadHolder* self)
	{
		return (std.SetHeadPointer*)(long)self;
	}

	internal static unsafe std.SetNodePointer* GetSetHeadNode(std.SetHeadHolder* self)
	{
		return (std.SetNodePointer*)(long)self;
	}

	/// <summary>
	/// Copies the first 8 bytes of the allocator object into the result slot and hands the slot
	/// back, so the result is a record iterator starting at whatever address those bytes hold.
	/// </summary>
	internal static unsafe std.RecordPointer* CopyRuleErrorBHandle(std.ErrorAllocator* self, std.RecordPointer* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	internal static unsafe std.PaAllocator* GetVectorAllocator(std.VectorHolder* self)
	{
		return (std.PaAllocator*)(long)self;
	}

	internal static unsafe ComplianceInteropDataHelper** GetHelperPointers(std.HelperPointerHolder* self)
	{
		return (ComplianceInteropDataHelper**)(long)self;
	}

	internal static unsafe std.MapNodePointer* GetMapNode(std.MapHolder* self)
	{
		return (std.MapNodePointer*)(long)self;
	}

	internal static unsafe std.CategoryAllocator2* GetMapCategoryAllocator(std.MapHolder* self)
	{
		return (std.CategoryAllocator2*)(long)self;
	}

	internal static unsafe std.CategoryAllocator2* GetMapCategoryAllocatorConst(std.MapHolder* self)
	{
		return (std.CategoryAllocator2*)(long)self;
	}

	/// <summary>
	/// Empty: copying this iterator type needs no work here.
	/// </summary>
	internal static unsafe void CopyCategoryPointer(std.CategoryPointer* self, std.CategoryPointer* __unnamed001)
	{
	}

	/// <summary>
	/// Sets the category iterator to the given element address; the container argument is not
	/// stored.
	/// </summary>
	internal static unsafe std.CategoryPointer* InitCategoryPointer(std.CategoryPointer* self, sEnforcementRuleErrorCategory* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe std.CategoryHolder* CopyCategoryHolder(std.CategoryHolder* self, std.CategoryHolder* _Al)
	{
		return self;
	}

	/// <summary>
	/// Requests storage for _Count categories of 56 bytes each through gpd and retypes the result;
	/// no elements are constructed here, which is left to the Construct methods.
	/// </summary>
	internal static unsafe sEnforcementRuleErrorCategory* AllocateCategories(std.CategoryAllocator2* self, ulong _Count)
	{
		return (sEnforcementRuleErrorCategory*)(long)gpd(_Count, 56uL, useScalarNew: true);
	}

	internal static unsafe std.MapNodePointer* GetCategoryArrayNode(std.CategoryPointerArray* self)
	{
		return (std.MapNodePointer*)(long)self;
	}

	/// <summary>
	/// This constant is floor((2^64 - 1) / 56): 56 * 329406144173384850 = 18446744073709551600, so
	/// any count up to it times the 56-byte element size still fits in a 64-bit size.
	/// </summary>
	internal static unsafe ulong GetCategoryMaxSize(std.CategoryAllocator* self)
	{
		return 329406144173384850uL;
	}

	/// <summary>
	/// Releases a block obtained from AllocateCategories; the 56-byte element size passed to gpe
	/// must match the size used at allocation.
	/// </summary>
	internal static unsafe void DeallocateCategories(std.CategoryHolder* self, sEnforcementRuleErrorCategory* _Ptr, ulong _Count)
	{
		gpe(_Ptr, _Count, 56u);
	}

	internal static unsafe std.SetHeadPointer* GetMapHead(std.MapHeadHolder* self)
	{
		return (std.SetHeadPointer*)(long)self;
	}

	internal static unsafe std.SetNodePointer* GetMapHeadNode(std.MapHeadHolder* self)
	{
		return (std.SetNodePointer*)(long)self;
	}

	/// <summary>
	/// Empty: nothing beyond the 8-byte address needs copying for a record iterator.
	/// </summary>
	internal static unsafe void CopyRecordPointer(std.RecordPointer* self, std.RecordPointer* __unnamed001)
	{
	}

	internal static unsafe std.RecordPointer* InitRecordPointer(std.RecordPointer* self, sEnforcementRuleError* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe std.ErrorHolder* CopyErrorHolder(std.ErrorHolder* self, std.ErrorHolder* _Al)
	{
		return self;
	}

	/// <summary>
	/// Releases rule-error storage with the same 128-byte element size used by AllocateErrors and
	/// AllocateHeldErrors.
	/// </summary>
	internal static unsafe void DeallocateErrors(std.SetNodePointer* self, sEnforcementRuleError* _Ptr, ulong _Count)
	{
		gpe(_Ptr, _Count, 128u);
	}

	/// <summary>
	/// Requests room for _Count rule errors of 128 bytes each; the elements remain unconstructed
	/// until ConstructError or a similar method runs on each slot.
	/// </summary>
	internal static unsafe sEnforcementRuleError* AllocateErrors(std.SetNodePointer* self, ulong _Count)
	{
		return (sEnforcementRuleError*)(long)gpd(_Count, 128uL, useScalarNew: true);
	}

	internal static unsafe sEnforcementRuleError** GetSetHeadErrorsConst(std.SetHeadHolder* self)
	{
		return (sEnforcementRuleError**)(long)self;
	}

	internal static unsafe std.SetHeadPointer* GetSetHeadConst(std.SetHeadHolder* self)
	{
		return (std.SetHeadPointer*)(long)self;
	}

	internal static unsafe std.SetNodePointer* GetSetHeadNodeConst(std.SetHeadHolder* self)
	{
		return (std.SetNodePointer*)(long)self;
	}

	/// <summary>
	/// Empty: tearing down the set head itself needs no work here.
	/// </summary>
	internal static unsafe void DestroySetHead(std.SetHeadHolder* self)
	{
	}

	/// <summary>
	/// Equals floor((2^64 - 1) / 128), which is 2^57 - 1; 128 times this value is 2^64 - 128, so
	/// the byte size of a maximal request cannot overflow.
	/// </summary>
	internal static unsafe ulong GetErrorMaxSize(std.ErrorAllocator* self)
	{
		return 144115188075855871uL;
	}

	internal static unsafe ComplianceInteropDataHelper** GetVectorHelpers(std.VectorHolder* self)
	{
		return (ComplianceInteropDataHelper**)(long)self;
	}

	internal static unsafe std.MapNodePointer* GetMapNodeConst(std.MapHolder* self)
	{
		return (std.MapNodePointer*)(long)self;
	}

	/// <summary>
	/// Same limit as GetCategoryMaxSize, reported through the allocator-with-tag form.
	/// </summary>
	internal static unsafe ulong GetCategoryAllocatorMaxSize(std.CategoryAllocator2* self, std._Nil __unnamed001)
	{
		return 329406144173384850uL;
	}

	internal static unsafe void CopyCategoryPointerArray(std.CategoryPointerArray* self, std.CategoryPointerArray* __unnamed001)
	{
	}

	/// <summary>
	/// Same 56-byte request as AllocateCategories, reached from a category holder instead of the
	/// allocator.
	/// </summary>
	internal static unsafe sEnforcementRuleErrorCategory* AllocateHeldCategories(std.CategoryHolder* self, ulong _Count)
	{
		return (sEnforcementRuleErrorCategory*)(long)gpd(_Count, 56uL, useScalarNew: true);
	}

	[SpecialName]
	internal static unsafe std.CategoryHolder* AssignCategoryHolder(std.CategoryHolder* self, std.CategoryHolder* __unnamed001)
	{
		return self;
	}

	internal static unsafe std.SetHeadPointer* GetMapHeadConst(std.MapHeadHolder* self)
	{
		return (std.SetHeadPointer*)(long)self;
	}

	internal static unsafe std.SetNodePointer* GetMapHeadNodeConst(std.MapHeadHolder* self)
	{
		return (std.SetNodePointer*)(long)self;
	}

	/// <summary>
	/// Same 128-byte element limit as GetErrorMaxSize.
	/// </summary>
	internal static unsafe ulong GetSetNodeMaxSize(std.SetNodePointer* self, std._Nil __unnamed001)
	{
		return 144115188075855871uL;
	}

	/// <summary>
	/// Same 128-byte request as AllocateErrors, reached through an error holder.
	/// </summary>
	internal static unsafe sEnforcementRuleError* AllocateHeldErrors(std.ErrorHolder* self, ulong _Count)
	{
		return (sEnforcementRuleError*)(long)gpd(_Count, 128uL, useScalarNew: true);
	}

	/// <summary>
	/// Pairs with AllocateHeldErrors; the count must be the one used when the block was allocated.
	/// </summary>
	internal static unsafe void DeallocateHeldErrors(std.ErrorHolder* self, sEnforcementRuleError* _Ptr, ulong _Count)
	{
		gpe(_Ptr, _Count, 128u);
	}

	[SpecialName]
	internal static unsafe std.ErrorHolder* AssignErrorHolder(std.ErrorHolder* self, std.ErrorHolder* __unnamed001)
	{
		return self;
	}

	/// <summary>
	/// These four limits repeat the 56-byte and 128-byte values above for holder types.
	/// </summary>
	internal static unsafe ulong GetHeldCategoryMaxSize(std.CategoryHolder* _Al)
	{
		return 329406144173384850uL;
	}

	internal static unsafe ulong GetHeldErrorMaxSize(std.ErrorHolder* _Al)
	{
		return 144115188075855871uL;
	}

	internal static unsafe ulong GetCategoryHolderMaxSize(std.CategoryHolder* self)
	{
		return 329406144173384850uL;
	}

	internal static unsafe ulong GetErrorHolderMaxSize(std.ErrorHolder* self)
	{
		return 144115188075855871uL;
	}

	internal static unsafe std.CategoryAllocator* ForwardCategoryAllocator(std.CategoryAllocator* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Always reports that the two allocators match, so storage from one may be released through
	/// the other.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CategoryAllocatorsDiffer(std.CategoryAllocator2* _Left, std.CategoryAllocator2* _Right)
	{
		return false;
	}

	/// <summary>
	/// Passes the range and destination to kmg, retyping the allocator to the form kmg accepts; the
	/// result is whatever kmg returns.
	/// </summary>
	internal static unsafe sEnforcementRuleErrorCategory* CopyCategoryRange(std.CategoryAllocator* self, sEnforcementRuleErrorCategory* _First, sEnforcementRuleErrorCategory* _Last, sEnforcementRuleErrorCategory* _Ptr)
	{
		return kmg(_First, _Last, _Ptr, (std.CategoryAllocator2*)(long)self);
	}

	internal static unsafe std.CategoryAllocator* ForwardCategoryAllocatorConst(std.CategoryAllocator* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same as CopyCategoryRange but takes the bounds as iterator values and forwards them to kmj.
	/// </summary>
	internal static unsafe sEnforcementRuleErrorCategory* CopyCategoryPointerRange(std.CategoryAllocator* self, std.CategoryPointer _First, std.CategoryPointer _Last, sEnforcementRuleErrorCategory* _Ptr)
	{
		return kmj(_First, _Last, _Ptr, (std.CategoryAllocator2*)(long)self);
	}

	/// <summary>
	/// Forwards a by-value record range to kmm with the allocator retyped as a set node pointer.
	/// </summary>
	internal static unsafe sEnforcementRuleError* CopyRecordPointerRange(std.ErrorAllocator* self, std.RecordPointer _First, std.RecordPointer _Last, sEnforcementRuleError* _Ptr)
	{
		return kmm(_First, _Last, _Ptr, (std.SetNodePointer*)(long)self);
	}

	internal static unsafe ComplianceInteropDataHelper* ForwardHelper(ComplianceInteropDataHelper* _Val)
	{
		return _Val;
	}

	internal static unsafe std.CategoryAllocator2* InitCategoryAllocatorFromHolder(std.CategoryAllocator2* self, std.CategoryHolder* _Right)
	{
		return self;
	}

	/// <summary>
	/// Propagation hooks are empty: since the allocators always compare equal, nothing has to be
	/// carried over on move or copy.
	/// </summary>
	internal static unsafe void PropagateCategoryAllocatorOnMove(std.CategoryAllocator2* _Left, std.CategoryAllocator2* _Right)
	{
	}

	internal static unsafe void PropagateCategoryAllocatorOnCopy(std.CategoryAllocator2* _Left, std.CategoryAllocator2* _Right)
	{
	}

	internal static unsafe std.SetNodePointer* InitSetNodeFromErrorHolder(std.SetNodePointer* self, std.ErrorHolder* _Right)
	{
		return self;
	}

	internal static unsafe std.CategoryAllocator2* SelectCategoryAllocator(std.CategoryAllocator2* self)
	{
		return self;
	}

	internal static unsafe std.CategoryHolder* SelectCategoryHolder(std.CategoryHolder* self)
	{
		return self;
	}

	/// <summary>
	/// Always true, the counterpart of CategoryAllocatorsDiffer returning false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CategoryAllocatorsEqual(std.CategoryAllocator2* _Left, std.CategoryAllocator2* _Right)
	{
		return true;
	}

	internal static unsafe std.CategoryAllocator2* ForwardCategoryAllocatorRef(std.CategoryAllocator2* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.SetNodePointer* ForwardSetNodePointer(std.SetNodePointer* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.CategoryHolder* ForwardCategoryHolder(std.CategoryHolder* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Tag overloads are empty for the same reason as the untagged propagation hooks.
	/// </summary>
	internal static unsafe void PropagateCategoryAllocatorOnMove(std.CategoryAllocator2* _Left, std.CategoryAllocator2* _Right, std.TrueTag __unnamed002)
	{
	}

	internal static unsafe void PropagateCategoryAllocatorOnCopy(std.CategoryAllocator2* __newptr002, std.CategoryAllocator2* __unnamed001, std.FalseTag __unnamed002)
	{
	}

	internal static unsafe std.ErrorHolder* ForwardErrorHolder(std.ErrorHolder* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copy and move of these allocators change nothing and return the destination.
	/// </summary>
	internal static unsafe std.CategoryAllocator2* CopyCategoryAllocator(std.CategoryAllocator2* self, std.CategoryAllocator2* _Right)
	{
		return self;
	}

	internal static unsafe std.CategoryAllocator2* MoveCategoryAllocator(std.CategoryAllocator2* self, std.CategoryAllocator2* _Right)
	{
		return self;
	}

	internal static unsafe std.SetNodePointer* MoveSetNodePointer(std.SetNodePointer* self, std.SetNodePointer* _Right)
	{
		return self;
	}

	internal static unsafe void InitSetHead(std.SetHeadHolder* self, std.SetNodePointer* _Al)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CategoryHoldersEqual(std.CategoryHolder* __unnamed001, std.CategoryHolder* __unnamed002)
	{
		return true;
	}

	internal static unsafe sEnforcementRuleErrorCategory* ForwardCategory(sEnforcementRuleErrorCategory* _Src)
	{
		return _Src;
	}

	/// <summary>
	/// Writes the category address into the destination slot and returns the slot, so the caller
	/// can keep working from the updated cell.
	/// </summary>
	internal static unsafe sEnforcementRuleErrorCategory** StoreCategoryPointer(sEnforcementRuleErrorCategory** _Dest, sEnforcementRuleErrorCategory* _Src)
	{
		*(long*)_Dest = (long)_Src;
		return _Dest;
	}

	internal static unsafe sEnforcementRuleError* ForwardError(sEnforcementRuleError* _Src)
	{
		return _Src;
	}

	/// <summary>
	/// Same as StoreCategoryPointer for rule-error slots.
	/// </summary>
	internal static unsafe sEnforcementRuleError** StoreErrorPointer(sEnforcementRuleError** _Dest, sEnforcementRuleError* _Src)
	{
		*(long*)_Dest = (long)_Src;
		return _Dest;
	}

	internal static unsafe std.CategoryAllocator2* MoveCategoryAllocatorRef(std.CategoryAllocator2* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sEnforcementRuleErrorCategory* AddressOfCategory(sEnforcementRuleErrorCategory* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Calls kop on one category with 0 as its second argument; this method itself releases no
	/// storage, which remains owned by the block passed later to DeallocateCategories.
	/// </summary>
	internal static unsafe void DestroyCategory(std.CategoryAllocator2* self, sEnforcementRuleErrorCategory* _Ptr)
	{
		kop(_Ptr, 0u);
	}

	internal static unsafe sEnforcementRuleError* AddressOfError(sEnforcementRuleError* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Runs khp on one rule error without freeing its 128-byte slot.
	/// </summary>
	internal static unsafe void DestroyError(std.SetNodePointer* self, sEnforcementRuleError* _Ptr)
	{
		khp(_Ptr);
	}

	internal static unsafe std.SetNodePointer* MoveSetNodePointerRef(std.SetNodePointer* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Always false, so set node allocators are treated as interchangeable.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetNodePointersDiffer(std.SetNodePointer* _Left, std.SetNodePointer* _Right)
	{
		return false;
	}

	/// <summary>
	/// Forwards the element range to kog, retyping the allocator as a set node pointer.
	/// </summary>
	internal static unsafe sEnforcementRuleError* CopyErrorRange(std.ErrorAllocator* self, sEnforcementRuleError* _First, sEnforcementRuleError* _Last, sEnforcementRuleError* _Ptr)
	{
		return kog(_First, _Last, _Ptr, (std.SetNodePointer*)(long)self);
	}

	internal static unsafe void PropagateSetNodeOnCopy(std.SetNodePointer* _Left, std.SetNodePointer* _Right)
	{
	}

	/// <summary>
	/// Reads the category address held in the iterator's first 8 bytes.
	/// </summary>
	internal static unsafe sEnforcementRuleErrorCategory* DereferenceCategoryPointer(std.CategoryPointer* self)
	{
		return (sEnforcementRuleErrorCategory*)(*(long*)self);
	}

	internal static unsafe sEnforcementRuleError* GetRecordPointerValue(std.RecordPointer* self)
	{
		return (sEnforcementRuleError*)(*(long*)self);
	}

	/// <summary>
	/// Same teardown as DestroyCategory, reached through a holder.
	/// </summary>
	internal static unsafe void DestroyHeldCategory(std.CategoryHolder* _Al, sEnforcementRuleErrorCategory* _Ptr)
	{
		kop(_Ptr, 0u);
	}

	internal static unsafe void DestroyHeldError(std.ErrorHolder* _Al, sEnforcementRuleError* _Ptr)
	{
		khp(_Ptr);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetNodePointersEqual(std.SetNodePointer* _Left, std.SetNodePointer* _Right)
	{
		return true;
	}

	internal static unsafe void PropagateSetNodeOnCopy(std.SetNodePointer* __unnamed001, std.SetNodePointer* __unnamed002, std.FalseTag __unnamed003)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ErrorHoldersEqual(std.ErrorHolder* __unnamed001, std.ErrorHolder* __unnamed002)
	{
		return true;
	}

	/// <summary>
	/// Builds a category in place from source with khm; a null slot returns at once without
	/// building anything. The flag is set only after khm returns, so if khm throws, the finally
	/// block passes the slot to delete and the exception then continues to the caller.
	/// </summary>
	internal static unsafe void ConstructCategory(std.CategoryAllocator2* self, sEnforcementRuleErrorCategory* _Ptr, sEnforcementRuleErrorCategory* source)
	{
		sEnforcementRuleErrorCategory* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			khm(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Same steps as ConstructCategory, used for the copy form.
	/// </summary>
	internal static unsafe void ConstructCategoryCopy(std.CategoryAllocator2* self, sEnforcementRuleErrorCategory* _Ptr, sEnforcementRuleErrorCategory* source)
	{
		sEnforcementRuleErrorCategory* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			khm(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Builds a rule error in place from source with kho, with the same null check and the same
	/// delete-on-exception handling as ConstructCategory.
	/// </summary>
	internal static unsafe void ConstructError(std.SetNodePointer* self, sEnforcementRuleError* _Ptr, sEnforcementRuleError* source)
	{
		sEnforcementRuleError* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			kho(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Same teardown as DestroyCategory and DestroyHeldCategory.
	/// </summary>
	internal static unsafe void DestroyCategoryInHolder(std.CategoryHolder* self, sEnforcementRuleErrorCategory* _Ptr)
	{
		kop(_Ptr, 0u);
	}

	internal static unsafe void DestroyErrorInHolder(std.ErrorHolder* self, sEnforcementRuleError* _Ptr)
	{
		khp(_Ptr);
	}

	/// <summary>
	/// Runs khp on the rule error, then frees its 128-byte block only when bit 0 of the flags is
	/// set; for example flags 1 tears down and frees, flags 0 tears down only. The original address
	/// is returned in both cases, even though it no longer points to live storage after a free.
	/// </summary>
	internal static unsafe void* DeleteRuleError(sEnforcementRuleError* self, uint __unnamed001)
	{
		khp(self);
		if ((__unnamed001 & 1) != 0)
		{
			delete(self, 128uL);
		}
		return self;
	}

	internal static unsafe sEnforcementRuleErrorCategory* ForwardCategoryRef(sEnforcementRuleErrorCategory* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Holder form of ConstructCategory: null slots are skipped and a throwing khm sends the slot
	/// to delete.
	/// </summary>
	internal static unsafe void ConstructHeldCategory(std.CategoryHolder* _Al, sEnforcementRuleErrorCategory* _Ptr, sEnforcementRuleErrorCategory* source)
	{
		sEnforcementRuleErrorCategory* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			khm(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal static unsafe sEnforcementRuleErrorCategory* ForwardCategoryConst(sEnforcementRuleErrorCategory* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same in-place build through khm as ConstructHeldCategory.
	/// </summary>
	internal static unsafe void ConstructHeldCategoryCopy(std.CategoryHolder* _Al, sEnforcementRuleErrorCategory* _Ptr, sEnforcementRuleErrorCategory* source)
	{
		sEnforcementRuleErrorCategory* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			khm(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal static unsafe sEnforcementRuleError* ForwardErrorRef(sEnforcementRuleError* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Holder form of ConstructError, building with kho and deleting the slot if kho throws.
	/// </summary>
	internal static unsafe void ConstructHeldError(std.ErrorHolder* _Al, sEnforcementRuleError* _Ptr, sEnforcementRuleError* source)
	{
		sEnforcementRuleError* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			kho(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Same as ConstructCategory, reached from a category holder.
	/// </summary>
	internal static unsafe void ConstructCategoryInHolder(std.CategoryHolder* self, sEnforcementRuleErrorCategory* _Ptr, sEnforcementRuleErrorCategory* source)
	{
		sEnforcementRuleErrorCategory* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			khm(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Same as ConstructCategoryInHolder for the copy form.
	/// </summary>
	internal static unsafe void ConstructCategoryCopyInHolder(std.CategoryHolder* self, sEnforcementRuleErrorCategory* _Ptr, sEnforcementRuleErrorCategory* source)
	{
		sEnforcementRuleErrorCategory* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			khm(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Same as ConstructError, reached from an error holder.
	/// </summary>
	internal static unsafe void ConstructErrorInHolder(std.ErrorHolder* self, sEnforcementRuleError* _Ptr, sEnforcementRuleError* source)
	{
		sEnforcementRuleError* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			kho(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Copy form of ConstructError with identical null and exception handling.
	/// </summary>
	internal static unsafe void ConstructErrorCopy(std.SetNodePointer* self, sEnforcementRuleError* _Ptr, sEnforcementRuleError* source)
	{
		sEnforcementRuleError* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			kho(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal static unsafe sEnforcementRuleError* ForwardErrorConst(sEnforcementRuleError* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same as ConstructHeldError.
	/// </summary>
	internal static unsafe void ConstructHeldErrorCopy(std.ErrorHolder* _Al, sEnforcementRuleError* _Ptr, sEnforcementRuleError* source)
	{
		sEnforcementRuleError* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			kho(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Same as ConstructErrorInHolder.
	/// </summary>
	internal static unsafe void ConstructErrorCopyInHolder(std.ErrorHolder* self, sEnforcementRuleError* _Ptr, sEnforcementRuleError* source)
	{
		sEnforcementRuleError* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			kho(_Ptr, source);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Recommendation copy, init and destroy do no work on the object.
	/// </summary>
	internal static unsafe QBRecommendation* CopyRecommendation(QBRecommendation* self, QBRecommendation* _Right)
	{
		return self;
	}

	internal static unsafe QBRecommendation* InitRecommendation(QBRecommendation* self)
	{
		return self;
	}

	internal static unsafe void DestroyRecommendation(QBRecommendation* self)
	{
	}

	/// <summary>
	/// Loads the recommendations assembly from the folder of the running assembly and invokes its
	/// static Initialize method with no arguments. Any failure, such as a missing file, type or
	/// method, is caught and ignored, so startup continues without the feature.
	/// </summary>
	internal static void InitializeRecommendations()
	{
		try
		{
			// GetType and GetMethod return null when the name is not found; the next call on that
			// null then throws, which the catch below absorbs.
			Assembly.LoadFile(Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, "QBRecommendations.dll")).GetType("Intuit.FenriVex.QBRecommendations.QBRecommendationConfig").GetMethod("Initialize")
				.Invoke(null, null);
		}
		catch (Exception)
		{
		}
	}

	// A second RegisterExitHandler with the same signature; the one built is Module1.5.cs's (registers hpu). Kept as written:
	// internal static unsafe void RegisterExitHandler()
	// {
	// 	// Registers kpk to run when the process exits, so its cleanup happens during managed
	// 	// shutdown.
	// 	_atexit_m(&kpk);
	// }

	internal static unsafe QBSendFormInterop* CopySendFormInterop(QBSendFormInterop* self, QBSendFormInterop* _Right)
	{
		// Copy and init for this interop object return the destination unchanged.
		return self;
	}

	internal static unsafe QBSendFormInterop* CopySendFormInteropConst(QBSendFormInterop* self, QBSendFormInterop* _Right)
	{
		return self;
	}

	internal static unsafe QBSendFormInterop* InitSendFormInterop(QBSendFormInterop* self)
	{
		return self;
	}

	/// <summary>
	/// Turns the null-terminated UTF-16 text into a managed string and passes it to the consent
	/// message manager's shared instance.
	/// </summary>
	internal static unsafe void ShowMerchantConsentMessage(char* MASurl)
	{
		string mASurl = new string(MASurl);
		BrareTro.L3ConsentMsg_Mgr.Instance.ShowL3MerchantConsentMessage(mASurl);
	}

	/// <summary>
	/// Runs kpn on the wrapper, then frees its 8-byte block only when bit 0 of the flags is set,
	/// following the same pattern as DeleteRuleError.
	/// </summary>
	internal static unsafe void* DeleteCommandHandlerWrapper(QBSendFormCmdHandlerWrapper* self, uint __unnamed001)
	{
		kpn(self);
		if ((__unnamed001 & 1) != 0)
		{
			delete(self, 8uL);
		}
		return self;
	}

	/// <summary>
	/// Asks the send-form window for its feature-tour decision; when no window instance exists the
	/// answer is false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CanShowFeatureTour()
	{
		if (WPFQBSendForms.QBSendForm.GetInstance() != null)
		{
			return WPFQBSendForms.QBSendForm.GetInstance().canShowFTUforCMEFeature();
		}
		return false;
	}

	/// <summary>
	/// Does nothing when no send-form window exists; otherwise converts the email text and hands it
	/// with the selection index to the window.
	/// </summary>
	internal static unsafe void UpdateEmailColumnForDlp(int lastSelectionForDLP, char* emailId)
	{
		if (WPFQBSendForms.QBSendForm.GetInstance() != null)
		{
			string emailId2 = new string(emailId);
			WPFQBSendForms.QBSendForm.GetInstance().updateEmailColumnForDLP(lastSelectionForDLP, emailId2);
		}
	}

	/// <summary>
	/// Turns the stored 64-bit value back into a GCHandle and returns its target; the slot must
	/// hold a live handle from InitSendFormHandle and not yet freed.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal static unsafe WPFQBSendForms.SendFormDataMgr GetSendFormDataManager(SendFormHandleRef* self)
	{
		IntPtr ptr = new IntPtr((long)(*(long*)self));
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)ptr;
		return (WPFQBSendForms.SendFormDataMgr)gCHandle.Target;
	}

	/// <summary>
	/// Frees the handle and clears the slot to 0, so the manager is no longer kept alive by it;
	/// calling this twice, or GetSendFormDataManager afterwards, would work on a zero handle.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeSendFormHandle(SendFormHandleRef* self)
	{
		IntPtr ptr = new IntPtr((long)(*(long*)self));
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)ptr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Allocates a normal GCHandle that keeps the manager alive and stores its value in the slot's
	/// first 8 bytes, the value the other handle methods read back.
	/// </summary>
	internal static unsafe SendFormHandleRef* InitSendFormHandle(SendFormHandleRef* self, WPFQBSendForms.SendFormDataMgr manager)
	{
		IntPtr value = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(manager);
		*(long*)self = (long)value.ToPointer();
		return self;
	}

	/// <summary>
	/// Returns the handler stored in the handle, or null if SetCommandHandler has not been called
	/// since InitCommandHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal static unsafe QBSendFormCmdHandler GetCommandHandler(CommandHandleRef* self)
	{
		IntPtr ptr = new IntPtr((long)(*(long*)self));
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)ptr;
		return (QBSendFormCmdHandler)gCHandle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle in place, so no new handle is allocated and the
	/// slot value stays the same.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe CommandHandleRef* SetCommandHandler(CommandHandleRef* self, QBSendFormCmdHandler handler)
	{
		IntPtr ptr = new IntPtr((long)(*(long*)self));
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)ptr;
		gCHandle.Target = handler;
		return self;
	}

	/// <summary>
	/// Same release as FreeSendFormHandle: the handle is freed and the slot reset to 0.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void FreeCommandHandle(CommandHandleRef* self)
	{
		IntPtr ptr = new IntPtr((long)(*(long*)self));
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)ptr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Allocates a handle with no target yet; SetCommandHandler fills it in later.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe CommandHandleRef* InitCommandHandle(CommandHandleRef* self)
	{
		IntPtr value = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(long*)self = (long)value.ToPointer();
		return self;
	}

	/// <summary>
	/// True when the two send-form iterators hold different addresses; the records are not
	/// compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SendFormDataPointersDiffer(std.SendFormDataPointer* self, std.SendFormDataPointer* _Right)
	{
		return (*(long*)self != *(long*)_Right) ? true : false;
	}

	/// <summary>
	/// Both readers return the record address stored in the iterator.
	/// </summary>
	internal static unsafe SSendFormData* DereferenceSendFormDataIterator(std.SendFormDataIterator* self)
	{
		return (SSendFormData*)(*(long*)self);
	}

	internal static unsafe SSendFormData* GetSendFormDataIteratorValue(std.SendFormDataIterator* self)
	{
		return (SSendFormData*)(*(long*)self);
	}

	/// <summary>
	/// Copies the first 8 bytes of the allocator object into the iterator slot, starting the
	/// iterator at that address.
	/// </summary>
	internal static unsafe std.SendFormDataIterator* GetSendFormDataBegin(std.SendFormDataAllocator* self, std.SendFormDataIterator* _First)
	{
		*(long*)_First = *(long*)self;
		return _First;
	}

	/// <summary>
	/// Passes the object to krv and returns nothing.
	/// </summary>
	internal static unsafe void ClearSendFormData(std.SendFormDataAllocator* self)
	{
		krv(self);
	}

	/// <summary>
	/// Address comparison for email iterators, mirroring SendFormDataPointersDiffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EmailDataPointersDiffer(std.EmailDataPointer* self, std.EmailDataPointer* _Right)
	{
		return (*(long*)self != *(long*)_Right) ? true : false;
	}

	internal static unsafe SMailMessage1.SEmailData* DereferenceEmailIterator(std.EmailDataIterator2* self)
	{
		return (SMailMessage1.SEmailData*)(*(long*)self);
	}

	/// <summary>
	/// Starts an email iterator at the address held in the first 8 bytes of the allocator object.
	/// </summary>
	internal static unsafe std.EmailDataIterator2* CopyEmailIterator(std.EmailDataAllocator* self, std.EmailDataIterator2* _First)
	{
		*(long*)_First = *(long*)self;
		return _First;
	}

	/// <summary>
	/// Passes the object to ksm.
	/// </summary>
	internal static unsafe void ClearEmailData(std.EmailDataAllocator* self)
	{
		ksm(self);
	}

	internal static unsafe SSendFormData* ForwardSendFormData(SSendFormData* _Val)
	{
		return _Val;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SendFormDataPointersEqual(std.SendFormDataPointer* self, std.SendFormDataPointer* _Right)
	{
		// True only when both iterators hold the same address.
		return *(long*)self == *(long*)_Right;
	}

	internal static unsafe SSendFormData* DereferenceSendFormDataPointer(std.SendFormDataPointer* self)
	{
		return (SSendFormData*)(*(long*)self);
	}

	/// <summary>
	/// Advances by one 712-byte send-form record; an iterator at 0x2000 moves to 0x22C8.
	/// </summary>
	internal static unsafe std.SendFormDataIterator* IncrementSendFormDataIterator(std.SendFormDataIterator* self)
	{
		*(long*)self += 712L;
		return self;
	}

	internal static unsafe std.SendFormDataIterator* InitSendFormDataIterator(std.SendFormDataIterator* self, SSendFormData* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	/// <summary>
	/// Returns the source holder, not self.
	/// </summary>
	internal static unsafe std.SendFormDataHolder* CopySendFormDataHolder(std.SendFormDataHolder* self, std.SendFormDataHolder* other, std._Nil __unnamed002)
	{
		return other;
	}

	/// <summary>
	/// Accessors below retype the vector's own address, relying on each member sitting at offset 0.
	/// </summary>
	internal static unsafe SSendFormData** GetSendFormDataFirst(std.SendFormDataVector* self)
	{
		return (SSendFormData**)(long)self;
	}

	internal static unsafe SSendFormData** GetSendFormDataFirstConst(std.SendFormDataVector* self)
	{
		return (SSendFormData**)(long)self;
	}

	internal static unsafe std.SendFormDataVectorBase* GetSendFormDataVectorBase(std.SendFormDataVector* self)
	{
		return (std.SendFormDataVectorBase*)(long)self;
	}

	internal static unsafe std.SendFormDataHolder* GetSendFormDataVectorHolder(std.SendFormDataVector* self)
	{
		return (std.SendFormDataHolder*)(long)self;
	}

	internal static unsafe std.SendFormDataHolder* GetSendFormDataVectorHolderConst(std.SendFormDataVector* self)
	{
		return (std.SendFormDataHolder*)(long)self;
	}

	/// <summary>
	/// Empty: vector teardown and range destruction need no work here.
	/// </summary>
	internal static unsafe void DestroySendFormDataVector(std.SendFormDataVector* self)
	{
	}

	internal static unsafe void DestroySendFormDataRange(std.SendFormDataAllocator* self, SSendFormData* _Newlast, SSendFormData* __unnamed002)
	{
	}

	/// <summary>
	/// Overload of GetSendFormDataBegin that fills a pointer-style iterator instead.
	/// </summary>
	internal static unsafe std.SendFormDataPointer* GetSendFormDataBegin(std.SendFormDataAllocator* self, std.SendFormDataPointer* _First)
	{
		*(long*)_First = *(long*)self;
		return _First;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EmailDataPointersEqual(std.EmailDataPointer* self, std.EmailDataPointer* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	internal static unsafe SMailMessage1.SEmailData* DereferenceEmailDataPointer(std.EmailDataPointer* self)
	{
		return (SMailMessage1.SEmailData*)(*(long*)self);
	}

	/// <summary>
	/// Advances by one 96-byte email entry; 0x3000 becomes 0x3060.
	/// </summary>
	internal static unsafe std.EmailDataIterator2* IncrementEmailIterator(std.EmailDataIterator2* self)
	{
		*(long*)self += 96L;
		return self;
	}

	/// <summary>
	/// Stores the entry address; the container argument is ignored.
	/// </summary>
	internal static unsafe std.EmailDataIterator2* InitEmailIterator(std.EmailDataIterator2* self, SMailMessage1.SEmailData* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe SMailMessage1.SEmailData** GetEmailDataFirst(std.EmailDataVector* self)
	{
		return (SMailMessage1.SEmailData**)(long)self;
	}

	internal static unsafe std.EmailDataSetBase* GetEmailDataSetBase(std.EmailDataVector* self)
	{
		return (std.EmailDataSetBase*)(long)self;
	}

	internal static unsafe std.EmailDataVectorBase* GetEmailDataVectorBase(std.EmailDataVector* self)
	{
		return (std.EmailDataVectorBase*)(long)self;
	}

	internal static unsafe void DestroyEmailDataVector(std.EmailDataVector* self)
	{
	}

	/// <summary>
	/// Empty: removing entries past the new end runs no per-element teardown here.
	/// </summary>
	internal static unsafe void DestroyEmailDataRange(std.EmailDataAllocator* self, SMailMessage1.SEmailData* _Newlast, SMailMessage1.SEmailData* __unnamed002)
	{
	}

	internal static unsafe std.SendFormDataVectorBase* GetSendFormSetVectorBase(std.SendFormDataSetBase* self)
	{
		return (std.SendFormDataVectorBase*)(long)self;
	}

	internal static unsafe std.SendFormDataHolder* GetSendFormSetHolder(std.SendFormDataSetBase* self)
	{
		return (std.SendFormDataHolder*)(long)self;
	}

	internal static unsafe std.SendFormDataHolder* GetSendFormSetHolderConst(std.SendFormDataSetBase* self)
	{
		return (std.SendFormDataHolder*)(long)self;
	}

	internal static unsafe void CopySendFormDataPointer(std.SendFormDataPointer* self, std.SendFormDataPointer* __unnamed001)
	{
	}

	/// <summary>
	/// Same 712-byte step as IncrementSendFormDataIterator, for the pointer-style iterator.
	/// </summary>
	internal static unsafe std.SendFormDataPointer* IncrementSendFormDataPointer(std.SendFormDataPointer* self)
	{
		*(long*)self += 712L;
		return self;
	}

	internal static unsafe std.SendFormDataPointer* InitSendFormDataPointer(std.SendFormDataPointer* self, SSendFormData* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe std.SendFormDataAllocatorHolder* CopySendFormAllocatorHolder(std.SendFormDataAllocatorHolder* self, std.SendFormDataAllocatorHolder* _Al)
	{
		return self;
	}

	/// <summary>
	/// Releases 712-byte records; the count must match the one passed to AllocateSendFormData.
	/// </summary>
	internal static unsafe void DeallocateSendFormData(std.SendFormDataHolder* self, SSendFormData* _Ptr, ulong _Count)
	{
		gpe(_Ptr, _Count, 712u);
	}

	/// <summary>
	/// Requests room for _Count send-form records of 712 bytes each; the records are not
	/// constructed here.
	/// </summary>
	internal static unsafe SSendFormData* AllocateSendFormData(std.SendFormDataHolder* self, ulong _Count)
	{
		return (SSendFormData*)(long)gpd(_Count, 712uL, useScalarNew: true);
	}

	internal static unsafe std.SendFormDataVectorBase* GetSendFormDataVectorBaseConst(std.SendFormDataVector* self)
	{
		return (std.SendFormDataVectorBase*)(long)self;
	}

	/// <summary>
	/// Equals floor((2^64 - 1) / 712): 712 * 25908348418131392 = 18446744073709551104, leaving a
	/// remainder of 511, so the byte size of a maximal request fits in 64 bits.
	/// </summary>
	internal static unsafe ulong GetSendFormDataMaxSize(std.SendFormDataAllocator* self)
	{
		return 25908348418131392uL;
	}

	internal static unsafe std.EmailDataSetBase* GetEmailSetBase(std.EmailDataSetHolder* self)
	{
		return (std.EmailDataSetBase*)(long)self;
	}

	internal static unsafe std.EmailDataVectorBase* GetEmailSetVectorBase(std.EmailDataSetHolder* self)
	{
		return (std.EmailDataVectorBase*)(long)self;
	}

	internal static unsafe void CopyEmailDataPointer(std.EmailDataPointer* self, std.EmailDataPointer* __unnamed001)
	{
	}

	/// <summary>
	/// Same 96-byte step as IncrementEmailIterator.
	/// </summary>
	internal static unsafe std.EmailDataPointer* IncrementEmailDataPointer(std.EmailDataPointer* self)
	{
		*(long*)self += 96L;
		return self;
	}

	internal static unsafe std.EmailDataPointer* InitEmailDataPointer(std.EmailDataPointer* self, SMailMessage1.SEmailData* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	/// <summary>
	/// Releases 96-byte email entries allocated through AllocateEmailData.
	/// </summary>
	internal static unsafe void DeallocateEmailData(std.EmailDataVectorBase* self, SMailMessage1.SEmailData* _Ptr, ulong _Count)
	{
		gpe(_Ptr, _Count, 96u);
	}

	internal static unsafe SMailMessage1.SEmailData** GetEmailDataFirstConst(std.EmailDataVector* self)
	{
		return (SMailMessage1.SEmailData**)(long)self;
	}

	/// <summary>
	/// Equals floor((2^64 - 1) / 96): 96 * 192153584101141162 = 18446744073709551552, remainder 63,
	/// so count times 96 never overflows at this limit.
	/// </summary>
	internal static unsafe ulong GetEmailDataMaxSize(std.EmailDataAllocator* self)
	{
		return 192153584101141162uL;
	}

	internal static unsafe std.SendFormDataVectorBase* GetSendFormSetVectorBaseConst(std.SendFormDataSetBase* self)
	{
		return (std.SendFormDataVectorBase*)(long)self;
	}

	internal static unsafe ulong GetSendFormDataHolderMaxSize(std.SendFormDataHolder* self, std._Nil __unnamed001)
	{
		return 25908348418131392uL;
	}

	/// <summary>
	/// Holder forms of the 712-byte allocate and release, with the same size rule.
	/// </summary>
	internal static unsafe SSendFormData* AllocateHeldSendFormData(std.SendFormDataAllocatorHolder* self, ulong _Count)
	{
		return (SSendFormData*)(long)gpd(_Count, 712uL, useScalarNew: true);
	}

	internal static unsafe void DeallocateHeldSendFormData(std.SendFormDataAllocatorHolder* self, SSendFormData* _Ptr, ulong _Count)
	{
		gpe(_Ptr, _Count, 712u);
	}

	[SpecialName]
	internal static unsafe std.SendFormDataAllocatorHolder* AssignSendFormAllocatorHolder(std.SendFormDataAllocatorHolder* self, std.SendFormDataAllocatorHolder* __unnamed001)
	{
		return self;
	}

	internal static unsafe ulong GetEmailVectorBaseMaxSize(std.EmailDataVectorBase* self, std._Nil __unnamed001)
	{
		return 192153584101141162uL;
	}

	/// <summary>
	/// Requests room for _Count email entries of 96 bytes each.
	/// </summary>
	internal static unsafe SMailMessage1.SEmailData* AllocateEmailData(std.EmailDataVectorBase* self, ulong _Count)
	{
		return (SMailMessage1.SEmailData*)(long)gpd(_Count, 96uL, useScalarNew: true);
	}

	internal static unsafe std.EmailDataSetBase* GetEmailDataSetBaseConst(std.EmailDataVector* self)
	{
		return (std.EmailDataSetBase*)(long)self;
	}

	internal static unsafe std.EmailDataVectorBase* GetEmailDataVectorBaseConst(std.EmailDataVector* self)
	{
		return (std.EmailDataVectorBase*)(long)self;
	}

	/// <summary>
	/// Same 96-byte release as DeallocateEmailData, reached from the storage type.
	/// </summary>
	internal static unsafe void DeallocateStoredEmailData(std.EmailDataStorage* self, SMailMessage1.SEmailData* _Ptr, ulong _Count)
	{
		gpe(_Ptr, _Count, 96u);
	}

	/// <summary>
	/// Same 712-byte limit as GetSendFormDataMaxSize.
	/// </summary>
	internal static unsafe ulong GetSendFormAllocatorHolderMaxSize(std.SendFormDataAllocatorHolder* _Al)
	{
		return 25908348418131392uL;
	}
}
