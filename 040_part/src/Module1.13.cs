/*
 * Thin unsafe bridges between raw native-style memory and managed objects. Many methods treat the
 * first 8 bytes of the struct they receive as one slot, holding a raw pointer, a GCHandle value, a
 * window handle or a double, and read, write, copy, compare or advance that slot. GCHandle slots
 * follow a fixed order: allocate a handle (empty or around an object), optionally replace its
 * target, read it back, then Free it and zero the slot. Email data, target blocks and rule-error
 * records are walked by adding fixed byte strides and are allocated and released through gpd and
 * gpe with matching element sizes. The ProActive getters look up configuration or an alert, pick
 * one property, and convert it through kgk into an sbyte pointer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using QBProActiveView.AlertTemplates;
using WpfQBMailEdit;
using std;

internal partial class Module1
{
	/// <summary>
	/// Returns the first argument and ignores the second, so the result is the editor the caller
	/// already holds.
	/// </summary>
	internal unsafe static QBMailEditor* SelectEditor(QBMailEditor* e, QBMailEditor* A_0)
	{
		return e;
	}

	internal unsafe static QBMailEditor* GetEditorHandle(QBMailEditor* e)
	{
		return e;
	}

	/// <summary>
	/// Runs jyj on the wrapper, then looks at bit 0 of A_0 to decide whether the wrapper's own 8
	/// bytes are freed as well; with A_0 = 1 the memory is released, with A_0 = 0 only jyj runs.
	/// The pointer is returned in both cases, so after a freeing call it must not be used.
	/// </summary>
	internal unsafe static void* ReleaseHandlerWrapper(QBEmailCmdHandlerWrapper* e, uint A_0)
	{
		jyj(e);
		if ((A_0 & 1) != 0)
		{
			delete(e, 8uL);
		}
		return e;
	}

	[SecuritySafeCritical]
	internal unsafe static EmailMessage GetMessageFromHandle(EmailMessageHandle* e)
	{
		// The slot's 64-bit value is read back as the GCHandle written by StoreMessageHandle; the
		// cast fails or gives a wrong object if the slot was never set or was already freed.
		nint target = (nint)(*(long*)e);
		GCHandle gCHandle = (GCHandle)(IntPtr)target;
		return (EmailMessage)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeMessageHandle(EmailMessageHandle* e)
	{
		// Frees the GCHandle held in the slot, so the EmailMessage is no longer kept alive through
		// it, and then clears the slot. Call it once per stored handle: the freed value is not
		// reused after the slot is zeroed.
		nint target = (nint)(*(long*)e);
		GCHandle gCHandle = (GCHandle)(IntPtr)target;
		gCHandle.Free();
		*(long*)e = 0L;
	}

	internal unsafe static EmailMessageHandle* StoreMessageHandle(EmailMessageHandle* e, EmailMessage t)
	{
		// A new handle is allocated on every call and written over whatever the slot held before.
		// FreeMessageHandle is its matching release.
		nint target = (nint)GCHandle.Alloc(t);
		*(long*)e = (long)target.ToPointer();
		return e;
	}

	[SecuritySafeCritical]
	internal unsafe static QBEmailCmdHandler GetHandlerFromHandle(HandlerHandle* e)
	{
		// Reads the handle created by AllocEmptyHandlerHandle and returns its current target,
		// which is null until StoreHandlerInHandle has set one.
		nint target = (nint)(*(long*)e);
		GCHandle gCHandle = (GCHandle)(IntPtr)target;
		return (QBEmailCmdHandler)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static HandlerHandle* StoreHandlerInHandle(HandlerHandle* e, QBEmailCmdHandler t)
	{
		// Does not allocate: it reads an existing handle from the slot and changes its target.
		// AllocEmptyHandlerHandle must run on this slot first, or the slot holds no valid handle
		// to update.
		nint target = (nint)(*(long*)e);
		GCHandle gCHandle = (GCHandle)(IntPtr)target;
		gCHandle.Target = t;
		return e;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeHandlerHandle(HandlerHandle* e)
	{
		// Final step of the handler-handle lifecycle (allocate empty, set target, read, free);
		// zeroing after Free leaves no stale handle value in the slot.
		nint target = (nint)(*(long*)e);
		GCHandle gCHandle = (GCHandle)(IntPtr)target;
		gCHandle.Free();
		*(long*)e = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static HandlerHandle* AllocEmptyHandlerHandle(HandlerHandle* e)
	{
		// Allocates a handle with no target, so the slot holds a live handle that
		// StoreHandlerInHandle can later point at a handler.
		nint target = (nint)GCHandle.Alloc(null);
		*(long*)e = (long)target.ToPointer();
		return e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreHandlesEqual(ValueHandle* e, ValueHandle* _Right)
	{
		// Inequality test: true when the two slots hold different pointer values, the opposite of
		// IsSameHandle.
		return (byte)((*(long*)e != *(long*)_Right) ? 1 : 0) != 0;
	}

	internal unsafe static SMailMessage.SEmailData* GetEmailDataPointer(EmailDataIterator* e)
	{
		// The slot's value is taken as the address of the current SEmailData element.
		return (SMailMessage.SEmailData*)*(long*)e;
	}

	internal unsafe static EmailDataIterator* CopyIteratorHandle(IteratorHandle* e, EmailDataIterator* h)
	{
		*(long*)h = *(long*)e;
		return h;
	}

	internal unsafe static void ReleaseIteratorHandle(IteratorHandle* e)
	{
		// Delegates to kai with no other work.
		kai(e);
	}

	internal unsafe static AlertName* GetBufferPointer(BufferHandle* e)
	{
		return (AlertName*)*(long*)e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreIteratorsEqual(ConstIteratorHandle* e, ConstIteratorHandle* _Right)
	{
		// Inequality test on the stored pointers, the reverse of IsSameIterator.
		return (byte)((*(long*)e != *(long*)_Right) ? 1 : 0) != 0;
	}

	internal unsafe static TargetPointer* GetBlockPointer(BlockIterator* e)
	{
		// Reads the current TargetPointer element address from the slot.
		return (TargetPointer*)*(long*)e;
	}

	internal unsafe static BlockIterator* CopyBlockHandle(BlockIteratorHandle* e, BlockIterator* h)
	{
		*(long*)h = *(long*)e;
		return h;
	}

	internal unsafe static void ReleaseBlockHandle(BlockIteratorHandle* e)
	{
		// Delegates to kay with no other work.
		kay(e);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsSameHandle(ValueHandle* e, ValueHandle* _Right)
	{
		// Equality test: true only when both slots hold the same pointer value.
		return (byte)((*(long*)e == *(long*)_Right) ? 1 : 0) != 0;
	}

	internal unsafe static SMailMessage.SEmailData* GetEmailDataFromHandle(ValueHandle* e)
	{
		return (SMailMessage.SEmailData*)*(long*)e;
	}

	internal unsafe static EmailDataIterator* AdvanceEmailDataPointer(EmailDataIterator* e)
	{
		*(long*)e += 96;
		return e;
	}

	internal unsafe static EmailDataIterator* SetEmailDataPointer(EmailDataIterator* e, SMailMessage.SEmailData* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)e = (long)_Parg;
		return e;
	}

	internal unsafe static SMailMessage.SEmailData** GetEmailDataArray(EmailAllocatorHandle* e)
	{
		// Reinterprets the allocator-shaped struct as an array of element pointers, which reads
		// its leading slot as a pointer to the first element.
		return (SMailMessage.SEmailData**)e;
	}

	internal unsafe static AllocatorBase* CastToAllocatorA(EmailAllocatorHandle* e)
	{
		return (AllocatorBase*)e;
	}

	internal unsafe static EmailAllocator* CastToAllocatorB(EmailAllocatorHandle* e)
	{
		return (EmailAllocator*)e;
	}

	internal unsafe static void ResetAllocator(EmailAllocatorHandle* e)
	{
	}

	internal unsafe static void NoOpEmailRange(IteratorHandle* e, SMailMessage.SEmailData* A_0, SMailMessage.SEmailData* A_1)
	{
	}

	internal unsafe static BufferHandle* AdvanceBufferPointer(BufferHandle* e)
	{
		*(long*)e += 32;
		return e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsSameIterator(ConstIteratorHandle* e, ConstIteratorHandle* _Right)
	{
		return (byte)((*(long*)e == *(long*)_Right) ? 1 : 0) != 0;
	}

	internal unsafe static TargetPointer* GetIteratorTarget(ConstIteratorHandle* e)
	{
		return (TargetPointer*)*(long*)e;
	}

	internal unsafe static BlockIterator* AdvanceBlockPointer(BlockIterator* e)
	{
		*(long*)e += 40;
		return e;
	}

	internal unsafe static BlockIterator* SetBlockPointer(BlockIterator* e, TargetPointer* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)e = (long)_Parg;
		return e;
	}

	internal unsafe static TargetPointer** GetTypedPointerArray(TypedPointerArray* e)
	{
		// Treats the struct as an array of TargetPointer pointers starting at its first slot.
		return (TargetPointer**)e;
	}

	internal unsafe static TypedAllocatorA* CastToAllocatorC(TypedPointerArray* e)
	{
		return (TypedAllocatorA*)e;
	}

	internal unsafe static BlockAllocator2* CastToAllocatorD(TypedPointerArray* e)
	{
		return (BlockAllocator2*)e;
	}

	internal unsafe static void ResetTypedAllocator(TypedPointerArray* e)
	{
	}

	internal unsafe static void NoOpBlockRange(BlockIteratorHandle* e, TargetPointer* A_0, TargetPointer* A_1)
	{
	}

	internal unsafe static AllocatorBase* CastToAllocatorE(AllocatorHandleH* e)
	{
		return (AllocatorBase*)e;
	}

	internal unsafe static EmailAllocator* CastToAllocatorF(AllocatorHandleH* e)
	{
		return (EmailAllocator*)e;
	}

	internal unsafe static void NoOpHandleAssign(ValueHandle* e, ValueHandle* A_0)
	{
	}

	internal unsafe static ValueHandle* AdvanceHandlePointer(ValueHandle* e)
	{
		*(long*)e += 96;
		return e;
	}

	internal unsafe static ValueHandle* SetHandlePointer(ValueHandle* e, SMailMessage.SEmailData* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)e = (long)_Parg;
		return e;
	}

	internal unsafe static void DeallocateEmailData(EmailAllocator* e, SMailMessage.SEmailData* _Ptr, ulong _Count)
	{
		// Releases a block of _Count elements of 96 bytes each through gpe; the count must match
		// the one used to allocate the block.
		gpe((void*)_Ptr, _Count, 96uL);
	}

	internal unsafe static SMailMessage.SEmailData** GetEmailDataArrayAlt(EmailAllocatorHandle* e)
	{
		return (SMailMessage.SEmailData**)e;
	}

	internal unsafe static void NoOpAllocatorAssign(EmailAllocatorHandle* e, EmailAllocatorHandle* _Right)
	{
	}

	internal unsafe static ulong GetIteratorMaxSize(IteratorHandle* e)
	{
		// Returns a fixed value whatever the iterator holds.
		return 192153584101141162uL;
	}

	internal unsafe static TypedAllocatorA* CastToAllocatorG(AllocatorHandleI* e)
	{
		return (TypedAllocatorA*)e;
	}

	internal unsafe static BlockAllocator2* CastToAllocatorH(AllocatorHandleI* e)
	{
		return (BlockAllocator2*)e;
	}

	internal unsafe static void NoOpIteratorAssign(ConstIteratorHandle* e, ConstIteratorHandle* A_0)
	{
	}

	internal unsafe static ConstIteratorHandle* AdvanceIteratorPointer(ConstIteratorHandle* e)
	{
		*(long*)e += 40;
		return e;
	}

	internal unsafe static ConstIteratorHandle* SetIteratorPointer(ConstIteratorHandle* e, TargetPointer* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)e = (long)_Parg;
		return e;
	}

	internal unsafe static void DeallocateBlock(BlockAllocator2* e, TargetPointer* _Ptr, ulong _Count)
	{
		// Releases _Count 40-byte target elements through gpe; pairs with AllocateBlock.
		gpe((void*)_Ptr, _Count, 40uL);
	}

	internal unsafe static TargetPointer** GetTypedPointerArrayAlt(TypedPointerArray* e)
	{
		return (TargetPointer**)e;
	}

	internal unsafe static void NoOpTypedAssign(TypedPointerArray* e, TypedPointerArray* _Right)
	{
	}

	internal unsafe static ulong GetBlockMaxSize(BlockIteratorHandle* e)
	{
		// Returns a fixed value and ignores the argument.
		return 461168601842738790uL;
	}

	internal unsafe static ulong GetEmailMaxCount(EmailAllocator* e, std._Nil A_0)
	{
		return 192153584101141162uL;
	}

	internal unsafe static SMailMessage.SEmailData* AllocateEmailData(EmailAllocator* e, ulong _Count)
	{
		// Asks gpd for _Count elements of 96 bytes; the block is released through one of the
		// 96-byte gpe calls with the same count.
		return (SMailMessage.SEmailData*)gpd(_Count, 96uL, true);
	}

	internal unsafe static AllocatorBase* CastToAllocatorI(EmailAllocatorHandle* e)
	{
		return (AllocatorBase*)e;
	}

	internal unsafe static EmailAllocator* CastToAllocatorJ(EmailAllocatorHandle* e)
	{
		return (EmailAllocator*)e;
	}

	internal unsafe static void DeallocateEmailRange(EmailAllocatorB* e, SMailMessage.SEmailData* _Ptr, ulong _Count)
	{
		gpe((void*)_Ptr, _Count, 96uL);
	}

	internal unsafe static ulong GetBlockMaxCount(BlockAllocator2* e, std._Nil A_0)
	{
		return 461168601842738790uL;
	}

	internal unsafe static TargetPointer* AllocateBlock(BlockAllocator2* e, ulong _Count)
	{
		// Asks gpd for _Count elements of 40 bytes, the stride used by AdvanceBlockPointer.
		return (TargetPointer*)gpd(_Count, 40uL, true);
	}

	internal unsafe static TypedAllocatorA* CastToAllocatorK(TypedPointerArray* e)
	{
		return (TypedAllocatorA*)e;
	}

	internal unsafe static BlockAllocator2* CastToAllocatorL(TypedPointerArray* e)
	{
		return (BlockAllocator2*)e;
	}

	internal unsafe static void DeallocateTypedBlock(TypedAllocator* e, TargetPointer* _Ptr, ulong _Count)
	{
		gpe((void*)_Ptr, _Count, 40uL);
	}

	internal unsafe static AllocatorBase* CastToAllocatorM(AllocatorHandleH* e)
	{
		return (AllocatorBase*)e;
	}

	internal unsafe static EmailAllocator* CastToAllocatorN(AllocatorHandleH* e)
	{
		return (EmailAllocator*)e;
	}

	internal unsafe static ulong GetEmailMaxSize(EmailAllocatorB* _Al)
	{
		return 192153584101141162uL;
	}

	internal unsafe static SMailMessage.SEmailData* AllocateEmailBlock(EmailAllocatorB* e, ulong _Count)
	{
		// Same 96-byte allocation as AllocateEmailData, reached through the other allocator type.
		return (SMailMessage.SEmailData*)gpd(_Count, 96uL, true);
	}

	internal unsafe static TypedAllocatorA* CastToAllocatorO(AllocatorHandleI* e)
	{
		return (TypedAllocatorA*)e;
	}

	internal unsafe static BlockAllocator2* CastToAllocatorP(AllocatorHandleI* e)
	{
		return (BlockAllocator2*)e;
	}

	internal unsafe static ulong GetTypedMaxSize(TypedAllocator* _Al)
	{
		return 461168601842738790uL;
	}

	internal unsafe static TargetPointer* AllocateTypedBlock(TypedAllocator* e, ulong _Count)
	{
		// Same 40-byte allocation as AllocateBlock, reached through the typed allocator.
		return (TargetPointer*)gpd(_Count, 40uL, true);
	}

	internal unsafe static ulong GetEmailMaxSizeAlt(EmailAllocatorB* e)
	{
		return 192153584101141162uL;
	}

	internal unsafe static ulong GetTypedMaxSizeAlt(TypedAllocator* e)
	{
		return 461168601842738790uL;
	}

	internal unsafe static SMailMessage.SEmailData* PassThroughEmail(SMailMessage.SEmailData* _Val)
	{
		return _Val;
	}

	internal unsafe static SMailMessage.SEmailData* PassThroughEmailPtr(SMailMessage.SEmailData* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static void ConstructEmailAt(EmailAllocator* e, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* h)
	{
		// The target address is copied before construction so the cleanup path has it. A null
		// target constructs nothing and returns with the flag set, so the finally block does no
		// cleanup.
		SMailMessage.SEmailData* ptr = _Ptr;
		bool flag = default(bool);
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			// Builds the element at _Ptr from h via jyq; if jyq throws, the flag stays false.
			jyq(_Ptr, h);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				// Runs only when jyq did not finish, passing the saved address twice to the
				// two-pointer delete before the exception leaves the method.
				delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static void ConstructEmailAtChecked(EmailAllocator* e, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* h)
	{
		// Same guarded construction as ConstructEmailAt: null is skipped, success sets the flag,
		// and a throw from jyq reaches the cleanup in the finally block.
		SMailMessage.SEmailData* ptr = _Ptr;
		bool flag = default(bool);
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			jyq(_Ptr, h);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static EmailAllocator* PassThroughEmailAllocator(EmailAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static IteratorHandle* PassThroughIterator(IteratorHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static TargetPointer* PassThroughTarget(TargetPointer* _Val)
	{
		return _Val;
	}

	internal unsafe static TargetPointer* PassThroughTargetPtr(TargetPointer* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static TargetPointer* PassThroughTargetArg(TargetPointer* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructTargetAt(BlockAllocator2* e, TargetPointer* _Ptr, TargetPointer* h)
	{
		// Unlike the email constructors, there is no try/finally here: a null target is skipped,
		// and a throw from ngb leaves with no cleanup.
		if (_Ptr != null)
		{
			ngb(_Ptr, h);
		}
	}

	internal unsafe static BlockAllocator2* PassThroughBlockAllocator(BlockAllocator2* _Arg)
	{
		return _Arg;
	}

	internal unsafe static BlockIteratorHandle* PassThroughBlockIterator(BlockIteratorHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static SMailMessage.SEmailData* FindEmailInRange(IteratorHandle* e, SMailMessage.SEmailData* _First, SMailMessage.SEmailData* _Last, SMailMessage.SEmailData* _Ptr)
	{
		// Forwards the range and destination to kee, passing the iterator as the allocator
		// argument.
		return kee(_First, _Last, _Ptr, (EmailAllocator*)e);
	}

	internal unsafe static TargetPointer* FindTargetInRange(BlockIteratorHandle* e, TargetPointer* _First, TargetPointer* _Last, TargetPointer* _Ptr)
	{
		// Forwards to kef, with the iterator struct reinterpreted as the block allocator.
		return kef(_First, _Last, _Ptr, (BlockAllocator2*)e);
	}

	internal unsafe static EmailAllocator* PassThroughEmailAllocatorB(EmailAllocator* e)
	{
		return e;
	}

	internal unsafe static BlockAllocator2* PassThroughBlockAllocatorB(BlockAllocator2* e)
	{
		return e;
	}

	internal unsafe static EmailAllocatorB* PassThroughEmailAllocatorC(EmailAllocatorB* e)
	{
		return e;
	}

	internal unsafe static TypedAllocator* PassThroughTypedAllocator(TypedAllocator* e)
	{
		return e;
	}

	internal unsafe static int* PassThroughIntPointer(int* _Arg)
	{
		return _Arg;
	}

	internal unsafe static SMailMessage.SEmailData* PassThroughEmailArg(SMailMessage.SEmailData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructEmailGuarded(EmailAllocatorB* _Al, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* e)
	{
		// Guarded construction for the other email allocator type, built the same way as
		// ConstructEmailAt.
		SMailMessage.SEmailData* ptr = _Ptr;
		bool flag = default(bool);
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			jyq(_Ptr, e);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static SMailMessage.SEmailData* PassThroughEmailPtrB(SMailMessage.SEmailData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructEmailGuardedAlt(EmailAllocatorB* _Al, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* e)
	{
		SMailMessage.SEmailData* ptr = _Ptr;
		bool flag = default(bool);
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			jyq(_Ptr, e);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static EmailAllocator* PassThroughEmailAllocatorD(EmailAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructTypedGuarded(TypedAllocator* _Al, TargetPointer* _Ptr, TargetPointer* e)
	{
		if (_Ptr != null)
		{
			ngb(_Ptr, e);
		}
	}

	internal unsafe static BlockAllocator2* PassThroughBlockAllocatorC(BlockAllocator2* _Arg)
	{
		return _Arg;
	}

	internal unsafe static EmailAllocator* AssignEmailAllocator(EmailAllocator* e, EmailAllocator* _Right)
	{
		// Returns the left operand and ignores the right, so assignment changes nothing.
		return e;
	}

	internal unsafe static BlockAllocator2* AssignBlockAllocator(BlockAllocator2* e, BlockAllocator2* _Right)
	{
		return e;
	}

	[SpecialName]
	internal unsafe static EmailAllocatorB* AssignEmailAllocatorB(EmailAllocatorB* e, EmailAllocatorB* A_0)
	{
		return e;
	}

	[SpecialName]
	internal unsafe static TypedAllocator* AssignTypedAllocator(TypedAllocator* e, TypedAllocator* A_0)
	{
		return e;
	}

	internal unsafe static void ConstructEmailGuardedB(EmailAllocatorB* e, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* h)
	{
		SMailMessage.SEmailData* ptr = _Ptr;
		bool flag = default(bool);
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			jyq(_Ptr, h);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static void ConstructEmailGuardedC(EmailAllocatorB* e, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* h)
	{
		SMailMessage.SEmailData* ptr = _Ptr;
		bool flag = default(bool);
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			jyq(_Ptr, h);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static void ConstructTypedGuardedB(TypedAllocator* e, TargetPointer* _Ptr, TargetPointer* h)
	{
		if (_Ptr != null)
		{
			ngb(_Ptr, h);
		}
	}

	internal unsafe static void ReleaseEmailData(EmailAllocator* e, SMailMessage.SEmailData* _Ptr)
	{
		// Hands the element to jyr; its memory is not freed here.
		jyr(_Ptr);
	}

	internal unsafe static SMailMessage.SEmailData* PassThroughEmailSrc(SMailMessage.SEmailData* _Src)
	{
		return _Src;
	}

	internal unsafe static SMailMessage.SEmailData** StoreEmailPointer(SMailMessage.SEmailData** _Dest, SMailMessage.SEmailData* _Src)
	{
		*(long*)_Dest = (long)_Src;
		return _Dest;
	}

	internal unsafe static TargetPointer* PassThroughTargetSrc(TargetPointer* _Src)
	{
		return _Src;
	}

	internal unsafe static TargetPointer** StoreTargetPointer(TargetPointer** _Dest, TargetPointer* _Src)
	{
		*(long*)_Dest = (long)_Src;
		return _Dest;
	}

	internal unsafe static void ReleaseEmailAlloc(EmailAllocatorB* _Al, SMailMessage.SEmailData* _Ptr)
	{
		jyr(_Ptr);
	}

	internal unsafe static SMailMessage.SEmailData* PassThroughEmailArgB(SMailMessage.SEmailData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static TargetPointer* PassThroughTargetArgB(TargetPointer* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ReleaseEmailAllocB(EmailAllocatorB* e, SMailMessage.SEmailData* _Ptr)
	{
		jyr(_Ptr);
	}

	internal unsafe static void ReplaceEmailIfNotNull(EmailAllocator* e, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* h)
	{
		// A null target is skipped; otherwise nga runs on _Ptr with h.
		if (_Ptr != null)
		{
			nga(_Ptr, h);
		}
	}

	internal unsafe static void* FreeEmailData(SMailMessage.SEmailData* e, uint A_0)
	{
		// Runs jyr on the element, then frees its 96 bytes only when bit 0 of A_0 is set; with A_0
		// = 0 the memory stays allocated. The pointer is returned either way.
		jyr(e);
		if ((A_0 & 1) != 0)
		{
			delete(e, 96uL);
		}
		return e;
	}

	internal unsafe static SMailMessage.SEmailData* PassThroughEmailArgC(SMailMessage.SEmailData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ReplaceEmailAllocIfNotNull(EmailAllocatorB* _Al, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* e)
	{
		// Null-checked call to nga, the same as ReplaceEmailIfNotNull, for the other allocator
		// type.
		if (_Ptr != null)
		{
			nga(_Ptr, e);
		}
	}

	internal unsafe static void ReplaceEmailAllocIfNotNullB(EmailAllocatorB* e, SMailMessage.SEmailData* _Ptr, SMailMessage.SEmailData* h)
	{
		if (_Ptr != null)
		{
			nga(_Ptr, h);
		}
	}

	internal static uint GetConstantThree()
	{
		// Returns a fixed 3 with no inputs.
		return 3u;
	}

	internal unsafe static SafeAllocaBuffer* ClearSafeAllocaBuffer(SafeAllocaBuffer* e)
	{
		*(long*)e = 0L;
		return e;
	}

	internal unsafe static void FreeRawBlock(void* p)
	{
		// Passes the block straight to free; it must come from the matching C allocator.
		free(p);
	}

	internal unsafe static char* GetBstrPointer(ATL.CComBSTR* e)
	{
		// Reads the BSTR character pointer held in the wrapper's first slot.
		return (char*)*(long*)e;
	}

	internal unsafe static void FreeBstr(ATL.CComBSTR* e)
	{
		// Frees the BSTR through SysFreeString; the slot itself is not cleared here.
		SysFreeString((char*)*(long*)e);
	}

	internal unsafe static QBMaintenanceAlertsConfiguration* PassThroughMaintenanceConfig(QBMaintenanceAlertsConfiguration* e)
	{
		return e;
	}

	internal unsafe static sbyte* GetProActiveStateString()
	{
		// When no configuration instance exists, null is returned without calling kgk.
		QBProactive qBProactiveConfigurationInstance = QBProActiveConfigurationHolder.GetConfigurationInstance();
		if (qBProactiveConfigurationInstance == null)
		{
			return null;
		}
		// Converts the ProActive state string through kgk.
		return kgk(qBProactiveConfigurationInstance.QBProActiveState);
	}

	internal unsafe static sbyte* GetProActiveIntervalString()
	{
		QBProactive qBProactiveConfigurationInstance = QBProActiveConfigurationHolder.GetConfigurationInstance();
		if (qBProactiveConfigurationInstance == null)
		{
			return null;
		}
		// Converts the trigger interval string through kgk.
		return kgk(qBProactiveConfigurationInstance.QBProActiveTriggerInterval);
	}

	internal unsafe static sbyte* GetAlertStateString(sbyte* pstrID)
	{
		string dataValue = null;
		// Looks the alert up by pstrID through kgj. A missing alert leaves dataValue null, and
		// null is still passed to kgk, which differs from the configuration getters that return
		// early.
		QBProactiveAlert qBProactiveAlert = kgj(pstrID);
		if (qBProactiveAlert != null)
		{
			dataValue = qBProactiveAlert.AlertState;
		}
		return kgk(dataValue);
	}

	internal unsafe static sbyte* GetAlertThresholdString(sbyte* pstrID)
	{
		string dataValue = null;
		QBProactiveAlert qBProactiveAlert = kgj(pstrID);
		if (qBProactiveAlert != null)
		{
			dataValue = qBProactiveAlert.Threshold;
			// Only the alert with this ID, matched ignoring case, takes the mode-specific
			// threshold in place of Threshold. For example, "QB_Recommended_Memory" with
			// IsMultiUserMode true yields MultiUserThreshold.
			if (string.Equals(qBProactiveAlert.ID, "qb_recommended_memory", StringComparison.OrdinalIgnoreCase))
			{
				// IsMultiUserMode is the shared static set by SetMultiUserMode, so that call must
				// come before this one for the right variant to be chosen.
				if (global::QBProActiveView.AlertsEngine.AlertsGenerator.IsMultiUserMode)
				{
					dataValue = qBProactiveAlert.MultiUserThreshold;
				}
				else
				{
					dataValue = qBProactiveAlert.SingleUserThreshold;
				}
			}
		}
		return kgk(dataValue);
	}

	internal unsafe static sbyte* GetAlertTypeString(sbyte* pstrID)
	{
		string dataValue = null;
		QBProactiveAlert qBProactiveAlert = kgj(pstrID);
		if (qBProactiveAlert != null)
		{
			dataValue = qBProactiveAlert.Type;
			// Same special case as the threshold getter: the memory alert reports MultiUserType or
			// SingleUserType according to the current mode.
			if (string.Equals(qBProactiveAlert.ID, "qb_recommended_memory", StringComparison.OrdinalIgnoreCase))
			{
				if (global::QBProActiveView.AlertsEngine.AlertsGenerator.IsMultiUserMode)
				{
					dataValue = qBProactiveAlert.MultiUserType;
				}
				else
				{
					dataValue = qBProactiveAlert.SingleUserType;
				}
			}
		}
		return kgk(dataValue);
	}

	internal unsafe static sbyte* GetRemindMeLaterIntervalString(sbyte* pstrID)
	{
		string dataValue = null;
		// Missing alert gives kgk a null value.
		QBProactiveAlert qBProactiveAlert = kgj(pstrID);
		if (qBProactiveAlert != null)
		{
			dataValue = qBProactiveAlert.RemindMeLaterInterval;
		}
		return kgk(dataValue);
	}

	internal unsafe static sbyte* GetDialogMinHeightString(sbyte* pstrID)
	{
		string dataValue = null;
		// Missing alert gives kgk a null value.
		QBProactiveAlert qBProactiveAlert = kgj(pstrID);
		if (qBProactiveAlert != null)
		{
			dataValue = qBProactiveAlert.DialogMinHeight;
		}
		return kgk(dataValue);
	}

	internal unsafe static sbyte* GetDialogTitleString(sbyte* pstrID)
	{
		string dataValue = null;
		QBProactiveAlert qBProactiveAlert = kgj(pstrID);
		if (qBProactiveAlert != null)
		{
			dataValue = qBProactiveAlert.DialogTitle;
		}
		return kgk(dataValue);
	}

	internal unsafe static sbyte* GetAlertCategoryString(sbyte* pstrID)
	{
		string dataValue = null;
		QBProactiveAlert qBProactiveAlert = kgj(pstrID);
		if (qBProactiveAlert != null)
		{
			dataValue = qBProactiveAlert.AlertCategory;
		}
		return kgk(dataValue);
	}

	internal unsafe static sbyte* GetAlertHeaderString(sbyte* pstrID)
	{
		string dataValue = null;
		QBProactiveAlert qBProactiveAlert = kgj(pstrID);
		if (qBProactiveAlert != null)
		{
			dataValue = qBProactiveAlert.Header;
		}
		return kgk(dataValue);
	}

	internal static void RefreshProActiveConfiguration()
	{
		// Asks the configuration holder to reload, which affects what GetConfigurationInstance
		// returns to the getters above.
		QBProActiveConfigurationHolder.RefreshConfiguration();
	}

	internal static void SetMultiUserMode([MarshalAs(UnmanagedType.U1)] bool bIsMultiUserMode)
	{
		// Sets the shared mode flag that the threshold and type getters read.
		global::QBProActiveView.AlertsEngine.AlertsGenerator.IsMultiUserMode = bIsMultiUserMode;
	}

	internal static int GetVisibleAlertCount()
	{
		// Builds a fresh visible-alert list on each call and returns only its size.
		return GetVisibleAlerts().Count;
	}

	internal static void RefreshActiveAlertsList()
	{
		List<string> visibleAlerts = GetVisibleAlerts();
		// Hands the current visible alerts to the active alerts model so it can rebuild its list.
		global::QBProActiveView.Alerts.Model.ActiveAlertsModel.GetActiveAlertsModel().RefreshAlertsListAfterQbProactiveStart(visibleAlerts);
	}

	internal unsafe static QBMaintenanceAlertsViewModel* SelectAlertsViewModel(QBMaintenanceAlertsViewModel* e, QBMaintenanceAlertsViewModel* A_0)
	{
		// Returns the first argument and ignores the second.
		return e;
	}

	internal unsafe static QBMaintenanceAlertsViewModel* PassThroughAlertsViewModel(QBMaintenanceAlertsViewModel* e)
	{
		return e;
	}

	internal unsafe static void ResetAlertsViewModel(QBMaintenanceAlertsViewModel* e)
	{
	}

	internal unsafe static void FreeAlertsEventWrapper(QBMaintenanceAlertsViewModelEventWrapper* e)
	{
		// The wrapper's first slot holds a pointer to an inner events wrapper; a null value means
		// there is nothing to release.
		QBMaintenanceAlertsViewModelEventsWrapper* ptr = (QBMaintenanceAlertsViewModelEventsWrapper*)*(long*)e;
		if (ptr != null)
		{
			// Frees the GCHandle at the start of the inner wrapper before deleting its 8 bytes, so
			// the handle is released before its storage goes.
			FreeAlertsEventsHandle((ju*)ptr);
			delete(ptr, 8uL);
		}
	}

	internal unsafe static void* ReleaseAlertsEventsWrapper(QBMaintenanceAlertsViewModelEventsWrapper* e, uint A_0)
	{
		// Always frees the handle, then deletes the wrapper's 8 bytes only when bit 0 of A_0 is
		// set.
		FreeAlertsEventsHandle((ju*)e);
		if ((A_0 & 1) != 0)
		{
			delete(e, 8uL);
		}
		return e;
	}

	internal unsafe static void ReleaseAlertsEventsHandle(QBMaintenanceAlertsViewModelEventsWrapper* e)
	{
		FreeAlertsEventsHandle((ju*)e);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ju* StoreAlertsEventsTarget(ju* e, QBMaintenanceAlertViewModelEvents t)
	{
		// Updates the target of an existing handle; AllocEmptyAlertsEventsHandle must have filled
		// the slot first.
		nint target = (nint)(*(long*)e);
		GCHandle gCHandle = (GCHandle)(IntPtr)target;
		gCHandle.Target = t;
		return e;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeAlertsEventsHandle(ju* e)
	{
		// Frees the events handle and zeroes the slot afterwards.
		nint target = (nint)(*(long*)e);
		GCHandle gCHandle = (GCHandle)(IntPtr)target;
		gCHandle.Free();
		*(long*)e = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static ju* AllocEmptyAlertsEventsHandle(ju* e)
	{
		// Allocates a handle with no target, ready for StoreAlertsEventsTarget.
		nint target = (nint)GCHandle.Alloc(null);
		*(long*)e = (long)target.ToPointer();
		return e;
	}

	internal unsafe static void SetMaxWidth(ComplianceInteropDataHelper* e, double maxWidth)
	{
		*(double*)e = maxWidth;
	}

	internal unsafe static double GetMaxWidth(ComplianceInteropDataHelper* e)
	{
		return *(double*)e;
	}

	internal unsafe static HWND__* GetWindowHandle(QBMaintenanceAlertsWindow* e)
	{
		// Reads the window handle stored in the window struct's first slot.
		return (HWND__*)*(long*)e;
	}

	internal unsafe static QBMaintenanceAlertsWindow* CopyWindowHandle(QBMaintenanceAlertsWindow* e, QBMaintenanceAlertsWindow* A_0)
	{
		*(long*)e = *(long*)A_0;
		return e;
	}

	internal unsafe static QBMaintenanceAlertsWindow* PassThroughWindow(QBMaintenanceAlertsWindow* e)
	{
		return e;
	}

	internal static void SetIsRunning4([MarshalAs(UnmanagedType.U1)] bool isRunning)
	{
		// Writes the shared static flag that GetIsRunning3 returns, so the getter reports the last
		// value set here.
		eja = isRunning;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetIsRunning3()
	{
		return eja;
	}

	internal static void ClearHostAlerts()
	{
		// Empties the host window alert map.
		HostWinAlertMap.ClearAll();
	}

	internal unsafe static ComplianceInteropDataHelper* GetComplianceHelperPointer(ComplianceHelperHandle* e)
	{
		return (ComplianceInteropDataHelper*)*(long*)e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreSpecHandlesEqual(CategoryPointer* e, CategoryPointer* _Right)
	{
		// Inequality test: true when the category pointers differ.
		return (byte)((*(long*)e != *(long*)_Right) ? 1 : 0) != 0;
	}

	internal unsafe static RuleErrorHandle* AdvanceRuleErrorPointer(RuleErrorHandle* e)
	{
		*(long*)e += 56;
		return e;
	}

	internal unsafe static sEnforcementRuleErrorCategory* GetRuleErrorCategory(RuleErrorHandle* e)
	{
		return (sEnforcementRuleErrorCategory*)*(long*)e;
	}

	internal unsafe static RuleErrorHandle* CopyRuleErrorHandle(CategoryAllocator* e, RuleErrorHandle* h)
	{
		*(long*)h = *(long*)e;
		return h;
	}

	internal unsafe static void ReleaseRuleErrorHandle(CategoryAllocator* e)
	{
		// Delegates to kjf with no other work.
		kjf(e);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreRuleErrorsEqual(RecordPointer* e, RecordPointer* _Right)
	{
		// Inequality test on the two record pointers.
		return (byte)((*(long*)e != *(long*)_Right) ? 1 : 0) != 0;
	}

	internal unsafe static RecordHolder* AdvanceRuleErrorBPointer(RecordHolder* e)
	{
		*(long*)e += 128;
		return e;
	}

	internal unsafe static sEnforcementRuleError* GetRuleError(RecordHolder* e)
	{
		return (sEnforcementRuleError*)*(long*)e;
	}

	internal unsafe static RecordHolder* CopyRuleErrorBHandle(ErrorAllocator* e, RecordHolder* h)
	{
		*(long*)h = *(long*)e;
		return h;
	}

	internal unsafe static void ReleaseRuleErrorBHandle(ErrorAllocator* e)
	{
		// Delegates to kjw with no other work.
		kjw(e);
	}

	internal unsafe static ComplianceInteropDataHelper* PassThroughComplianceHelper(ComplianceInteropDataHelper* _Val)
	{
		return _Val;
	}

	internal unsafe static PaAllocator* CastToPaAllocator(HelperPointerHolder* e)
	{
		// Reinterprets the holder as the allocator type without changing the address.
		return (PaAllocator*)e;
	}

	internal unsafe static ComplianceInteropDataHelper* GetComplianceHelperA(ComplianceHelperHandle* e)
	{
		return (ComplianceInteropDataHelper*)*(long*)e;
	}

	internal unsafe static ComplianceInteropDataHelper* GetComplianceHelperB(ComplianceHelperHandle* e)
	{
		return (ComplianceInteropDataHelper*)*(long*)e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsSameSpecHandle(CategoryPointer* e, CategoryPointer* _Right)
	{
		// Equality test: true only when both category pointers match.
		return (byte)((*(long*)e == *(long*)_Right) ? 1 : 0) != 0;
	}

	internal unsafe static CategoryPointer* AdvanceSpecPointer(CategoryPointer* e)
	{
		*(long*)e += 56;
		return e;
	}

	internal unsafe static sEnforcementRuleErrorCategory* GetSpecCategory(CategoryPointer* e)
	{
		return (sEnforcementRuleErrorCategory*)*(long*)e;
	}

	internal unsafe static RuleErrorHandle* SetRuleErrorCategory(RuleErrorHandle* e, sEnforcementRuleErrorCategory* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)e = (long)_Parg;
		return e;
	}

	internal unsafe static void DeallocateCategoryBlock(CategoryAllocator2* e, sEnforcementRuleErrorCategory* _Ptr, ulong _Count)
	{
		// Releases _Count 56-byte category elements through gpe.
		gpe((void*)_Ptr, _Count, 56uL);
	}

	internal unsafe static CategoryAllocator2* PassThroughCategoryAllocator(CategoryAllocator2* e, CategoryAllocator2* h, std._Nil A_0)
	{
		// Returns the second argument, not the first, and ignores the nil tag.
		return h;
	}

	internal unsafe static sEnforcementRuleErrorCategory** GetCategoryPointerArray(CategoryPointerArray* e)
	{
		// Views the struct as an array of category element pointers, starting at its first slot.
		return (sEnforcementRuleErrorCategory**)e;
	}

	internal unsafe static sEnforcementRuleErrorCategory** GetCategoryPointerArrayAlt(CategoryPointerArray* e)
	{
		return (sEnforcementRuleErrorCategory**)e;
	}

	internal unsafe static MapNodePointer* CastToPeAllocator(CategoryPointerArray* e)
	{
		return (MapNodePointer*)e;
	}

	internal unsafe static CategoryAllocator2* CastToPbAllocator(CategoryPointerArray* e)
	{
		return (CategoryAllocator2*)e;
	}

	internal unsafe static CategoryAllocator2* CastToPbAllocatorB(CategoryPointerArray* e)
	{
		return (CategoryAllocator2*)e;
	}

	internal unsafe static void ResetCategoryAllocator(CategoryPointerArray* e)
	{
	}

	internal unsafe static void NoOpCategoryAllocatorAssign(CategoryPointerArray* e, CategoryAllocator2* _Al)
	{
	}

	internal unsafe static void NoOpCategoryAllocatorAssignB(CategoryPointerArray* e, CategoryAllocator2* _Al)
	{
	}

	internal unsafe static CategoryPointer* CopySpecHandle(CategoryAllocator* e, CategoryPointer* h)
	{
		*(long*)h = *(long*)e;
		return h;
	}
}
