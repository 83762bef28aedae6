/*
 * Container plumbing for vectors of 160-byte role records, vectors of 32-byte AlertName elements
 * and wide strings, plus thin interop entry points that hand native calls to managed components.
 * The container helpers reinterpret a pair, vector or allocator pointer as another view of the
 * same address, so they read no fields. Allocate and Deallocate pass the element count and the
 * element size separately to the aligned helpers. Construct helpers build a role in place through
 * CopyRole or MoveRole, and Destroy helpers tear it down through DestroyRole. The interop methods
 * turn C strings into managed strings, call the managed wrapper, log any exception, and report
 * failure as -1 or false.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using std;

internal partial class Module1
{
	// Native operator delete taking only the pointer; the two-argument overload also passes the block size.
	// Both overloads are declared once, in Module1.cs (delete(void*) and delete(void*, ulong)); kept here as written:
	// [SuppressUnmanagedCodeSecurity]
	// [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	// internal unsafe static extern void delete(void* p0);
	//
	// [SuppressUnmanagedCodeSecurity]
	// [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	// internal unsafe static extern void delete(void* p0, ulong p1);

	internal unsafe static StringAllocator* GetAllocator(StringVectorPair* _this)
	{
		// The allocator is treated as sitting at offset zero of the pair, so the pair's own
		// address is returned under the allocator type.
		return (StringAllocator*)_this;
	}

	/// <summary>
	/// The body is empty, so no iterator bookkeeping happens and calling it around a range change
	/// has no effect.
	/// </summary>
	internal unsafe static void OrphanRange(StringVector* _this, AlertName* first, AlertName* last)
	{
	}

	/// <summary>
	/// The pair is cast to a pointer to its first-element slot, so that slot must be the pair's
	/// first field.
	/// </summary>
	internal unsafe static SybaseRole** GetMyFirst(SybaseRoleVectorPair* _this)
	{
		return (SybaseRole**)_this;
	}

	internal unsafe static SybasePermission** GetMyFirst(SybasePermissionVectorPair* _this)
	{
		return (SybasePermission**)_this;
	}

	internal unsafe static WideCharAllocator* GetAllocator(WideStringPair* _this)
	{
		return (WideCharAllocator*)_this;
	}

	/// <summary>
	/// No proxy object is created, so there is nothing for a later call to release.
	/// </summary>
	internal unsafe static void AllocateProxy(ContainerBase* _this, NativeIteratorPair* _Al)
	{
	}

	/// <summary>
	/// Calls the four-argument overload with start offset 0 and count ulong.MaxValue, so the copy
	/// starts at the beginning of _Right with the largest possible count.
	/// </summary>
	internal unsafe static AlertName* Assign(AlertName* _this, AlertName* _Right)
	{
		return Assign(_this, _Right, 0uL, ulong.MaxValue);
	}

	internal unsafe static OfferingRoleAllocator* GetAllocator(OfferingRoleVectorPair* _this)
	{
		return (OfferingRoleAllocator*)_this;
	}

	internal unsafe static OfferingRoleAllocator* GetAllocatorConst(OfferingRoleVectorPair* _this)
	{
		return (OfferingRoleAllocator*)_this;
	}

	/// <summary>
	/// Passes _Count and the 160-byte role element size to the aligned helper as separate
	/// arguments; the true flag goes through unchanged.
	/// </summary>
	internal unsafe static realmUserOfferingRole* Allocate(OfferingRoleAllocator* _this, ulong _Count)
	{
		return (realmUserOfferingRole*)_Allocate_manually_vector_aligned(_Count, 160uL, true);
	}

	internal unsafe static OfferingRoleVectorData* GetData(OfferingRoleVectorPairAlt* _this)
	{
		return (OfferingRoleVectorData*)_this;
	}

	internal unsafe static OfferingRoleVectorData* GetDataConst(OfferingRoleVectorPairAlt* _this)
	{
		return (OfferingRoleVectorData*)_this;
	}

	/// <summary>
	/// 115292150460684697 equals ulong.MaxValue divided by 160, rounded down. Any count up to this
	/// value, multiplied by the 160-byte element size used in Allocate, therefore stays within 64
	/// bits.
	/// </summary>
	internal unsafe static ulong MaxSize(OfferingRoleVector* _this)
	{
		return 115292150460684697uL;
	}

	internal unsafe static void Deallocate(OfferingRoleAllocatorAlt* _this, realmUserOfferingRole* _Ptr, ulong _Count)
	{
		// The count and the 160-byte size match the ones Allocate passes, so a block is released
		// with the same description it was obtained with.
		_Deallocate_manually_vector_aligned((void*)_Ptr, _Count, 160uL);
	}

	internal unsafe static StringVectorData* GetData(StringVectorPairAlt* _this)
	{
		return (StringVectorData*)_this;
	}

	internal unsafe static StringAllocator* GetAllocator(StringVectorPairAlt* _this)
	{
		return (StringAllocator*)_this;
	}

	internal unsafe static void AssignFrom(StringIterator* _this, StringIterator* other)
	{
	}

	/// <summary>
	/// Stores the raw element pointer in the iterator's first word. _Pvector is ignored, so the
	/// iterator keeps no link back to its container.
	/// </summary>
	internal unsafe static StringIterator* Initialize(StringIterator* _this, AlertName* _Parg, _Container_base0* _Pvector)
	{
		*(AlertName**)_this = _Parg;
		return _this;
	}

	internal unsafe static void Deallocate(StringAllocator* _this, AlertName* _Ptr, ulong _Count)
	{
		// 32 is the AlertName element size that Allocate(StringAllocator*) also uses.
		_Deallocate_manually_vector_aligned((void*)_Ptr, _Count, 32uL);
	}

	internal unsafe static AlertName** GetMyFirst(StringVectorPair* _this)
	{
		return (AlertName**)_this;
	}

	internal unsafe static void OrphanAll(StringVectorPair* _this)
	{
	}

	internal unsafe static ulong MaxSize(StringVector* _this)
	{
		// 576460752303423487 equals ulong.MaxValue divided by 32, rounded down, which matches the
		// 32-byte AlertName element size.
		return 576460752303423487uL;
	}

	internal unsafe static SybaseRoleAllocator* GetAllocator(SybaseRoleVectorPair* _this)
	{
		return (SybaseRoleAllocator*)_this;
	}

	internal unsafe static SybasePermissionAllocator* GetAllocator(SybasePermissionVectorPair* _this)
	{
		return (SybasePermissionAllocator*)_this;
	}

	internal unsafe static WideCharAllocator* GetAllocator(WideStringPairAlt* _this)
	{
		return (WideCharAllocator*)_this;
	}

	internal unsafe static void Deallocate(WideCharAllocator* _this, char* _Ptr, ulong _Count)
	{
		// Size 2 is the width of a char, so _Count is a number of characters, not bytes.
		_Deallocate_manually_vector_aligned((void*)_Ptr, _Count, 2uL);
	}

	/// <summary>
	/// The small-buffer union _Bxty and the whole data block start at the pair's address, so
	/// GetBuffer and GetData return the same pointer under different types.
	/// </summary>
	internal unsafe static WideStringData._Bxty* GetBuffer(WideStringPair* _this)
	{
		return (WideStringData._Bxty*)_this;
	}

	internal unsafe static WideStringData* GetData(WideStringPair* _this)
	{
		return (WideStringData*)_this;
	}

	internal unsafe static OfferingRoleVectorData* GetData(OfferingRoleVectorPair* _this)
	{
		return (OfferingRoleVectorData*)_this;
	}

	internal unsafe static OfferingRoleVectorData* GetDataConst(OfferingRoleVectorPair* _this)
	{
		return (OfferingRoleVectorData*)_this;
	}

	/// <summary>
	/// Returns the same limit as MaxSize(OfferingRoleVector*), so the allocator limit and the
	/// vector limit agree.
	/// </summary>
	internal unsafe static ulong MaxSize(OfferingRoleAllocator* _this, _Nil tag)
	{
		return 115292150460684697uL;
	}

	internal unsafe static realmUserOfferingRole* Allocate(OfferingRoleAllocatorAlt* _this, ulong _Count)
	{
		return (realmUserOfferingRole*)_Allocate_manually_vector_aligned(_Count, 160uL, true);
	}

	internal unsafe static ulong MaxSize(StringAllocator* _this, _Nil tag)
	{
		return 576460752303423487uL;
	}

	internal unsafe static AlertName* Allocate(StringAllocator* _this, ulong _Count)
	{
		return (AlertName*)_Allocate_manually_vector_aligned(_Count, 32uL, true);
	}

	internal unsafe static StringVectorData* GetData(StringVectorPair* _this)
	{
		return (StringVectorData*)_this;
	}

	internal unsafe static StringAllocator* GetAllocatorConst(StringVectorPair* _this)
	{
		return (StringAllocator*)_this;
	}

	internal unsafe static void Deallocate(StringAllocatorAlt* _this, AlertName* _Ptr, ulong _Count)
	{
		_Deallocate_manually_vector_aligned((void*)_Ptr, _Count, 32uL);
	}

	internal unsafe static SybaseRoleAllocator* GetAllocator(SybaseRoleVectorPairAlt* _this)
	{
		return (SybaseRoleAllocator*)_this;
	}

	internal unsafe static SybasePermissionAllocator* GetAllocator(SybasePermissionVectorPairAlt* _this)
	{
		return (SybasePermissionAllocator*)_this;
	}

	internal unsafe static WideStringData* GetData(WideStringPairAlt* _this)
	{
		return (WideStringData*)_this;
	}

	internal unsafe static WideStringData* GetDataConst(WideStringPair* _this)
	{
		return (WideStringData*)_this;
	}

	internal unsafe static WideCharAllocator* GetAllocatorConst(WideStringPair* _this)
	{
		return (WideCharAllocator*)_this;
	}

	internal unsafe static ulong MaxSize(WideString* _this)
	{
		// This is one less than the limit returned by MaxSize(WideCharAllocator*, _Nil).
		return 9223372036854775806uL;
	}

	internal unsafe static void Deallocate(WideCharAllocatorAlt* _this, char* _Ptr, ulong _Count)
	{
		_Deallocate_manually_vector_aligned((void*)_Ptr, _Count, 2uL);
	}

	internal unsafe static ulong TraitsMaxSize(OfferingRoleAllocatorAlt* _Al)
	{
		return 115292150460684697uL;
	}

	internal unsafe static StringVectorData* GetDataConst(StringVectorPairAlt* _this)
	{
		return (StringVectorData*)_this;
	}

	internal unsafe static StringAllocator* GetAllocatorConst(StringVectorPairAlt* _this)
	{
		return (StringAllocator*)_this;
	}

	internal unsafe static ulong TraitsMaxSize(StringAllocatorAlt* _Al)
	{
		return 576460752303423487uL;
	}

	internal unsafe static AlertName* Allocate(StringAllocatorAlt* _this, ulong _Count)
	{
		return (AlertName*)_Allocate_manually_vector_aligned(_Count, 32uL, true);
	}

	internal unsafe static WideStringData* GetDataConst(WideStringPairAlt* _this)
	{
		return (WideStringData*)_this;
	}

	internal unsafe static WideCharAllocator* GetAllocatorConst(WideStringPairAlt* _this)
	{
		return (WideCharAllocator*)_this;
	}

	internal unsafe static ulong MaxSize(WideCharAllocator* _this, _Nil tag)
	{
		// 9223372036854775807 is long.MaxValue, which equals ulong.MaxValue divided by 2, rounded
		// down, and so matches the 2-byte char size.
		return 9223372036854775807uL;
	}

	internal unsafe static char* Allocate(WideCharAllocator* _this, ulong _Count)
	{
		return (char*)_Allocate_manually_vector_aligned(_Count, 2uL, true);
	}

	internal unsafe static ulong MaxSize(OfferingRoleAllocatorAlt* _this)
	{
		return 115292150460684697uL;
	}

	internal unsafe static ulong MaxSize(StringAllocatorAlt* _this)
	{
		return 576460752303423487uL;
	}

	internal unsafe static ulong TraitsMaxSize(WideCharAllocatorAlt* _Al)
	{
		return 9223372036854775807uL;
	}

	internal unsafe static char* Allocate(WideCharAllocatorAlt* _this, ulong _Count)
	{
		return (char*)_Allocate_manually_vector_aligned(_Count, 2uL, true);
	}

	internal unsafe static ulong MaxSize(WideCharAllocatorAlt* _this)
	{
		return 9223372036854775807uL;
	}

	internal unsafe static realmUserOfferingRole* AddressOf(realmUserOfferingRole* _Val)
	{
		return _Val;
	}

	internal unsafe static realmUserOfferingRole* Unfancy(realmUserOfferingRole* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// A null _Ptr returns at once with nothing built.
	/// </summary>
	internal unsafe static void ConstructCopy(OfferingRoleAllocator* _this, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr == null)
		{
			return;
		}
		// The flag becomes true only after CopyRole returns. The finally block therefore runs its
		// cleanup call only when CopyRole throws, and the exception still reaches the caller.
		bool constructed = false;
		try
		{
			CopyRole(_Ptr, _Val);
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				// This calls the two-pointer delete overload, whose body in this class is empty,
				// so no memory is released here.
				delete((void*)_Ptr, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// This has the same shape as ConstructCopy and also calls CopyRole; ConstructFrom is the
	/// variant that calls MoveRole.
	/// </summary>
	internal unsafe static void ConstructMove(OfferingRoleAllocator* _this, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr == null)
		{
			return;
		}
		bool constructed = false;
		try
		{
			CopyRole(_Ptr, _Val);
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)_Ptr, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// Always reports the two allocators as equal, in step with Equal, which always returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(OfferingRoleAllocator* _Left, OfferingRoleAllocator* _Right)
	{
		return false;
	}

	/// <summary>
	/// The vector is reinterpreted as its allocator, and the result of UninitializedCopy for the
	/// range from _First to _Last into raw storage at _Ptr is returned unchanged.
	/// </summary>
	internal unsafe static realmUserOfferingRole* CopyRange(OfferingRoleVector* _this, realmUserOfferingRole* _First, realmUserOfferingRole* _Last, realmUserOfferingRole* _Ptr)
	{
		return UninitializedCopy(_First, _Last, _Ptr, (OfferingRoleAllocator*)_this);
	}

	internal unsafe static AlertName* AddressOf(AlertName* _Val)
	{
		return _Val;
	}

	internal unsafe static AlertName* Unfancy(AlertName* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Retypes the pointer and hands off to the StringAllocatorAlt overload, because both allocator
	/// types are used at the same address.
	/// </summary>
	internal unsafe static void ConstructCopy(StringAllocator* _this, AlertName* _Ptr, AlertName* _Val)
	{
		ConstructCopy((StringAllocatorAlt*)_this, _Ptr, _Val);
	}

	internal unsafe static void ConstructMove(StringAllocator* _this, AlertName* _Ptr, AlertName* _Val)
	{
		ConstructMove((StringAllocatorAlt*)_this, _Ptr, _Val);
	}

	/// <summary>
	/// Propagation copies nothing; the body is empty because the allocators carry no state to
	/// transfer.
	/// </summary>
	internal unsafe static void PropagateAllocator(OfferingRoleAllocator* _Left, OfferingRoleAllocator* _Right)
	{
	}

	internal unsafe static void PropagateAllocator(NativeIteratorPair* _Left, NativeIteratorPair* _Right)
	{
	}

	internal unsafe static char** AddressOf(char** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// A char* slot needs no teardown, so destroying it does nothing.
	/// </summary>
	internal unsafe static void DestroyPointer(WideCharAllocator* _this, char** _Ptr)
	{
	}

	internal unsafe static char* Unfancy(char* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Copies the pointer value stored at _Val into the slot at _Ptr. A null slot is skipped, but
	/// _Val itself is not checked.
	/// </summary>
	internal unsafe static void ConstructPointer(WideCharAllocator* _this, char** _Ptr, char** _Val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Val;
		}
	}

	/// <summary>
	/// Moves the range from _First to _Last into raw storage at _Ptr, using the vector address as
	/// its allocator.
	/// </summary>
	internal unsafe static realmUserOfferingRole* MoveRange(OfferingRoleVector* _this, realmUserOfferingRole* _First, realmUserOfferingRole* _Last, realmUserOfferingRole* _Ptr)
	{
		return UninitializedMove(_First, _Last, _Ptr, (OfferingRoleAllocator*)_this);
	}

	internal unsafe static AlertName* MoveRange(StringVector* _this, AlertName* _First, AlertName* _Last, AlertName* _Ptr)
	{
		return UninitializedMove(_First, _Last, _Ptr, (StringAllocator*)_this);
	}

	/// <summary>
	/// These allocators hold no fields, so initialization only returns the same pointer.
	/// </summary>
	internal unsafe static OfferingRoleAllocator* Initialize(OfferingRoleAllocator* _this)
	{
		return _this;
	}

	internal unsafe static StringAllocator* Initialize(StringAllocator* _this)
	{
		return _this;
	}

	internal unsafe static OfferingRoleAllocatorAlt* Initialize(OfferingRoleAllocatorAlt* _this)
	{
		return _this;
	}

	internal unsafe static StringAllocatorAlt* Initialize(StringAllocatorAlt* _this)
	{
		return _this;
	}

	/// <summary>
	/// Forwarding, moving or unwrapping a raw pointer is the identity, so the argument comes back
	/// as given.
	/// </summary>
	internal unsafe static realmUserOfferingRole* Forward(realmUserOfferingRole* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// This follows the same null check, CopyRole call and cleanup-on-throw pattern as
	/// ConstructCopy.
	/// </summary>
	internal unsafe static void TraitsConstructCopy(OfferingRoleAllocatorAlt* _Al, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr == null)
		{
			return;
		}
		bool constructed = false;
		try
		{
			CopyRole(_Ptr, _Val);
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)_Ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static realmUserOfferingRole* Move(realmUserOfferingRole* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void TraitsConstructMove(OfferingRoleAllocatorAlt* _Al, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr == null)
		{
			return;
		}
		bool constructed = false;
		try
		{
			CopyRole(_Ptr, _Val);
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)_Ptr, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// Always true, so any two allocators of this type are treated as interchangeable.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool Equal(OfferingRoleAllocator* _Left, OfferingRoleAllocator* _Right)
	{
		return true;
	}

	internal unsafe static AlertName* Forward(AlertName* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Hands off to ConstructCopy(StringAllocatorAlt*) unchanged.
	/// </summary>
	internal unsafe static void TraitsConstructCopy(StringAllocatorAlt* _Al, AlertName* _Ptr, AlertName* _Val)
	{
		ConstructCopy(_Al, _Ptr, _Val);
	}

	internal unsafe static AlertName* Move(AlertName* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void TraitsConstructMove(StringAllocatorAlt* _Al, AlertName* _Ptr, AlertName* _Val)
	{
		ConstructMove(_Al, _Ptr, _Val);
	}

	internal unsafe static void PropagateAllocator(OfferingRoleAllocator* _Left, OfferingRoleAllocator* _Right, OverloadTag tag)
	{
	}

	internal unsafe static void PropagateAllocator(NativeIteratorPair* _Left, NativeIteratorPair* _Right, OverloadTag tag)
	{
	}

	internal unsafe static void TraitsDestroyPointer(WideCharAllocatorAlt* _Al, char** _Ptr)
	{
	}

	internal unsafe static char** Forward(char** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// This is the same null-slot check and pointer copy as ConstructPointer.
	/// </summary>
	internal unsafe static void TraitsConstructPointer(WideCharAllocatorAlt* _Al, char** _Ptr, char** _Val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Val;
		}
	}

	internal unsafe static void AllocateProxy(StringVectorPair* _this, StringAllocator* _Al)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool Equal(OfferingRoleAllocatorAlt* _Left, OfferingRoleAllocatorAlt* _Right)
	{
		return true;
	}

	internal unsafe static void ConstructCopy(OfferingRoleAllocatorAlt* _this, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr == null)
		{
			return;
		}
		bool constructed = false;
		try
		{
			CopyRole(_Ptr, _Val);
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)_Ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static void ConstructMove(OfferingRoleAllocatorAlt* _this, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr == null)
		{
			return;
		}
		bool constructed = false;
		try
		{
			CopyRole(_Ptr, _Val);
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)_Ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static realmUserOfferingRole* Unwrapped(realmUserOfferingRole* _Src)
	{
		return _Src;
	}

	/// <summary>
	/// Writes _Src into *_Dest and returns _Dest, so the call can be chained.
	/// </summary>
	internal unsafe static realmUserOfferingRole** StoreUnwrapped(realmUserOfferingRole** _Dest, realmUserOfferingRole* _Src)
	{
		*_Dest = _Src;
		return _Dest;
	}

	/// <summary>
	/// Destruction is fully handed to DestroyRole; the allocator argument is not used.
	/// </summary>
	internal unsafe static void Destroy(OfferingRoleAllocator* _this, realmUserOfferingRole* _Ptr)
	{
		DestroyRole(_Ptr);
	}

	internal unsafe static void DestroyPointer(WideCharAllocatorAlt* _this, char** _Ptr)
	{
	}

	internal unsafe static void ConstructPointer(WideCharAllocatorAlt* _this, char** _Ptr, char** _Val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Val;
		}
	}

	internal unsafe static AlertName* Unwrapped(AlertName* _Src)
	{
		return _Src;
	}

	internal unsafe static AlertName** StoreUnwrapped(AlertName** _Dest, AlertName* _Src)
	{
		*_Dest = _Src;
		return _Dest;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(StringAllocator* _Left, StringAllocator* _Right)
	{
		return false;
	}

	internal unsafe static AlertName* CopyRange(StringVector* _this, AlertName* _First, AlertName* _Last, AlertName* _Ptr)
	{
		return UninitializedCopy(_First, _Last, _Ptr, (StringAllocator*)_this);
	}

	internal unsafe static void PropagateAllocator(StringAllocator* _Left, StringAllocator* _Right)
	{
	}

	/// <summary>
	/// Copying the allocator selects the result object as given, since there is no state to pick
	/// from _this.
	/// </summary>
	internal unsafe static StringAllocator* SelectOnCopy(StringAllocator* _this, StringAllocator* result, _Nil tag)
	{
		return result;
	}

	/// <summary>
	/// Copies the vector's first 8-byte word, its first-element pointer, into the iterator's single
	/// word, so the iterator addresses element 0.
	/// </summary>
	internal unsafe static StringIterator* Begin(StringVector* _this, StringIterator* result)
	{
		*(long*)result = *(long*)_this;
		return result;
	}

	internal unsafe static StringAllocatorAlt* InitializeFrom(StringAllocatorAlt* _this, StringAllocatorAlt* _Al)
	{
		return _this;
	}

	[SpecialName]
	internal unsafe static StringAllocatorAlt* Initialize(StringAllocatorAlt* _this, StringAllocatorAlt* other)
	{
		return _this;
	}

	/// <summary>
	/// value is ignored, and _this comes back unchanged.
	/// </summary>
	internal unsafe static _Any_tag* Initialize(_Any_tag* _this, AnyValue* value)
	{
		return _this;
	}

	internal unsafe static void TraitsDestroy(OfferingRoleAllocatorAlt* _Al, realmUserOfferingRole* _Ptr)
	{
		DestroyRole(_Ptr);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool Equal(StringAllocator* _Left, StringAllocator* _Right)
	{
		return true;
	}

	internal unsafe static void PropagateAllocator(StringAllocator* _Left, StringAllocator* _Right, OverloadTag tag)
	{
	}

	/// <summary>
	/// This takes the iterator pair by value; otherwise it works like the raw-pointer CopyRange
	/// above.
	/// </summary>
	internal unsafe static AlertName* CopyRange(StringVector* _this, StringIterator _First, StringIterator _Last, AlertName* _Ptr)
	{
		return UninitializedCopy(_First, _Last, _Ptr, (StringAllocator*)_this);
	}

	internal unsafe static StringAllocator* Initialize(StringAllocator* _this, StringAllocatorAlt* _Right)
	{
		return _this;
	}

	internal unsafe static realmUserOfferingRole* ForwardCopy(realmUserOfferingRole* _Arg)
	{
		return _Arg;
	}

	internal unsafe static AlertName* ForwardCopy(AlertName* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool Equal(StringAllocatorAlt* _Left, StringAllocatorAlt* _Right)
	{
		return true;
	}

	internal unsafe static void Destroy(OfferingRoleAllocatorAlt* _this, realmUserOfferingRole* _Ptr)
	{
		DestroyRole(_Ptr);
	}

	/// <summary>
	/// Builds the role at _Ptr from _Val through MoveRole. Unlike ConstructCopy it has no
	/// try/finally, so an exception from MoveRole passes straight out.
	/// </summary>
	internal unsafe static void ConstructFrom(OfferingRoleAllocator* _this, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr != null)
		{
			MoveRole(_Ptr, _Val);
		}
	}

	internal unsafe static StringAllocator* Forward(StringAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static StringAllocatorAlt* Forward(StringAllocatorAlt* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// DestroyRole always runs, and bit 0 of flags decides whether the 160-byte block is also
	/// freed. For example, flags 1 destroys and frees the object while flags 0 only destroys it;
	/// either way the original address is returned.
	/// </summary>
	internal unsafe static void* DeletingDestructor(realmUserOfferingRole* _this, uint flags)
	{
		DestroyRole(_this);
		if ((flags & 1u) != 0u)
		{
			delete((void*)_this, 160uL);
		}
		return (void*)_this;
	}

	internal unsafe static StringAllocator* Initialize(StringAllocator* _this, StringAllocator* _Right)
	{
		return _this;
	}

	internal unsafe static realmUserOfferingRole* ForwardMove(realmUserOfferingRole* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void TraitsConstructFrom(OfferingRoleAllocatorAlt* _Al, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr != null)
		{
			MoveRole(_Ptr, _Val);
		}
	}

	internal unsafe static StringAllocator* Move(StringAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static AlertName* Unwrapped(StringIterator* _this)
	{
		// Reads back the raw element pointer that Initialize(StringIterator*, ...) stored in the
		// first word.
		return *(AlertName**)_this;
	}

	internal unsafe static void ConstructFrom(OfferingRoleAllocatorAlt* _this, realmUserOfferingRole* _Ptr, realmUserOfferingRole* _Val)
	{
		if (_Ptr != null)
		{
			MoveRole(_Ptr, _Val);
		}
	}

	internal unsafe static void SwapProxy(StringVectorPair* _this, StringVectorPair* _Right)
	{
	}

	internal unsafe static StringVector* Forward(StringVector* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The body is empty, so this overload releases nothing whatever pointers it is given.
	/// </summary>
	internal unsafe static void delete(void* pointer, void* place)
	{
	}

	/// <summary>
	/// Doubles the character count into bytes before calling memmove, so overlapping ranges are
	/// allowed; for example, _N 5 moves 10 bytes. The destination _S1 is returned, as memmove
	/// returns it.
	/// </summary>
	internal unsafe static char* wmemmove(char* _S1, char* _S2, ulong _N)
	{
		return (char*)memmove((void*)_S1, (void*)_S2, _N * 2uL);
	}

	/// <summary>
	/// Copy and assignment copy nothing from other and return _this; the same holds for the other
	/// interop types below.
	/// </summary>
	internal unsafe static TrackMileageInterop* Initialize(TrackMileageInterop* _this, TrackMileageInterop* other)
	{
		return _this;
	}

	internal unsafe static TrackMileageInterop* Assign(TrackMileageInterop* _this, TrackMileageInterop* other)
	{
		return _this;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShowPromotionalMessage()
	{
		// Returns the managed master's answer directly, without any exception handling, so a
		// managed exception reaches the native caller.
		return TrackMileageManaged.TrackMileageMaster.ShowPromotionalMessage();
	}

	internal static void UpdateMigrationProgress(int val)
	{
		TrackMileageManaged.TrackMileageMaster.UpdateMigrationProgress(val);
	}

	internal static void InitiateMileageMigration([MarshalAs(UnmanagedType.U1)] bool isOTM)
	{
		TrackMileageManaged.TrackMileageMaster.InitiateMileageMigration(isOTM);
	}

	/// <summary>
	/// Turns the native C string into a managed script and runs it through the shared repository
	/// Instance. Any exception is logged with its full ToString text and swallowed, so the native
	/// caller gets no sign of failure.
	/// </summary>
	internal unsafe static void ExecuteJSForTrackMileage(sbyte* jsScriptParam)
	{
		try
		{
			string jsScript = new string(jsScriptParam);
			FenriVex.AppShell.Plugins.MileagePlugin.MileageBrowserIdRepo repo = new FenriVex.AppShell.Plugins.MileagePlugin.MileageBrowserIdRepo();
			FenriVex.AppShell.Plugins.MileagePlugin.MileageBrowserIdRepo.Instance.ExecuteJavaScript(jsScript);
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("TrackMileage: Exception in TrackMileageInterop::ExecuteJSForTrackMileage" + ex.ToString());
		}
	}

	internal unsafe static ShippingMgrInterop* Initialize(ShippingMgrInterop* _this, ShippingMgrInterop* other)
	{
		return _this;
	}

	internal unsafe static ShippingMgrInterop* Assign(ShippingMgrInterop* _this, ShippingMgrInterop* other)
	{
		return _this;
	}

	internal unsafe static ShippingMgrInterop* Initialize(ShippingMgrInterop* _this)
	{
		return _this;
	}

	/// <summary>
	/// Each int-returning shipping method below follows one pattern: convert the arguments, call
	/// the wrapper, and on any exception log its Message and return -1. Callers must therefore
	/// treat -1 as failure.
	/// </summary>
	internal unsafe static int LoadShipRushInterop(ShippingMgrInterop* _this, sbyte* cMode)
	{
		try
		{
			return ShippingMgrWrapper.ShippingMgrWrpr.LoadShipRushWrpr(new string(cMode));
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::LoadShipRushInterop : " + ex.Message);
			return -1;
		}
	}

	internal unsafe static int UnloadShipRushInterop(ShippingMgrInterop* _this)
	{
		try
		{
			return ShippingMgrWrapper.ShippingMgrWrpr.UnloadShipRushWrpr();
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::UnloadShipRushInterop : " + ex.Message);
			return -1;
		}
	}

	/// <summary>
	/// cValue works as both input and output. Its current text becomes the initial value passed by
	/// ref, and the returned text is written back with iSize given as the buffer size.
	/// </summary>
	internal unsafe static int GetShipRushPropertyInterop(ShippingMgrInterop* _this, sbyte* cProperty, sbyte* cValue, int iSize)
	{
		string value = null;
		try
		{
			string szProperty = new string(cProperty);
			value = new string(cValue);
			int shipRushPropertyWrpr = ShippingMgrWrapper.ShippingMgrWrpr.GetShipRushPropertyWrpr(szProperty, ref value);
			copyManagedStringtoCharPtr(value, cValue, iSize);
			// The wrapper's code is returned only after the copy back succeeds; if the copy
			// throws, -1 is returned instead.
			return shipRushPropertyWrpr;
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::GetShipRushPropertyInterop : " + ex.Message);
			return -1;
		}
	}

	internal unsafe static int ExecuteShipRushMethodInterop(ShippingMgrInterop* _this, sbyte* cMethodName)
	{
		try
		{
			return ShippingMgrWrapper.ShippingMgrWrpr.ExecuteShipRushMethodWrpr(new string(cMethodName));
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::ExecuteShipRushMethodInterop : " + ex.Message);
			return -1;
		}
	}

	/// <summary>
	/// value is passed by ref, but any change the wrapper makes to it is not written back to
	/// cValue.
	/// </summary>
	internal unsafe static int SetShipRushPropertyInterop(ShippingMgrInterop* _this, sbyte* cProperty, sbyte* cValue)
	{
		string value = null;
		try
		{
			string property = new string(cProperty);
			value = new string(cValue);
			return ShippingMgrWrapper.ShippingMgrWrpr.SetShipRushPropertyWrpr(property, ref value);
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::SetShipRushPropertyInterop : " + ex.Message);
			return -1;
		}
	}

	/// <summary>
	/// Converts the native text and passes it with the parameter index to the wrapper.
	/// </summary>
	internal unsafe static int SetShipRushParamInterop(ShippingMgrInterop* _this, uint iParamIdx, sbyte* cValue)
	{
		try
		{
			string value = new string(cValue);
			int shipRushParamWrpr = ShippingMgrWrapper.ShippingMgrWrpr.SetShipRushParamWrpr(iParamIdx, value);
			nint ptr = (IntPtr)cValue;
			byte[] bytes = Encoding.Default.GetBytes(value);
			Marshal.Copy(bytes, 0, ptr, bytes.Length);
			return shipRushParamWrpr;
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::SetShipRushParamInterop : " + ex.Message);
			return -1;
		}
	}

	/// <summary>
	/// Both numeric arguments are passed through unchanged, and the wrapper's result comes back as
	/// is.
	/// </summary>
	internal unsafe static int IsShipRushConfiguredInterop(ShippingMgrInterop* _this, uint iShipRushType, uint iCarrier)
	{
		try
		{
			return ShippingMgrWrapper.ShippingMgrWrpr.IsShipRushConfiguredWrpr(iShipRushType, iCarrier);
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::IsShipRushConfiguredInterop : " + ex.Message);
			return -1;
		}
	}

	/// <summary>
	/// Like GetShipRushPropertyInterop, the buffer's current text is sent in by ref and the
	/// returned error text is copied back into cValue.
	/// </summary>
	internal unsafe static int GetLastShipRushErrorInterop(ShippingMgrInterop* _this, sbyte* cValue, int iSize)
	{
		string value = null;
		try
		{
			value = new string(cValue);
			int lastShipRushErrorWrpr = ShippingMgrWrapper.ShippingMgrWrpr.GetLastShipRushErrorWrpr(ref value);
			copyManagedStringtoCharPtr(value, cValue, iSize);
			return lastShipRushErrorWrpr;
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::GetLastShipRushErrorInterop : " + ex.Message);
			return -1;
		}
	}

	internal unsafe static int SetRaiseExceptionsInterop(ShippingMgrInterop* _this, uint iRaiseExceptions)
	{
		try
		{
			return ShippingMgrWrapper.ShippingMgrWrpr.SetRaiseExceptionsWrpr(iRaiseExceptions);
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::SetRaiseExceptionsInterop : " + ex.Message);
			return -1;
		}
	}

	/// <summary>
	/// Shows a fixed OK dialog; a failure to show it is logged and not rethrown.
	/// </summary>
	internal unsafe static void ShowUnableToConnectMessageInterop(ShippingMgrInterop* _this)
	{
		try
		{
			ManagedCommon.Model.CustomMessageBox.ShowOK("We recommend that you close and reopen FenriVex to open Shipping Manager.", "Unable to open Shipping Manager", "Okay, got it");
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("FeaturesInterop ::Exception occurred in ShippingMgrInterop::ShowUnableToConnectMessageInterop : " + ex.Message);
		}
	}

	internal unsafe static SNSNativeInterop* Initialize(SNSNativeInterop* _this, SNSNativeInterop* other)
	{
		return _this;
	}

	internal unsafe static SNSNativeInterop* Assign(SNSNativeInterop* _this, SNSNativeInterop* other)
	{
		return _this;
	}

	/// <summary>
	/// This follows the same pattern as ExecuteJSForTrackMileage, but the script runs through the
	/// SASBrowserIdRepo Instance.
	/// </summary>
	internal unsafe static void jsExecuteImpl(sbyte* jsScript)
	{
		try
		{
			string jsScript2 = new string(jsScript);
			FenriVex.AppShell.Plugins.SASPlugin.SASBrowserIdRepo repo = new FenriVex.AppShell.Plugins.SASPlugin.SASBrowserIdRepo();
			FenriVex.AppShell.Plugins.SASPlugin.SASBrowserIdRepo.Instance.ExecuteJavaScript(jsScript2);
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("AppshellV2: Exception in QBBrowserInterop::InvokeJavaScript" + ex.ToString());
		}
	}

	internal unsafe static CStepUpInteropHelper* Initialize(CStepUpInteropHelper* _this, CStepUpInteropHelper* other)
	{
		return _this;
	}

	internal unsafe static CStepUpInteropHelper* Assign(CStepUpInteropHelper* _this, CStepUpInteropHelper* other)
	{
		return _this;
	}

	internal unsafe static CStepUpInteropHelper* Initialize(CStepUpInteropHelper* _this)
	{
		return _this;
	}

	/// <summary>
	/// Builds the options from the two wide strings: the email goes to the constructor together
	/// with true and null, the flow goes to FlowString, and isPayment picks OfferingID.kPay over
	/// kCore. There is no exception handling here, so a failure reaches the calling try blocks.
	/// </summary>
	internal unsafe static ROAHelper.Model.IUSOptions getIUSOptions(char* bstrUserEmail, char* bstrFlow, [MarshalAs(UnmanagedType.U1)] bool isPayment)
	{
		ROAHelper.Model.IUSOptions iUSOptions = new ROAHelper.Model.IUSOptions(new string(bstrUserEmail), true, null);
		iUSOptions.FlowString = new string(bstrFlow);
		if (isPayment)
		{
			iUSOptions.OfferingId = ROAHelper.Model.OfferingID.kPay;
		}
		else
		{
			iUSOptions.OfferingId = ROAHelper.Model.OfferingID.kCore;
		}
		return iUSOptions;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool isSteppedUp(CStepUpInteropHelper* _this, char* bstrUserEmail, char* bstrFlow, [MarshalAs(UnmanagedType.U1)] bool isPayment, uint stepUpLevel, uint* detailStatusCode)
	{
		ManagedCommon.Utils.Tracing.TraceMessage.Info("Stepup Interop Layer :: Entering function isSteppedUp");
		// result starts false and iusStatusDetailCode starts as kUnknown, so an exception yields
		// false.
		bool result = false;
		ROAHelper.StepUpUtils.IUSStatusDetailCode iusStatusDetailCode = ROAHelper.StepUpUtils.IUSStatusDetailCode.kUnknown;
		try
		{
			// detailStatusCode is written only after the call returns, as the int value of the
			// enum. On an exception, the caller's value stays as it was.
			result = ROAHelper.StepUpUtils.StepUpMgr.isSteppedUp(getIUSOptions(bstrUserEmail, bstrFlow, isPayment), stepUpLevel, ref iusStatusDetailCode);
			*(int*)detailStatusCode = (int)iusStatusDetailCode;
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("Stepup Interop Layer ::Exception occurred in isSteppedUp function: " + ex.Message);
		}
		return result;
	}

	/// <summary>
	/// This follows the same flow as isSteppedUp. The ticket and user identifier are converted from
	/// wide strings and passed after the options, and false with an untouched status code signals
	/// an exception.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool isTicketSteppedUpForUser(CStepUpInteropHelper* _this, char* bstrUserEmail, char* bstrFlow, [MarshalAs(UnmanagedType.U1)] bool isPayment, char* bstrTicket, char* bstrUserIdentifier, uint* detailStatusCode)
	{
		ManagedCommon.Utils.Tracing.TraceMessage.Info("Stepup Interop Layer :: Entering function isTicketSteppedUpForUser");
		ROAHelper.StepUpUtils.IUSStatusDetailCode iusStatusDetailCode = ROAHelper.StepUpUtils.IUSStatusDetailCode.kUnknown;
		bool result = false;
		try
		{
			result = ROAHelper.StepUpUtils.StepUpMgr.isTicketSteppedUpForUser(getIUSOptions(bstrUserEmail, bstrFlow, isPayment), new string(bstrTicket), new string(bstrUserIdentifier), ref iusStatusDetailCode);
			*(int*)detailStatusCode = (int)iusStatusDetailCode;
		}
		catch (Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("Stepup Interop Layer ::Exception occurred in isTicketSteppedUpForUser function: " + ex.Message);
		}
		return result;
	}
}
