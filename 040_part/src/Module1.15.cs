/*
 * Links native memory layouts to managed objects for several subsystems. One group of helpers
 * manages email-data and send-form elements stored in raw memory: they copy-construct into
 * uninitialized slots, destroy elements, copy or move ranges, and pass pointers and allocator
 * objects through unchanged. A second group keeps managed objects (transactions, two window types,
 * receive-payment events) reachable from native structures by storing a GCHandle's integer value
 * in the first 8 bytes of a handle struct. The handle's lifecycle runs Alloc, then Store or
 * Resolve as often as needed, then Free exactly once. The remaining members convert C strings to
 * managed properties, show an owned WPF dialog, keep a running flag, answer one window message,
 * and push values into the PAAFExperienceViewModel singleton.
 */
using System.Runtime.InteropServices;
using System;
using System.Linq;
using SetUp.Windows;
using System.Windows.Interop;
using System.Windows;
using SetUp.ViewModel;
using RealmMgmtManaged.window;
using ReceivePaymentActPaaf.ViewModel;

#pragma warning disable CS1591
internal partial class Module1
{
    #region std

    /// <summary>
    /// Reinterprets the holder pointer as the base type with no check or adjustment. The base
    /// layout must therefore begin at the holder's own address.
    /// </summary>
    internal static unsafe std.EmailDataSetBase* CastToQe(std.EmailDataSetHolder* holder)
    {
        return (std.EmailDataSetBase*)holder;
    }

    /// <summary>
    /// Performs the same unchecked reinterpretation as CastToQe, but targets the vector base type.
    /// </summary>
    internal static unsafe std.EmailDataVectorBase* CastToQf(std.EmailDataSetHolder* holder)
    {
        return (std.EmailDataVectorBase*)holder;
    }

    /// <summary>
    /// Ignores the allocator and returns a fixed limit. The constant is identical to the one in
    /// GetEmailMaxSize, so the two sizes cannot differ.
    /// </summary>
    internal static unsafe ulong GetEmailAllocatorMaxSize(std.EmailDataStorage* allocator)
    {
        return 192153584101141162ul;
    }

    /// <summary>
    /// Asks AllocateArray for count elements of 96 bytes each; the storage argument is unused. For
    /// example, count 3 requests three 96-byte elements. The 96 matches the size that
    /// DeleteEmailDataArray frees per element, so the two must change together.
    /// </summary>
    internal static unsafe SMailMessage1.SEmailData* AllocateEmailData(std.EmailDataStorage* storage, ulong count)
    {
        return (SMailMessage1.SEmailData*)AllocateArray(count, 96ul, true);
    }

    /// <summary>
    /// Returns a fixed limit for send-form storage; the allocator argument is never read.
    /// </summary>
    internal static unsafe ulong GetSendFormMaxSize(std.SendFormDataAllocatorHolder* allocator)
    {
        return 25908348418131392ul;
    }

    /// <summary>
    /// Returns the same constant as GetEmailAllocatorMaxSize and likewise ignores its argument.
    /// </summary>
    internal static unsafe ulong GetEmailMaxSize(std.EmailDataStorage* storage)
    {
        return 192153584101141162ul;
    }

    /// <summary>
    /// Identity conversion. It exists so callers can treat a raw pointer and an element address the
    /// same way.
    /// </summary>
    internal static unsafe SSendFormData* ToSendFormPointer(SSendFormData* value)
    {
        return value;
    }

    internal static unsafe SSendFormData* GetSendFormPointer(SSendFormData* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// Copy-constructs source into the raw slot at target. A null target returns without doing
    /// anything. If CopyConstructSendForm throws, the finally block passes target to delete before
    /// the exception propagates. On success nothing is released, and the caller owns the new
    /// element.
    /// </summary>
    internal static unsafe void ConstructSendFormElement(std.SendFormDataHolder* holder, SSendFormData* target, SSendFormData* source)
    {
        if (target == null)
        {
            return;
        }
        // Stays false unless the copy returns normally. This lets the finally block tell a throw
        // from success without catching the exception.
        bool constructed = false;
        try
        {
            CopyConstructSendForm(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    /// <summary>
    /// Uses the same guarded copy-construct pattern as ConstructSendFormElement. The holder
    /// argument plays no part.
    /// </summary>
    internal static unsafe void CopySendFormElement(std.SendFormDataHolder* holder, SSendFormData* target, SSendFormData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructSendForm(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    /// <summary>
    /// Copies the range first to last into uninitialized memory at destination through
    /// UninitializedCopySendForm. The allocator is reinterpreted as a holder pointer, and the
    /// method returns that helper's result.
    /// </summary>
    internal static unsafe SSendFormData* UninitCopySendFormRange(std.SendFormDataAllocator* allocator, std.SendFormDataPointer first, std.SendFormDataPointer last, SSendFormData* destination)
    {
        return UninitializedCopySendForm(first, last, destination, (std.SendFormDataHolder*)allocator);
    }

    internal static unsafe SMailMessage1.SEmailData* ToEmailDataPointer(SMailMessage1.SEmailData* value)
    {
        return value;
    }

    internal static unsafe SMailMessage1.SEmailData* GetEmailDataPointer(SMailMessage1.SEmailData* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// Email-data counterpart of the guarded copy-construct: a null target is a no-op, and a
    /// throwing copy leads to delete on target.
    /// </summary>
    internal static unsafe void ConstructEmailData(std.EmailDataVectorBase* vector, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructEmailData(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    /// <summary>
    /// Follows the same guarded pattern as ConstructEmailData; the vector argument is unused.
    /// </summary>
    internal static unsafe void CopyEmailData(std.EmailDataVectorBase* vector, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructEmailData(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe SSendFormData* ToSendFormHandle(SSendFormData* value)
    {
        return value;
    }

    /// <summary>
    /// The allocator carries no state to copy. Assignment therefore returns the left-hand holder
    /// untouched and ignores right.
    /// </summary>
    internal static unsafe std.SendFormDataHolder* AssignFromSendFormAllocator(std.SendFormDataHolder* holder, std.SendFormDataAllocatorHolder* right)
    {
        return holder;
    }

    /// <summary>
    /// Moves the range through UninitializedMoveSendForm. Unlike UninitCopySendFormRange, it takes
    /// raw element pointers rather than iterator values.
    /// </summary>
    internal static unsafe SSendFormData* MoveSendFormRange(std.SendFormDataAllocator* allocator, SSendFormData* first, SSendFormData* last, SSendFormData* destination)
    {
        return UninitializedMoveSendForm(first, last, destination, (std.SendFormDataHolder*)allocator);
    }

    /// <summary>
    /// Email-data move of a range into uninitialized memory; the allocator is reinterpreted as the
    /// vector base.
    /// </summary>
    internal static unsafe SMailMessage1.SEmailData* MoveEmailDataRange(std.EmailDataAllocator* allocator, SMailMessage1.SEmailData* first, SMailMessage1.SEmailData* last, SMailMessage1.SEmailData* destination)
    {
        return UninitializedMoveEmailData(first, last, destination, (std.EmailDataVectorBase*)allocator);
    }

    /// <summary>
    /// Returns the holder itself as its allocator. The two share one address because the allocator
    /// holds no state of its own.
    /// </summary>
    internal static unsafe std.SendFormDataHolder* GetSendFormAllocator(std.SendFormDataHolder* holder)
    {
        return holder;
    }

    internal static unsafe std.EmailDataVectorBase* GetEmailAllocator(std.EmailDataVectorBase* vector)
    {
        return vector;
    }

    internal static unsafe std.SendFormDataAllocatorHolder* GetSendFormAllocatorBase(std.SendFormDataAllocatorHolder* allocator)
    {
        return allocator;
    }

    internal static unsafe std.EmailDataStorage* GetEmailAllocatorBase(std.EmailDataStorage* storage)
    {
        return storage;
    }

    /// <summary>
    /// Pass-through forwarding. It returns the same pointer so that callers written for move or
    /// forward semantics work with raw pointers.
    /// </summary>
    internal static unsafe SSendFormData* ForwardSendForm(SSendFormData* argument)
    {
        return argument;
    }

    /// <summary>
    /// Guarded copy-construct taking an allocator-holder argument that it never reads. The null and
    /// throw behavior matches ConstructSendFormElement.
    /// </summary>
    internal static unsafe void ConstructSendFormChecked(std.SendFormDataAllocatorHolder* allocator, SSendFormData* target, SSendFormData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructSendForm(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe SSendFormData* ForwardSendFormPointer(SSendFormData* argument)
    {
        return argument;
    }

    /// <summary>
    /// Same guarded copy-construct as ConstructSendFormChecked, with an identical body.
    /// </summary>
    internal static unsafe void ConstructSendFormCopy(std.SendFormDataAllocatorHolder* allocator, SSendFormData* target, SSendFormData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructSendForm(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe std.SendFormDataHolder* GetSendFormAllocatorRef(std.SendFormDataHolder* argument)
    {
        return argument;
    }

    internal static unsafe SMailMessage1.SEmailData* ForwardEmailData(SMailMessage1.SEmailData* argument)
    {
        return argument;
    }

    /// <summary>
    /// Guarded copy-construct for email data; the storage allocator argument is ignored.
    /// </summary>
    internal static unsafe void ConstructEmailChecked(std.EmailDataStorage* allocator, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructEmailData(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe SMailMessage1.SEmailData* ForwardEmailDataPointer(SMailMessage1.SEmailData* argument)
    {
        return argument;
    }

    /// <summary>
    /// Same body as ConstructEmailChecked: a null target returns, and a failed copy is followed by
    /// delete on target.
    /// </summary>
    internal static unsafe void ConstructEmailCopy(std.EmailDataStorage* allocator, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructEmailData(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe std.SendFormDataAllocatorHolder* ForwardSendFormAllocator(std.SendFormDataAllocatorHolder* argument)
    {
        return argument;
    }

    /// <summary>
    /// Assigning one stateless allocator holder to another changes nothing, so it returns the left
    /// operand.
    /// </summary>
    internal static unsafe std.SendFormDataHolder* AssignSendFormAllocator(std.SendFormDataHolder* holder, std.SendFormDataHolder* right)
    {
        return holder;
    }

    /// <summary>
    /// Placement-style construction of a send-form element, guarded the same way as the other
    /// copy-construct helpers.
    /// </summary>
    internal static unsafe void PlacementConstructSendForm(std.SendFormDataAllocatorHolder* allocator, SSendFormData* target, SSendFormData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructSendForm(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe void PlacementCopySendForm(std.SendFormDataAllocatorHolder* allocator, SSendFormData* target, SSendFormData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructSendForm(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe SSendFormData* ForwardSendFormSource(SSendFormData* source)
    {
        return source;
    }

    /// <summary>
    /// Writes source's address as a 64-bit integer into *destination and returns destination. This
    /// assumes 8-byte pointers, as do the other long-based casts in this file.
    /// </summary>
    internal static unsafe SSendFormData** StoreSendFormPointer(SSendFormData** destination, SSendFormData* source)
    {
        *((long*)destination) = (long)source;
        return destination;
    }

    /// <summary>
    /// Placement copy-construct for email data. A null target does nothing, and a throwing copy
    /// ends with delete on target.
    /// </summary>
    internal static unsafe void PlacementConstructEmail(std.EmailDataStorage* allocator, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructEmailData(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe void PlacementCopyEmail(std.EmailDataStorage* allocator, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructEmailData(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    /// <summary>
    /// Runs the element's destructor through DestructSendForm but does not release its memory. The
    /// holder argument is unused.
    /// </summary>
    internal static unsafe void DestroySendForm(std.SendFormDataHolder* holder, SSendFormData* pointer)
    {
        DestructSendForm(pointer);
    }

    /// <summary>
    /// Destroys one email-data element in place without freeing its storage.
    /// </summary>
    internal static unsafe void DestroyEmailData(std.EmailDataVectorBase* vector, SMailMessage1.SEmailData* pointer)
    {
        DestructEmailData(pointer);
    }

    internal static unsafe SMailMessage1.SEmailData* ForwardEmailSource(SMailMessage1.SEmailData* source)
    {
        return source;
    }

    /// <summary>
    /// Stores source's address into the 8-byte slot at destination, mirroring StoreSendFormPointer.
    /// </summary>
    internal static unsafe SMailMessage1.SEmailData** StoreEmailDataPointer(SMailMessage1.SEmailData** destination, SMailMessage1.SEmailData* source)
    {
        *((long*)destination) = (long)source;
        return destination;
    }

    internal static unsafe std.SendFormDataHolder* ForwardSendFormAllocatorRef(std.SendFormDataHolder* argument)
    {
        return argument;
    }

    /// <summary>
    /// Treats the iterator as a single 8-byte field holding the element address and returns that
    /// address.
    /// </summary>
    internal static unsafe SSendFormData* LoadSendFormIterator(std.SendFormDataPointer* iterator)
    {
        return (SSendFormData*)(*((long*)iterator));
    }

    /// <summary>
    /// Selecting an allocator for a copy returns other. The vector and nil arguments have no
    /// effect.
    /// </summary>
    internal static unsafe std.EmailDataVectorBase* SelectEmailAllocator(std.EmailDataVectorBase* vector, std.EmailDataVectorBase* other, std._Nil nil)
    {
        return other;
    }

    /// <summary>
    /// Copies the 8-byte position from the source iterator into the destination iterator and
    /// returns the destination.
    /// </summary>
    internal static unsafe std.EmailDataPointer* CopyEmailIterator(std.EmailDataAllocator* source, std.EmailDataPointer* destination)
    {
        *((long*)destination) = *((long*)source);
        return destination;
    }

    /// <summary>
    /// Like SelectEmailAllocator, returns the other allocator unchanged.
    /// </summary>
    internal static unsafe std.BlockAllocator2* SelectKiAllocator(std.BlockAllocator2* allocator, std.BlockAllocator2* other, std._Nil nil)
    {
        return other;
    }

    /// <summary>
    /// Converts a block iterator to a const iterator by copying its single 8-byte field.
    /// </summary>
    internal static unsafe std.ConstIteratorHandle* CopyKiIterator(std.BlockIteratorHandle* source, std.ConstIteratorHandle* destination)
    {
        *((long*)destination) = *((long*)source);
        return destination;
    }

    /// <summary>
    /// Stateless allocator assignment; returns storage without reading the argument.
    /// </summary>
    internal static unsafe std.EmailDataStorage* AssignEmailAllocator(std.EmailDataStorage* storage, std.EmailDataStorage* allocator)
    {
        return storage;
    }

    internal static unsafe std.TypedAllocator* AssignKiAllocator(std.TypedAllocator* target, std.TypedAllocator* allocator)
    {
        return target;
    }

    internal static unsafe std.EmailDataStorage* RebindEmailAllocator(std.EmailDataStorage* storage, std.EmailDataStorage* other)
    {
        return storage;
    }

    /// <summary>
    /// Destroys one send-form element in place; the allocator is unused and no memory is freed.
    /// </summary>
    internal static unsafe void DestroySendFormAt(std.SendFormDataAllocatorHolder* allocator, SSendFormData* pointer)
    {
        DestructSendForm(pointer);
    }

    internal static unsafe void DestroyEmailDataAt(std.EmailDataStorage* allocator, SMailMessage1.SEmailData* pointer)
    {
        DestructEmailData(pointer);
    }

    /// <summary>
    /// Copies an email-data iterator range into uninitialized destination memory through
    /// UninitializedCopyEmailData.
    /// </summary>
    internal static unsafe SMailMessage1.SEmailData* RelocateEmailDataRange(std.EmailDataAllocator* allocator, std.EmailDataPointer first, std.EmailDataPointer last, SMailMessage1.SEmailData* destination)
    {
        return UninitializedCopyEmailData(first, last, destination, (std.EmailDataVectorBase*)allocator);
    }

    /// <summary>
    /// Copies a range of target pointers into uninitialized memory through
    /// UninitializedCopyTargets, reinterpreting the iterator handle as the allocator.
    /// </summary>
    internal static unsafe std.TargetPointer* RelocateKiRange(std.BlockIteratorHandle* allocator, std.ConstIteratorHandle first, std.ConstIteratorHandle last, std.TargetPointer* destination)
    {
        return UninitializedCopyTargets(first, last, destination, (std.BlockAllocator2*)allocator);
    }

    internal static unsafe std.EmailDataVectorBase* AssignEmailAllocatorFrom(std.EmailDataVectorBase* vector, std.EmailDataStorage* right)
    {
        return vector;
    }

    internal static unsafe std.BlockAllocator2* AssignKiAllocatorFrom(std.BlockAllocator2* allocator, std.TypedAllocator* right)
    {
        return allocator;
    }

    internal static unsafe SSendFormData* ForwardSendFormArg(SSendFormData* argument)
    {
        return argument;
    }

    internal static unsafe SMailMessage1.SEmailData* ForwardEmailArg(SMailMessage1.SEmailData* argument)
    {
        return argument;
    }

    internal static unsafe void DestroySendFormElement(std.SendFormDataAllocatorHolder* allocator, SSendFormData* pointer)
    {
        DestructSendForm(pointer);
    }

    internal static unsafe void DestroyEmailElement(std.EmailDataStorage* allocator, SMailMessage1.SEmailData* pointer)
    {
        DestructEmailData(pointer);
    }

    /// <summary>
    /// Constructs in place only when target is non-null. Unlike the guarded helpers, it has no
    /// try/finally, so an exception from ConstructSendFormInPlace leaves target untouched by this
    /// method.
    /// </summary>
    internal static unsafe void AssignSendFormIfValid(std.SendFormDataHolder* holder, SSendFormData* target, SSendFormData* source)
    {
        if (target != null)
        {
            ConstructSendFormInPlace(target, source);
        }
    }

    /// <summary>
    /// Email-data version of AssignSendFormIfValid. It skips null targets and does no cleanup if
    /// construction fails.
    /// </summary>
    internal static unsafe void AssignEmailIfValid(std.EmailDataVectorBase* vector, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target != null)
        {
            ConstructEmailDataInPlace(target, source);
        }
    }

    internal static unsafe std.EmailDataVectorBase* ForwardEmailAllocatorArg(std.EmailDataVectorBase* argument)
    {
        return argument;
    }

    internal static unsafe std.EmailDataStorage* ForwardEmailAllocatorRef(std.EmailDataStorage* argument)
    {
        return argument;
    }

    internal static unsafe std.TypedAllocator* ForwardKiAllocatorRef(std.TypedAllocator* argument)
    {
        return argument;
    }

    /// <summary>
    /// Always runs the destructor. It frees 712 bytes at pointer only when bit 0 of flags is set,
    /// and returns pointer either way. For example, flags 1 destroys and frees, while flags 0 or 2
    /// destroys and leaves the memory allocated.
    /// </summary>
    internal static unsafe void* DeleteSendFormArray(SSendFormData* pointer, uint flags)
    {
        DestructSendForm(pointer);
        if ((flags & 1u) != 0u)
        {
            delete((void*)pointer, 712ul);
        }
        return (void*)pointer;
    }

    /// <summary>
    /// Same flag rule as DeleteSendFormArray, but frees 96 bytes, the element size
    /// AllocateEmailData uses.
    /// </summary>
    internal static unsafe void* DeleteEmailDataArray(SMailMessage1.SEmailData* pointer, uint flags)
    {
        DestructEmailData(pointer);
        if ((flags & 1u) != 0u)
        {
            delete((void*)pointer, 96ul);
        }
        return (void*)pointer;
    }

    internal static unsafe std.EmailDataVectorBase* AssignEmailAllocatorOp(std.EmailDataVectorBase* vector, std.EmailDataVectorBase* right)
    {
        return vector;
    }

    internal static unsafe SSendFormData* ForwardSendFormValue(SSendFormData* argument)
    {
        return argument;
    }

    /// <summary>
    /// Non-null guarded in-place construction for send forms, with no rollback on failure.
    /// </summary>
    internal static unsafe void CopySendFormIfValid(std.SendFormDataAllocatorHolder* allocator, SSendFormData* target, SSendFormData* source)
    {
        if (target != null)
        {
            ConstructSendFormInPlace(target, source);
        }
    }

    internal static unsafe SMailMessage1.SEmailData* ForwardEmailValue(SMailMessage1.SEmailData* argument)
    {
        return argument;
    }

    internal static unsafe void CopyEmailIfValid(std.EmailDataStorage* allocator, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target != null)
        {
            ConstructEmailDataInPlace(target, source);
        }
    }

    internal static unsafe std.EmailDataVectorBase* ForwardEmailAllocatorValue(std.EmailDataVectorBase* argument)
    {
        return argument;
    }

    /// <summary>
    /// Reads the email iterator's only 8-byte field as the element address.
    /// </summary>
    internal static unsafe SMailMessage1.SEmailData* LoadEmailIterator(std.EmailDataPointer* iterator)
    {
        return (SMailMessage1.SEmailData*)(*((long*)iterator));
    }

    /// <summary>
    /// Reads the const iterator's 8-byte field as a target-pointer address.
    /// </summary>
    internal static unsafe std.TargetPointer* LoadKiIterator(std.ConstIteratorHandle* iterator)
    {
        return (std.TargetPointer*)(*((long*)iterator));
    }

    /// <summary>
    /// Same as CopySendFormIfValid: it constructs only into a non-null target.
    /// </summary>
    internal static unsafe void AssignSendFormNonNull(std.SendFormDataAllocatorHolder* allocator, SSendFormData* target, SSendFormData* source)
    {
        if (target != null)
        {
            ConstructSendFormInPlace(target, source);
        }
    }

    internal static unsafe void AssignEmailNonNull(std.EmailDataStorage* allocator, SMailMessage1.SEmailData* target, SMailMessage1.SEmailData* source)
    {
        if (target != null)
        {
            ConstructEmailDataInPlace(target, source);
        }
    }

    /// <summary>
    /// Vector assignment performs no work; neither argument is read or written.
    /// </summary>
    internal static unsafe void NoOpAssign(std.EmailDataVector* vector, std.EmailDataVector* right)
    {
    }

    /// <summary>
    /// Guarded copy-construct for a target pointer. A null target is skipped, and a throwing
    /// CopyConstructTarget leads to delete on target.
    /// </summary>
    internal static unsafe void ConstructKiElement(std.BlockAllocator2* allocator, std.TargetPointer* target, std.TargetPointer* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructTarget(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    internal static unsafe std.EmailDataAllocator* ForwardEmailIterator(std.EmailDataAllocator* argument)
    {
        return argument;
    }

    internal static unsafe std.TargetPointer* ForwardKiPointer(std.TargetPointer* argument)
    {
        return argument;
    }

    /// <summary>
    /// Placement variant of ConstructKiElement with the same null and failure handling. The typed
    /// allocator argument is unused.
    /// </summary>
    internal static unsafe void PlacementConstructKi(std.TypedAllocator* allocator, std.TargetPointer* target, std.TargetPointer* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructTarget(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    /// <summary>
    /// Same body as PlacementConstructKi.
    /// </summary>
    internal static unsafe void PlacementCopyKi(std.TypedAllocator* allocator, std.TargetPointer* target, std.TargetPointer* source)
    {
        if (target == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            CopyConstructTarget(target, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)target);
            }
        }
    }

    #endregion
    #region QBCalendar

    /// <summary>
    /// Stores the wrapper's address in the first 8 bytes of the transaction struct. From then on,
    /// ReleaseTransactionWrapper frees the wrapper through that slot.
    /// </summary>
    internal static unsafe QBTransaction* StoreTransactionWrapper(QBTransaction* _this, QBTransactionWrapper* pQBTransaction)
    {
        *((long*)_this) = ((long)pQBTransaction);
        return _this;
    }

    /// <summary>
    /// Reads the wrapper pointer from the slot. If it is non-null, the method frees the GCHandle
    /// that the wrapper holds and deletes the 8-byte wrapper. The wrapper is reinterpreted as a
    /// TransactionHandle because its whole body is the one 8-byte handle value. The slot in _this
    /// is not cleared here.
    /// </summary>
    internal static unsafe void ReleaseTransactionWrapper(QBTransaction* _this)
    {
        QBTransactionWrapper* __this = (QBTransactionWrapper*)(*((long*)_this));
        if (__this != null)
        {
            FreeTransactionHandle((TransactionHandle*)(__this));
            delete((void*)__this, 8ul);
        }
    }

    /// <summary>
    /// Frees the GCHandle, then frees the 8-byte wrapper only if bit 0 of A_0 is set. It returns
    /// the wrapper address in both cases.
    /// </summary>
    internal static unsafe void* DeleteTransactionWrapper(QBTransactionWrapper* _this, uint A_0)
    {
        FreeTransactionHandle((TransactionHandle*)(_this));
        if (((A_0 & 1) != 0))
        {
            delete((void*)_this, 8ul);
        }
        return _this;
    }

    /// <summary>
    /// Releases only the GCHandle. The wrapper's own memory stays allocated.
    /// </summary>
    internal static unsafe void DisposeTransactionWrapper(QBTransactionWrapper* _this)
    {
        FreeTransactionHandle((TransactionHandle*)(_this));
    }

    /// <summary>
    /// Follows two levels of indirection. _this holds the wrapper address, and ResolveTransaction
    /// reads the GCHandle value stored at that address. IsValidStr is then copied into an unmanaged
    /// string.
    /// </summary>
    internal static unsafe sbyte* GetIsValidText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).IsValidStr);
    }

    /// <summary>
    /// A zero slot means no wrapper was attached. The method then returns "FALSE" without touching
    /// any GCHandle. Otherwise it reads ObjectConstructedStr from the resolved transaction.
    /// </summary>
    internal static unsafe sbyte* GetObjectConstructedText(QBTransaction* _this)
    {
        ulong v1 = ((ulong)(*((long*)_this)));
        if ((v1 == 0))
        {
            return ConvertManagedStringToUnManaged("FALSE");
        }
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)v1).ObjectConstructedStr);
    }

    internal static unsafe void SetTxnTypeText(QBTransaction* _this, sbyte* value)
    {
        // Copies the null-terminated native text into a managed string before assignment. The
        // property therefore does not depend on the caller's buffer staying alive.
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).TxnTypeStr = localValue;
    }

    internal static unsafe sbyte* GetTxnTypeText(QBTransaction* _this)
    {
        // Each getter in this region resolves the managed transaction through the wrapper slot and
        // returns a fresh unmanaged copy of one string property.
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).TxnTypeStr);
    }

    internal static unsafe void SetUniqueIdText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        // Each setter follows the same order: copy the C string, resolve the transaction, assign
        // one property.
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).QBUniqueID = localValue;
    }

    internal static unsafe sbyte* GetUniqueIdText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).QBUniqueID);
    }

    internal static unsafe void SetReferenceNumberText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).ReferenceNumber = localValue;
    }

    internal static unsafe sbyte* GetReferenceNumberText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).ReferenceNumber);
    }

    internal static unsafe void SetFullNameText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).FullName = localValue;
    }

    internal static unsafe sbyte* GetFullNameText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).FullName);
    }

    internal static unsafe void SetNotesText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).Notes = localValue;
    }

    internal static unsafe sbyte* GetNotesText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).Notes);
    }

    internal static unsafe void SetAmountText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).Amount = localValue;
    }

    internal static unsafe sbyte* GetAmountText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).Amount);
    }

    internal static unsafe void SetBalanceRemainingText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).BalanceRemaining = localValue;
    }

    internal static unsafe sbyte* GetBalanceRemainingText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).BalanceRemaining);
    }

    internal static unsafe void SetContactText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).Contact = localValue;
    }

    internal static unsafe sbyte* GetContactText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).Contact);
    }

    internal static unsafe void SetTxnDateText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).TxnDateStr = localValue;
    }

    internal static unsafe sbyte* GetTxnDateText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).TxnDateStr);
    }

    internal static unsafe void SetDueDateText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).DueDateStr = localValue;
    }

    internal static unsafe sbyte* GetDueDateText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).DueDateStr);
    }

    internal static unsafe void SetPaidText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).PaidStr = localValue;
    }

    internal static unsafe sbyte* GetPaidText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).PaidStr);
    }

    internal static unsafe void SetMemoText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).MemoString = localValue;
    }

    internal static unsafe sbyte* GetMemoText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).MemoString);
    }

    internal static unsafe void SetQtyBuiltText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).QtyBuiltString = localValue;
    }

    internal static unsafe sbyte* GetQtyBuiltText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).QtyBuiltString);
    }

    internal static unsafe void SetAccountNameText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).AccountName = localValue;
    }

    internal static unsafe sbyte* GetAccountNameText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).AccountName);
    }

    internal static unsafe void SetAccountToText(QBTransaction* _this, sbyte* value)
    {
        string localValue = new string(value);
        ResolveTransaction((TransactionHandle*)(*((long*)_this))).AccountTo = localValue;
    }

    internal static unsafe sbyte* GetAccountToText(QBTransaction* _this)
    {
        return ConvertManagedStringToUnManaged(ResolveTransaction((TransactionHandle*)(*((long*)_this))).AccountTo);
    }

    /// <summary>
    /// Strong type conversion from <c>TransactionHandle</c> to <c>QBCalendar::Model::QBTransaction</c>.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static unsafe QBCalendar.Model.QBTransaction ResolveTransaction(TransactionHandle* _x_)
    {
        // Reads the 8-byte handle value and converts it to a GCHandle. It then casts Target to
        // QBTransaction. A zeroed slot, as FreeTransactionHandle leaves it, makes the
        // IntPtr-to-GCHandle conversion throw. A target of another type makes the cast throw.
        return (QBCalendar.Model.QBTransaction)((System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_x_))).Target;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static unsafe TransactionHandle* StoreTransaction(TransactionHandle* _this, QBCalendar.Model.QBTransaction t)
    {
        // GCHandle is a struct, but setting Target on this local copy updates the shared runtime
        // handle entry. Every later Resolve through the same slot sees t.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_this));
        handle.Target = t;
        return _this;
    }

    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeTransactionHandle(TransactionHandle* _this)
    {
        ((System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_this))).Free();
        *((long*)_this) = 0;
    }

    [global::System.Security.SecuritySafeCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe TransactionHandle* AllocTransactionHandle(TransactionHandle* ptr)
    {
        // Allocates a handle with a null target, so Resolve returns null until StoreTransaction
        // sets an object. The handle value is written into the caller's 8-byte slot.
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *((long*)ptr) = ((long)(handle));
        return ptr;
    }

    #endregion
    #region SetUp

    /// <summary>
    /// Assignment of an empty view-model handle; returns param1 and ignores param2.
    /// </summary>
    internal static unsafe QuickSetupTasksViewModel* AssignQuickSetupTasks(QuickSetupTasksViewModel* param1, QuickSetupTasksViewModel* param2)
    {
        return param1;
    }

    internal static unsafe QuickSetupTasksViewModel* ForwardQuickSetupTasks(QuickSetupTasksViewModel* handle)
    {
        return handle;
    }

    /// <summary>
    /// Nothing is held, so there is nothing to release.
    /// </summary>
    internal static unsafe void ReleaseQuickSetupTasks(QuickSetupTasksViewModel* handle)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShouldShowWarning(QuickSetupTasksViewModel* _this)
    {
        // Ignores _this and reads showWarn from the QuickSetupViewModel singleton. The U1
        // attribute marshals the result as a single byte.
        QuickSetupViewModel quickSetupTaskViewModel = QuickSetupViewModel.Instance;
        return quickSetupTaskViewModel.showWarn;
    }

    /// <summary>
    /// Window handle assignment that returns the left operand unchanged.
    /// </summary>
    internal static unsafe QuickSetupWindow* AssignQuickSetupWindow(QuickSetupWindow* param1, QuickSetupWindow* param2)
    {
        return param1;
    }

    internal static unsafe QuickSetupWindow* ForwardQuickSetupWindowAssign(QuickSetupWindow* param1, QuickSetupWindow* param2)
    {
        return param1;
    }

    internal static unsafe QuickSetupWindow* GetQuickSetupWindow(QuickSetupWindow* handle)
    {
        return handle;
    }

    /// <summary>
    /// Builds an ESIMainUserControl from the parent handle and places it at the given position and
    /// size. It makes the native parent the dialog's owner through WindowInteropHelper, so the
    /// dialog stays above that window. ShowDialog blocks until the dialog closes. The return value
    /// is the parent handle, not the dialog's.
    /// </summary>
    internal static unsafe HWND__* ShowEsiDialog(HWND__* parent, int x, int y, int width, int height)
    {
        IntPtr windowHandle = new IntPtr((void*)parent);
        ESIMainUserControl window = new ESIMainUserControl(windowHandle, @"false");
        window.Left = x;
        window.Top = y;
        window.Width = width;
        window.Height = height;
        WindowInteropHelper helper = new WindowInteropHelper(window);
        IntPtr hndl = new IntPtr((void*)parent);
        helper.Owner = hndl;
        window.ShowDialog();
        return parent;
    }

    /// <summary>
    /// Returns the value of the cachedWindowHandle field without changing it.
    /// </summary>
    internal static unsafe HWND__* GetCachedWindowHandle()
    {
        return cachedWindowHandle;
    }

    #endregion

    #region RealmMgmtManaged.cfg

    /// <summary>
    /// Passes the character count from RealmMgmtManaged.Helper straight through.
    /// </summary>
    internal static int CountFlagCharacters()
    {
        return RealmMgmtManaged.Helper.GetFlagCharacterCount();
    }

    /// <summary>
    /// Strong type conversion from <c>ReLoginWindowHandle</c> to <c>RealmMgmtManaged::window::ReLoginROAV2Window</c>.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static unsafe RealmMgmtManaged.window.ReLoginROAV2Window ResolveReLoginWindow(ReLoginWindowHandle* _x_)
    {
        // Resolves the GCHandle stored in the slot and casts its Target to ReLoginROAV2Window.
        // This has the same zero-slot and wrong-type failures as ResolveTransaction.
        return (RealmMgmtManaged.window.ReLoginROAV2Window)((System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_x_))).Target;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static unsafe ReLoginWindowHandle* StoreReLoginWindow(ReLoginWindowHandle* _this, RealmMgmtManaged.window.ReLoginROAV2Window t)
    {
        // Rebinds the existing handle entry to t. The slot's integer value does not change.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_this));
        handle.Target = t;
        return _this;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static unsafe void FreeReLoginWindowHandle(ReLoginWindowHandle* _this)
    {
        ((System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_this))).Free();
        *((long*)_this) = 0;
    }

    /// <summary>
    /// Strong type conversion from <c>RealmMgmtManaged::window::ReLoginROAV2Window</c> to <c>ReLoginWindowHandle</c>.
    /// </summary>
    internal static unsafe ReLoginWindowHandle* AllocReLoginWindowHandle(ReLoginWindowHandle* ptr, RealmMgmtManaged.window.ReLoginROAV2Window t)
    {
        // Unlike AllocTransactionHandle, allocates the handle already pointing at t, so no
        // separate Store call is needed before the first Resolve.
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *((long*)ptr) = ((long)(handle));
        return ptr;
    }

    /// <summary>
    /// Strong type conversion from <c>PrerOaroaWindowHandle</c> to <c>RealmMgmtManaged::window::PREROAROAWindow</c>.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static unsafe RealmMgmtManaged.window.PREROAROAWindow ResolvePrerOaroaWindow(PrerOaroaWindowHandle* _x_)
    {
        // Casts the handle target to PREROAROAWindow. ReadPrerOaroaWindow has an identical body.
        return (RealmMgmtManaged.window.PREROAROAWindow)((System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_x_))).Target;
    }

    /// <summary>
    /// Strong type conversion from <c>PrerOaroaWindowHandle</c> to <c>RealmMgmtManaged::window::PREROAROAWindow</c>.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static unsafe RealmMgmtManaged.window.PREROAROAWindow ReadPrerOaroaWindow(PrerOaroaWindowHandle* _x_)
    {
        // Same lookup as ResolvePrerOaroaWindow.
        return (RealmMgmtManaged.window.PREROAROAWindow)((System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_x_))).Target;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static unsafe PrerOaroaWindowHandle* StorePrerOaroaWindow(PrerOaroaWindowHandle* _this, RealmMgmtManaged.window.PREROAROAWindow t)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_this));
        handle.Target = t;
        return _this;
    }

    /// <summary>
    /// Frees the handle entry and then zeros the slot. Any later Resolve then fails on the
    /// conversion instead of reading a freed handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static unsafe void FreePrerOaroaWindowHandle(PrerOaroaWindowHandle* _this)
    {
        ((System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*(long*)_this))).Free();
        *((long*)_this) = 0;
    }

    /// <summary>
    /// Strong type conversion from <c>RealmMgmtManaged::window::PREROAROAWindow</c> to <c>PrerOaroaWindowHandle</c>.
    /// </summary>
    internal static unsafe PrerOaroaWindowHandle* AllocPrerOaroaWindowHandle(PrerOaroaWindowHandle* ptr, RealmMgmtManaged.window.PREROAROAWindow t)
    {
        // Allocates a handle targeting t and writes its value into the caller's 8-byte slot.
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *((long*)ptr) = ((long)(handle));
        return ptr;
    }

    #endregion

    #region ReceivePaymentActPaaf

    /// <summary>
    /// The window struct's first 8 bytes hold the native window handle, and this returns them as an
    /// HWND pointer.
    /// </summary>
    internal static unsafe HWND__* GetReceivePaymentHandle(ReceivePaymentWindow* _this)
    {
        return (HWND__*)(*((long*)_this));
    }

    /// <summary>
    /// Copies the 8-byte handle field from param2 into _this. Both structs then refer to the same
    /// native window.
    /// </summary>
    internal static unsafe ReceivePaymentWindow* AssignReceivePaymentWindow(ReceivePaymentWindow* _this, ReceivePaymentWindow* param2)
    {
        *((long*)_this) = *((long*)param2);
        return _this;
    }

    internal static unsafe ReceivePaymentWindow* ForwardReceivePaymentWindow(ReceivePaymentWindow* handle)
    {
        return handle;
    }

    /// <summary>
    /// Writes the shared static runningFlag that IsRunningFlag reads. The U1 attribute makes the
    /// bool cross as one byte.
    /// </summary>
    internal static void SetRunningFlag2([MarshalAs(UnmanagedType.U1)] bool isRunning)
    {
        runningFlag = isRunning;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsRunningFlag()
    {
        return runningFlag;
    }

    /// <summary>
    /// Matches the HwndSource hook signature. When msg equals the id from
    /// GetPaafWindowHapIdMessage, it copies the reply's 16 UTF-16 characters (32 bytes) into the
    /// buffer at lParam. Nothing past those characters is written. handled is never set and the
    /// result is zero, so other handlers still see the message.
    /// </summary>
    internal static IntPtr HandlePaafMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == GetPaafWindowHapIdMessage())
        {
            string reply = "HAP_PMTS_TURN_ON";
            Marshal.Copy(reply.ToCharArray(), 0, lParam, reply.Length);
        }
        return IntPtr.Zero;
    }

    internal static unsafe ReceivePaymentWindowViewModel* ForwardReceivePaymentViewModel(ReceivePaymentWindowViewModel* handle)
    {
        return handle;
    }

    internal static unsafe void ReleaseReceivePaymentViewModel(ReceivePaymentWindowViewModel* param1)
    {
    }

    /// <summary>
    /// Looks up the PAAFExperienceViewModel singleton. If it exists, the method reads the wrapper
    /// pointer from the bank account's first 8 bytes and resolves it as a bank-account handle. It
    /// then adds the managed account. With no instance, the call has no effect.
    /// </summary>
    internal static unsafe void AddBankAccountToExperience(ReceivePaymentWindowViewModel* _this, QBBankAccount* pQBQBBankAccount)
    {
        ReceivePaymentActPaaf.ViewModel.PAAFExperienceViewModel window;
        window = ReceivePaymentActPaaf.ViewModel.PAAFExperienceViewModel.Instance;
        if ((object)window != null)
        {
            QBBankAccountWrapper* QBBankAccountHandle = (QBBankAccountWrapper*)(*((long*)pQBQBBankAccount));
            window.AddQBBankAccount(GetBankAccountFromHandle((BankAccountHandle*)QBBankAccountHandle));
        }
    }

    /// <summary>
    /// Copies the native user-type text into the singleton only when an instance exists.
    /// </summary>
    internal static unsafe void SetExperienceUserType(ReceivePaymentWindowViewModel* _this, sbyte* userType)
    {
        ReceivePaymentActPaaf.ViewModel.PAAFExperienceViewModel window;
        window = ReceivePaymentActPaaf.ViewModel.PAAFExperienceViewModel.Instance;
        if ((object)window != null)
        {
            window.UserType = new string(userType);
        }
    }

    /// <summary>
    /// Unlike SetExperienceUserType, has no null check on Instance, so it depends on the singleton
    /// already existing.
    /// </summary>
    internal static unsafe void SetExperienceAdrContent(ReceivePaymentWindowViewModel* _this, sbyte* industryTypes)
    {
        ReceivePaymentActPaaf.ViewModel.PAAFExperienceViewModel.Instance.ADRContent = new string(industryTypes);
    }

    /// <summary>
    /// Assigns the copied payment-access text to the singleton, with no null check on Instance.
    /// </summary>
    internal static unsafe void SetExperiencePaymentAccessCode(ReceivePaymentWindowViewModel* _this, sbyte* paymentAccessInfo)
    {
        ReceivePaymentActPaaf.ViewModel.PAAFExperienceViewModel.Instance.PaymentAccessCode = new string(paymentAccessInfo);
    }

    /// <summary>
    /// Reads the events wrapper from the slot. If it is non-null, the method frees its GCHandle and
    /// deletes the 8-byte wrapper, in the same order as ReleaseTransactionWrapper.
    /// </summary>
    internal static unsafe void ReleaseReceivePaymentEventsWrapper(ReceivePaymentActPaafEventWrapper* _this)
    {
        ReceivePaymentActPaafEventsWrapper* __this = ((ReceivePaymentActPaafEventsWrapper*)(*((long*)_this)));
        if (__this != null)
        {
            FreeReceivePaymentEventsHandle(((ReceivePaymentEventsHandle*)(__this)));
            delete((void*)__this, 8ul);
        }
    }

    /// <summary>
    /// Always frees the handle. The wrapper memory is freed only when bit 0 of A_0 is set, and the
    /// address is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteReceivePaymentEventsWrapper(ReceivePaymentActPaafEventsWrapper* _this, uint A_0)
    {
        FreeReceivePaymentEventsHandle(((ReceivePaymentEventsHandle*)(_this)));
        if (((A_0 & 1) != 0))
        {
            delete((void*)_this, 8ul);
        }
        return _this;
    }

    /// <summary>
    /// Releases just the GCHandle and leaves the wrapper allocation in place.
    /// </summary>
    internal static unsafe void DisposeReceivePaymentEventsWrapper(ReceivePaymentActPaafEventsWrapper* _this)
    {
        FreeReceivePaymentEventsHandle(((ReceivePaymentEventsHandle*)(_this)));
    }

    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ReceivePaymentEventsHandle* StoreReceivePaymentEvents(ReceivePaymentEventsHandle* _this, ReceivePaymentActPaafEvents t)
    {
        // Points the existing handle entry at the events object t. The stored integer stays the
        // same.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*((long*)_this)));
        handle.Target = t;
        return _this;
    }

    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeReceivePaymentEventsHandle(ReceivePaymentEventsHandle* _this)
    {
        ((System.Runtime.InteropServices.GCHandle)((System.IntPtr)(*((long*)_this)))).Free();
        *((long*)_this) = 0;
    }

    #endregion
}
#pragma warning restore CS1591
