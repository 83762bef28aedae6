/*
 * Connects pointer-based wrapper objects to managed vendor, threshold, account, list and event
 * objects. Each wrapper keeps, in its first slot, the integer value of a GCHandle whose Target is
 * the managed object. Alloc*Handle puts an empty handle in that slot, and Set*Entity gives it a
 * target. The getters and setters read the slot, turn it back into a GCHandle and read or write a
 * property of Target, while Free*Handle frees the handle and zeroes the slot. So the required
 * order is alloc, set, use, then free once; the Release and Destroy methods free before deleting
 * wrapper memory, and the view-model helpers forward deletes and reloads to QB1099EntityFactory.
 */
using QB1099Wizard.DataAccess;
using QB1099Wizard.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Security;
using System.Windows;

internal partial class Module1
{
	/// <summary>
	/// Frees the vendor's GCHandle, then deletes the wrapper memory only when bit 0 of A_0 is set.
	/// With A_0 = 1 the handle is freed and the memory deleted; with A_0 = 0 or 2 only the handle
	/// is freed and the memory stays with the caller. e is returned either way, even when it no
	/// longer points at live memory.
	/// </summary>
	internal static unsafe void* DestroyVendorWrapper(QB1099VendorWrapper* e, uint A_0)
	{
		// The wrapper pointer itself is used as the handle slot, so the wrapper's first field must
		// hold the handle value.
		FreeVendorHandle((Qb1099VendorHandle*)e);
		if ((A_0 & 1u) != 0u)
		{
			delete((void*)e, 8uL);
		}
		return (void*)e;
	}
	/// <summary>
	/// Frees only the managed handle and zeroes its slot; the wrapper memory is left to whoever
	/// owns it.
	/// </summary>
	internal static unsafe void ReleaseVendorWrapper(QB1099VendorWrapper* e)
	{
		FreeVendorHandle((Qb1099VendorHandle*)e);
	}
	/// <summary>
	/// A QB1099Vendor holds its wrapper's address in its first slot, and that wrapper holds the
	/// handle value in its own first slot, so two reads reach the QBVendorEntity. If no entity was
	/// set on the handle, Target is null and this property write throws NullReferenceException.
	/// </summary>
	internal static unsafe void SetVendorId(QB1099Vendor* e, int Id)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).ID = Id;
	}
	internal static unsafe int GetVendorId(QB1099Vendor* e)
	{
		return GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).ID;
	}
	/// <summary>
	/// new string(char*) copies characters up to the first null terminator, and a null pointer
	/// yields an empty string rather than null. Every char* setter in this file follows that rule.
	/// </summary>
	internal static unsafe void SetVendorName(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Name = new string(value);
	}
	/// <summary>
	/// The property is handed to gss and its char* result is returned as is; every string getter
	/// here returns whatever gss yields for its property.
	/// </summary>
	internal static unsafe char* GetVendorName(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Name);
	}
	internal static unsafe void SetVendorTaxId(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).TaxID = new string(value);
	}
	internal static unsafe char* GetVendorTaxId(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).TaxID);
	}
	/// <summary>
	/// MarshalAs U1 exchanges the bool as a single byte with native callers.
	/// </summary>
	internal static unsafe void SetVendorIsActive(QB1099Vendor* e, [MarshalAs(UnmanagedType.U1)] bool isActive)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).IsActive = isActive;
	}
	/// <summary>
	/// Writes the IsVendorPaid property; the entity's other fields are not touched.
	/// </summary>
	internal static unsafe void SetVendorIsPaid(QB1099Vendor* e, [MarshalAs(UnmanagedType.U1)] bool isPaid)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).IsVendorPaid = isPaid;
	}
	internal static unsafe void SetVendorCompanyName(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).CompanyName = new string(value);
	}
	internal static unsafe char* GetVendorCompanyName(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).CompanyName);
	}
	internal static unsafe void SetVendorSalutation(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Salutation = new string(value);
	}
	internal static unsafe char* GetVendorSalutation(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Salutation);
	}
	internal static unsafe void SetVendorFirstName(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).FirstName = new string(value);
	}
	internal static unsafe char* GetVendorFirstName(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).FirstName);
	}
	internal static unsafe void SetVendorMiddleName(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).MiddleName = new string(value);
	}
	internal static unsafe char* GetVendorMiddleName(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).MiddleName);
	}
	internal static unsafe void SetVendorLastName(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).LastName = new string(value);
	}
	internal static unsafe char* GetVendorLastName(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).LastName);
	}
	internal static unsafe void SetVendorAddress1(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address1 = new string(value);
	}
	internal static unsafe char* GetVendorAddress1(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address1);
	}
	internal static unsafe void SetVendorAddress2(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address2 = new string(value);
	}
	internal static unsafe char* GetVendorAddress2(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address2);
	}
	internal static unsafe void SetVendorAddress3(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address3 = new string(value);
	}
	internal static unsafe char* GetVendorAddress3(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address3);
	}
	internal static unsafe void SetVendorAddress4(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address4 = new string(value);
	}
	internal static unsafe char* GetVendorAddress4(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address4);
	}
	internal static unsafe void SetVendorAddress5(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address5 = new string(value);
	}
	internal static unsafe char* GetVendorAddress5(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Address5);
	}
	internal static unsafe void SetVendorState(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).State = new string(value);
	}
	internal static unsafe char* GetVendorState(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).State);
	}
	internal static unsafe void SetVendorPostalCode(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).PostalCode = new string(value);
	}
	internal static unsafe char* GetVendorPostalCode(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).PostalCode);
	}
	internal static unsafe void SetVendorCity(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).City = new string(value);
	}
	internal static unsafe char* GetVendorCity(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).City);
	}
	internal static unsafe void SetVendorPhone(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Phone = new string(value);
	}
	internal static unsafe char* GetVendorPhone(QB1099Vendor* e)
	{
		return gss(GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).Phone);
	}
	/// <summary>
	/// Only a setter for ListID appears here; the value is copied into a new managed string like
	/// the other setters.
	/// </summary>
	internal static unsafe void SetVendorListId(QB1099Vendor* e, char* value)
	{
		GetVendorEntity((Qb1099VendorHandle*)(*(long*)e)).ListID = new string(value);
	}
	/// <summary>
	/// Stores the wrapper address in e's first slot and returns e so the call can be chained. An
	/// address already in the slot is overwritten, and the wrapper it pointed to is not released by
	/// this call.
	/// </summary>
	internal static unsafe QB1099Threshold* AttachThreshold(QB1099Threshold* e, QB1099ThresholdWrapper* pItem)
	{
		*(long*)e = (long)pItem;
		return e;
	}
	internal static unsafe void ReleaseThreshold(QB1099Threshold* e)
	{
		// A zero slot means nothing was attached, and the null check then skips both the free and
		// the delete.
		QB1099ThresholdWrapper* pQB1099ThresholdWrapperNonZero = (QB1099ThresholdWrapper*)(*(long*)e);
		if (pQB1099ThresholdWrapperNonZero != null)
		{
			// The handle is freed before the delete because the handle value lives inside the
			// wrapper memory that is about to be deleted. The slot in e keeps the old address
			// afterwards, so later calls through e need a new AttachThreshold first.
			FreeThresholdHandle((ThresholdHandle*)pQB1099ThresholdWrapperNonZero);
			delete((void*)pQB1099ThresholdWrapperNonZero, 8uL);
		}
	}
	/// <summary>
	/// Same shape as DestroyVendorWrapper: the handle is always freed, and the memory is deleted
	/// only when bit 0 of A_0 is 1.
	/// </summary>
	internal static unsafe void* DestroyThresholdWrapper(QB1099ThresholdWrapper* e, uint A_0)
	{
		FreeThresholdHandle((ThresholdHandle*)e);
		if ((A_0 & 1u) != 0u)
		{
			delete((void*)e, 8uL);
		}
		return (void*)e;
	}
	internal static unsafe void ReleaseThresholdWrapper(QB1099ThresholdWrapper* e)
	{
		FreeThresholdHandle((ThresholdHandle*)e);
	}
	internal static unsafe void SetThresholdBox(QB1099Threshold* e, char* value)
	{
		GetThresholdEntity((ThresholdHandle*)(*(long*)e)).Box = new string(value);
	}
	internal static unsafe char* GetThresholdBox(QB1099Threshold* e)
	{
		return gss(GetThresholdEntity((ThresholdHandle*)(*(long*)e)).Box);
	}
	/// <summary>
	/// The amount is stored as a double exactly as given; nothing here checks its range or sign.
	/// </summary>
	internal static unsafe void SetThresholdAmount(QB1099Threshold* e, double threshold)
	{
		GetThresholdEntity((ThresholdHandle*)(*(long*)e)).Threshold = threshold;
	}
	internal static unsafe double GetThresholdAmount(QB1099Threshold* e)
	{
		return GetThresholdEntity((ThresholdHandle*)(*(long*)e)).Threshold;
	}
	/// <summary>
	/// The form type is an int passed straight to the entity; its meaning is left to the entity's
	/// users.
	/// </summary>
	internal static unsafe void SetThresholdFormType(QB1099Threshold* e, int formType)
	{
		GetThresholdEntity((ThresholdHandle*)(*(long*)e)).FormType = formType;
	}
	internal static unsafe int GetThresholdFormType(QB1099Threshold* e)
	{
		return GetThresholdEntity((ThresholdHandle*)(*(long*)e)).FormType;
	}
	/// <summary>
	/// Same as AttachThreshold: stores the wrapper address without releasing any earlier one.
	/// </summary>
	internal static unsafe QB1099Account* AttachAccount(QB1099Account* e, QB1099AccountWrapper* pItem)
	{
		*(long*)e = (long)pItem;
		return e;
	}
	/// <summary>
	/// The null check makes this a no-op for an unattached account. Otherwise the handle is freed
	/// first and the wrapper deleted second, and the slot in e is not cleared.
	/// </summary>
	internal static unsafe void ReleaseAccount(QB1099Account* e)
	{
		QB1099AccountWrapper* pQB1099AccountWrapperNonZero = (QB1099AccountWrapper*)(*(long*)e);
		if (pQB1099AccountWrapperNonZero != null)
		{
			FreeAccountHandle((AccountHandle*)pQB1099AccountWrapperNonZero);
			delete((void*)pQB1099AccountWrapperNonZero, 8uL);
		}
	}
	internal static unsafe void* DestroyAccountWrapper(QB1099AccountWrapper* e, uint A_0)
	{
		FreeAccountHandle((AccountHandle*)e);
		if ((A_0 & 1u) != 0u)
		{
			delete((void*)e, 8uL);
		}
		return (void*)e;
	}
	internal static unsafe void ReleaseAccountWrapper(QB1099AccountWrapper* e)
	{
		FreeAccountHandle((AccountHandle*)e);
	}
	/// <summary>
	/// Account accessors use the same two-step dereference as the vendor ones, pointer to wrapper
	/// to handle, and need a target set through SetAccountEntity.
	/// </summary>
	internal static unsafe void SetAccountId(QB1099Account* e, int Id)
	{
		GetAccountEntity((AccountHandle*)(*(long*)e)).Id = Id;
	}
	internal static unsafe int GetAccountId(QB1099Account* e)
	{
		return GetAccountEntity((AccountHandle*)(*(long*)e)).Id;
	}
	internal static unsafe void SetAccountBox(QB1099Account* e, char* value)
	{
		GetAccountEntity((AccountHandle*)(*(long*)e)).Box = new string(value);
	}
	internal static unsafe char* GetAccountBox(QB1099Account* e)
	{
		return gss(GetAccountEntity((AccountHandle*)(*(long*)e)).Box);
	}
	/// <summary>
	/// The name is stored in the entity's Account property, not in AccountDisplayName.
	/// </summary>
	internal static unsafe void SetAccountName(QB1099Account* e, char* value)
	{
		GetAccountEntity((AccountHandle*)(*(long*)e)).Account = new string(value);
	}
	internal static unsafe char* GetAccountName(QB1099Account* e)
	{
		return gss(GetAccountEntity((AccountHandle*)(*(long*)e)).Account);
	}
	internal static unsafe void SetAccountNumber(QB1099Account* e, char* value)
	{
		GetAccountEntity((AccountHandle*)(*(long*)e)).AccountNumber = new string(value);
	}
	internal static unsafe char* GetAccountNumber(QB1099Account* e)
	{
		return gss(GetAccountEntity((AccountHandle*)(*(long*)e)).AccountNumber);
	}
	internal static unsafe void SetAccountType(QB1099Account* e, char* value)
	{
		GetAccountEntity((AccountHandle*)(*(long*)e)).AccountType = new string(value);
	}
	internal static unsafe char* GetAccountType(QB1099Account* e)
	{
		return gss(GetAccountEntity((AccountHandle*)(*(long*)e)).AccountType);
	}
	internal static unsafe void SetAccountTooltip(QB1099Account* e, char* value)
	{
		GetAccountEntity((AccountHandle*)(*(long*)e)).AccountTooltip = new string(value);
	}
	internal static unsafe char* GetAccountTooltip(QB1099Account* e)
	{
		return gss(GetAccountEntity((AccountHandle*)(*(long*)e)).AccountTooltip);
	}
	internal static unsafe void SetAccountDisplayName(QB1099Account* e, char* value)
	{
		GetAccountEntity((AccountHandle*)(*(long*)e)).AccountDisplayName = new string(value);
	}
	internal static unsafe char* GetAccountDisplayName(QB1099Account* e)
	{
		return gss(GetAccountEntity((AccountHandle*)(*(long*)e)).AccountDisplayName);
	}
	/// <summary>
	/// Reads the slot as a 64-bit value and rebuilds the GCHandle through the explicit IntPtr
	/// conversion. A zeroed slot (after FreeAccountHandle) makes that conversion throw
	/// InvalidOperationException. A target of another type makes the cast throw
	/// InvalidCastException, while a null target is returned as null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe QBAccountEntity GetAccountEntity(AccountHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (QBAccountEntity)handle.Target;
	}
	/// <summary>
	/// Changes the target of the existing handle rather than allocating a new one. The slot value
	/// stays the same, so every wrapper sharing this handle value now sees t.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe AccountHandle* SetAccountEntity(AccountHandle* e, QBAccountEntity t)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return e;
	}
	/// <summary>
	/// Frees the GCHandle, so the entity is no longer kept alive by it, then zeroes the slot. A
	/// second call finds zero and the IntPtr-to-GCHandle conversion throws, so each handle must be
	/// freed exactly once.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeAccountHandle(AccountHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// GCHandle.Alloc(null) creates a Normal handle with no target, and its value is written into
	/// the slot. Until SetAccountEntity runs, the getters see a null entity. A handle already in
	/// the slot is overwritten, not freed.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe AccountHandle* AllocAccountHandle(AccountHandle* e)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)e = (long)value.ToPointer();
		return e;
	}
	/// <summary>
	/// Same read as GetAccountEntity, but the target must be a QBThresholdEntity.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe QBThresholdEntity GetThresholdEntity(ThresholdHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (QBThresholdEntity)handle.Target;
	}
	/// <summary>
	/// Retargets the threshold handle in place, exactly as SetAccountEntity does.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ThresholdHandle* SetThresholdEntity(ThresholdHandle* e, QBThresholdEntity t)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return e;
	}
	/// <summary>
	/// Frees and zeroes the threshold handle slot; calling it again on the same slot throws.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeThresholdHandle(ThresholdHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// Allocates an empty threshold handle; a later SetThresholdEntity must give it a target before
	/// the Box, Amount or FormType accessors are used.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ThresholdHandle* AllocThresholdHandle(ThresholdHandle* e)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)e = (long)value.ToPointer();
		return e;
	}
	/// <summary>
	/// Vendor handles carry QBVendorEntity targets. The select-vendor handles below carry
	/// QBSelect1099VendorEntity instead, and mixing the two makes the cast throw
	/// InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe QBVendorEntity GetVendorEntity(Qb1099VendorHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (QBVendorEntity)handle.Target;
	}
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe Qb1099VendorHandle* SetVendorEntity(Qb1099VendorHandle* e, QBVendorEntity t)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return e;
	}
	/// <summary>
	/// Frees the vendor handle and zeroes its slot, so DestroyVendorWrapper and
	/// ReleaseVendorWrapper must not both run on the same wrapper.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeVendorHandle(Qb1099VendorHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// Allocates an empty vendor handle and stores its value in the slot, overwriting anything
	/// already there.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe Qb1099VendorHandle* AllocVendorHandle(Qb1099VendorHandle* e)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)e = (long)value.ToPointer();
		return e;
	}
	/// <summary>
	/// Reads a QbVendorHandle whose target must be a QBSelect1099VendorEntity.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe QBSelect1099VendorEntity GetSelectVendorEntity(QbVendorHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (QBSelect1099VendorEntity)handle.Target;
	}
	/// <summary>
	/// Retargets a select-vendor handle in place.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe QbVendorHandle* SetSelectVendorEntity(QbVendorHandle* e, QBSelect1099VendorEntity t)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return e;
	}
	/// <summary>
	/// Frees and zeroes a select-vendor handle; a repeated call throws.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeSelectVendorHandle(QbVendorHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// Allocates an empty select-vendor handle with a null target.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe QbVendorHandle* AllocSelectVendorHandle(QbVendorHandle* e)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)e = (long)value.ToPointer();
		return e;
	}
	/// <summary>
	/// The collection Attach methods each store the wrapper address in e's first slot and return e.
	/// None of them releases a wrapper that was attached before.
	/// </summary>
	internal static unsafe QBVendorCollection* AttachVendorCollection(QBVendorCollection* e, QBVendorCollectionWrapper* pWrapper)
	{
		*(long*)e = (long)pWrapper;
		return e;
	}
	internal static unsafe QB1099VendorCollection* AttachVendor1099Collection(QB1099VendorCollection* e, QB1099VendorCollectionWrapper* pWrapper)
	{
		*(long*)e = (long)pWrapper;
		return e;
	}
	internal static unsafe QB1099ThresholdCollection* AttachThresholdCollection(QB1099ThresholdCollection* e, QB1099ThresholdCollectionWrapper* pWrapper)
	{
		*(long*)e = (long)pWrapper;
		return e;
	}
	internal static unsafe QB1099AccountCollection* AttachAccount1099Collection(QB1099AccountCollection* e, QB1099AccountCollectionWrapper* pWrapper)
	{
		*(long*)e = (long)pWrapper;
		return e;
	}
	/// <summary>
	/// QBAccountCollection is attached to a QB1099AccountCollectionWrapper, so both account
	/// collection kinds reach their list through the same AccountListHandle layout.
	/// </summary>
	internal static unsafe QBAccountCollection* AttachAccountCollection(QBAccountCollection* e, QB1099AccountCollectionWrapper* pWrapper)
	{
		*(long*)e = (long)pWrapper;
		return e;
	}
	/// <summary>
	/// The slot is read as unsigned, and zero means nothing is attached, so the call does nothing.
	/// Otherwise it frees the list handle, deletes the wrapper and zeroes the slot, which makes a
	/// repeated call a no-op.
	/// </summary>
	internal static unsafe void ReleaseVendorCollection(QBVendorCollection* e)
	{
		ulong num = (ulong)(*(long*)e);
		QBVendorCollectionWrapper* ptr;
		if (0uL != num)
		{
			ptr = (QBVendorCollectionWrapper*)num;
			FreeSelectVendorListHandle((SelectVendorListHandle*)ptr);
			delete((void*)ptr, 8uL);
			*(long*)e = 0L;
		}
	}
	internal static unsafe void* DestroyVendorCollectionWrapper(QBVendorCollectionWrapper* e, uint A_0)
	{
		// Always frees the list handle; deletes the memory only when bit 0 of A_0 is set.
		FreeSelectVendorListHandle((SelectVendorListHandle*)e);
		if ((A_0 & 1u) != 0u)
		{
			delete((void*)e, 8uL);
		}
		return (void*)e;
	}
	internal static unsafe void ReleaseVendorCollectionWrapper(QBVendorCollectionWrapper* e)
	{
		FreeSelectVendorListHandle((SelectVendorListHandle*)e);
	}
	/// <summary>
	/// Follows pItem to its wrapper, takes the entity from that wrapper's handle and appends it to
	/// the list held by e's wrapper. List.Add accepts duplicates, so adding vendor A twice gives
	/// Count 2.
	/// </summary>
	internal static unsafe void AddVendorToCollection(QBVendorCollection* e, QBVendor* pItem)
	{
		QBVendorWrapper* ptr = (QBVendorWrapper*)(*(long*)pItem);
		GetSelectVendorList((SelectVendorListHandle*)(*(long*)e)).Add(GetSelectVendorEntityFromHandle((QbVendorHandle*)ptr));
	}
	/// <summary>
	/// List.Contains compares items with the entity type's Equals; the result goes back to native
	/// callers as a one-byte bool.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool VendorCollectionContains(QBVendorCollection* e, QBVendor* pItem)
	{
		QBVendorWrapper* ptr = (QBVendorWrapper*)(*(long*)pItem);
		return GetSelectVendorList((SelectVendorListHandle*)(*(long*)e)).Contains(GetSelectVendorEntityFromHandle((QbVendorHandle*)ptr));
	}
	/// <summary>
	/// Returns the list's Count; an unattached collection (zero slot) makes the handle conversion
	/// throw.
	/// </summary>
	internal static unsafe int GetVendorCollectionCount(QBVendorCollection* e)
	{
		return GetSelectVendorList((SelectVendorListHandle*)(*(long*)e)).Count;
	}
	/// <summary>
	/// Same release steps as ReleaseVendorCollection, applied to the 1099 vendor list handle.
	/// </summary>
	internal static unsafe void ReleaseVendor1099Collection(QB1099VendorCollection* e)
	{
		ulong num = (ulong)(*(long*)e);
		QB1099VendorCollectionWrapper* ptr;
		if (0uL != num)
		{
			ptr = (QB1099VendorCollectionWrapper*)num;
			FreeVendorListHandle((VendorListHandle*)ptr);
			delete((void*)ptr, 8uL);
			*(long*)e = 0L;
		}
	}
	internal static unsafe void* DestroyVendor1099CollectionWrapper(QB1099VendorCollectionWrapper* e, uint A_0)
	{
		FreeVendorListHandle((VendorListHandle*)e);
		if ((A_0 & 1u) != 0u)
		{
			delete((void*)e, 8uL);
		}
		return (void*)e;
	}
	internal static unsafe void ReleaseVendor1099CollectionWrapper(QB1099VendorCollectionWrapper* e)
	{
		FreeVendorListHandle((VendorListHandle*)e);
	}
	/// <summary>
	/// Appends the QBVendorEntity behind pItem to the 1099 vendor list; duplicates are kept.
	/// </summary>
	internal static unsafe void AddVendor1099ToCollection(QB1099VendorCollection* e, QB1099Vendor* pItem)
	{
		QB1099VendorWrapper* ptr = (QB1099VendorWrapper*)(*(long*)pItem);
		GetVendorList((VendorListHandle*)(*(long*)e)).Add(GetVendorEntityFromHandle((Qb1099VendorHandle*)ptr));
	}
	/// <summary>
	/// Searches the 1099 vendor list with List.Contains for the entity behind pItem.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Vendor1099CollectionContains(QB1099VendorCollection* e, QB1099Vendor* pItem)
	{
		QB1099VendorWrapper* ptr = (QB1099VendorWrapper*)(*(long*)pItem);
		return GetVendorList((VendorListHandle*)(*(long*)e)).Contains(GetVendorEntityFromHandle((Qb1099VendorHandle*)ptr));
	}
	internal static unsafe int GetVendor1099CollectionCount(QB1099VendorCollection* e)
	{
		return GetVendorList((VendorListHandle*)(*(long*)e)).Count;
	}
	/// <summary>
	/// A zero slot makes this a no-op; otherwise it frees the threshold list handle, deletes the
	/// wrapper and clears the slot.
	/// </summary>
	internal static unsafe void ReleaseThresholdCollection(QB1099ThresholdCollection* e)
	{
		ulong num = (ulong)(*(long*)e);
		QB1099ThresholdCollectionWrapper* ptr;
		if (0uL != num)
		{
			ptr = (QB1099ThresholdCollectionWrapper*)num;
			FreeThresholdListHandle((ThresholdListHandle*)ptr);
			delete((void*)ptr, 8uL);
			*(long*)e = 0L;
		}
	}
	internal static unsafe void* DestroyThresholdCollectionWrapper(QB1099ThresholdCollectionWrapper* e, uint A_0)
	{
		FreeThresholdListHandle((ThresholdListHandle*)e);
		if ((A_0 & 1u) != 0u)
		{
			delete((void*)e, 8uL);
		}
		return (void*)e;
	}
	internal static unsafe void ReleaseThresholdCollectionWrapper(QB1099ThresholdCollectionWrapper* e)
	{
		FreeThresholdListHandle((ThresholdListHandle*)e);
	}
	/// <summary>
	/// Appends the threshold entity behind pItem to the threshold list; duplicates are kept.
	/// </summary>
	internal static unsafe void AddThresholdToCollection(QB1099ThresholdCollection* e, QB1099Threshold* pItem)
	{
		QB1099ThresholdWrapper* ptr = (QB1099ThresholdWrapper*)(*(long*)pItem);
		GetThresholdList((ThresholdListHandle*)(*(long*)e)).Add(GetThresholdEntityFromHandle((ThresholdHandle*)ptr));
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ThresholdCollectionContains(QB1099ThresholdCollection* e, QB1099Threshold* pItem)
	{
		QB1099ThresholdWrapper* ptr = (QB1099ThresholdWrapper*)(*(long*)pItem);
		return GetThresholdList((ThresholdListHandle*)(*(long*)e)).Contains(GetThresholdEntityFromHandle((ThresholdHandle*)ptr));
	}
	internal static unsafe int GetThresholdCollectionCount(QB1099ThresholdCollection* e)
	{
		return GetThresholdList((ThresholdListHandle*)(*(long*)e)).Count;
	}
	/// <summary>
	/// Releases a QB1099AccountCollection: frees the list handle, deletes the wrapper and zeroes
	/// the slot; a zero slot does nothing.
	/// </summary>
	internal static unsafe void ReleaseAccount1099Collection(QB1099AccountCollection* e)
	{
		ulong num = (ulong)(*(long*)e);
		QB1099AccountCollectionWrapper* ptr;
		if (0uL != num)
		{
			ptr = (QB1099AccountCollectionWrapper*)num;
			FreeAccountListHandle((AccountListHandle*)ptr);
			delete((void*)ptr, 8uL);
			*(long*)e = 0L;
		}
	}
	internal static unsafe void* DestroyAccount1099CollectionWrapper(QB1099AccountCollectionWrapper* e, uint A_0)
	{
		FreeAccountListHandle((AccountListHandle*)e);
		if ((A_0 & 1u) != 0u)
		{
			delete((void*)e, 8uL);
		}
		return (void*)e;
	}
	internal static unsafe void ReleaseAccount1099CollectionWrapper(QB1099AccountCollectionWrapper* e)
	{
		FreeAccountListHandle((AccountListHandle*)e);
	}
	/// <summary>
	/// Appends the account entity behind pItem to the list; nothing prevents adding the same
	/// account twice.
	/// </summary>
	internal static unsafe void AddAccount1099ToCollection(QB1099AccountCollection* e, QB1099Account* pItem)
	{
		QB1099AccountWrapper* ptr = (QB1099AccountWrapper*)(*(long*)pItem);
		GetAccountList((AccountListHandle*)(*(long*)e)).Add(GetAccountEntityFromHandle((AccountHandle*)ptr));
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Account1099CollectionContains(QB1099AccountCollection* e, QB1099Account* pItem)
	{
		QB1099AccountWrapper* ptr = (QB1099AccountWrapper*)(*(long*)pItem);
		return GetAccountList((AccountListHandle*)(*(long*)e)).Contains(GetAccountEntityFromHandle((AccountHandle*)ptr));
	}
	internal static unsafe int GetAccount1099CollectionCount(QB1099AccountCollection* e)
	{
		return GetAccountList((AccountListHandle*)(*(long*)e)).Count;
	}
	/// <summary>
	/// Same steps as ReleaseAccount1099Collection, reached through a QBAccountCollection.
	/// </summary>
	internal static unsafe void ReleaseAccountCollection(QBAccountCollection* e)
	{
		ulong num = (ulong)(*(long*)e);
		QB1099AccountCollectionWrapper* ptr;
		if (0uL != num)
		{
			ptr = (QB1099AccountCollectionWrapper*)num;
			FreeAccountListHandle((AccountListHandle*)ptr);
			delete((void*)ptr, 8uL);
			*(long*)e = 0L;
		}
	}
	/// <summary>
	/// Uses the same list and entity accessors as AddAccount1099ToCollection, so both collection
	/// kinds store QBAccountEntity items.
	/// </summary>
	internal static unsafe void AddAccountToCollection(QBAccountCollection* e, QB1099Account* pItem)
	{
		QB1099AccountWrapper* ptr = (QB1099AccountWrapper*)(*(long*)pItem);
		GetAccountList((AccountListHandle*)(*(long*)e)).Add(GetAccountEntityFromHandle((AccountHandle*)ptr));
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AccountCollectionContains(QBAccountCollection* e, QB1099Account* pItem)
	{
		QB1099AccountWrapper* ptr = (QB1099AccountWrapper*)(*(long*)pItem);
		return GetAccountList((AccountListHandle*)(*(long*)e)).Contains(GetAccountEntityFromHandle((AccountHandle*)ptr));
	}
	internal static unsafe int GetAccountCollectionCount(QBAccountCollection* e)
	{
		return GetAccountList((AccountListHandle*)(*(long*)e)).Count;
	}
	/// <summary>
	/// List.Clear removes only the list entries; each entity stays reachable through its own
	/// GCHandle until that handle is freed.
	/// </summary>
	internal static unsafe void ClearAccountCollection(QBAccountCollection* e)
	{
		GetAccountList((AccountListHandle*)(*(long*)e)).Clear();
	}
	/// <summary>
	/// Same body as GetAccountEntity, so either can be used to read an account handle.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe QBAccountEntity GetAccountEntityFromHandle(AccountHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (QBAccountEntity)handle.Target;
	}
	/// <summary>
	/// The list handle's target must be a List&lt;QBAccountEntity&gt;; the collection Add,
	/// Contains, Count and Clear calls all reach the list through this cast.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe List<QBAccountEntity> GetAccountList(AccountListHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (List<QBAccountEntity>)handle.Target;
	}
	/// <summary>
	/// Frees the list handle, so the List itself is no longer kept alive by it, and zeroes the
	/// slot.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeAccountListHandle(AccountListHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// Same body as GetThresholdEntity.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe QBThresholdEntity GetThresholdEntityFromHandle(ThresholdHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (QBThresholdEntity)handle.Target;
	}
	/// <summary>
	/// The target must be a List&lt;QBThresholdEntity&gt;.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe List<QBThresholdEntity> GetThresholdList(ThresholdListHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (List<QBThresholdEntity>)handle.Target;
	}
	/// <summary>
	/// Frees and zeroes the threshold list handle; a second free on the zeroed slot throws.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeThresholdListHandle(ThresholdListHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// Same body as GetVendorEntity; used by the 1099 vendor collection helpers.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe QBVendorEntity GetVendorEntityFromHandle(Qb1099VendorHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (QBVendorEntity)handle.Target;
	}
	/// <summary>
	/// Same body as GetSelectVendorEntity; used by the select-vendor collection helpers.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe QBSelect1099VendorEntity GetSelectVendorEntityFromHandle(QbVendorHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (QBSelect1099VendorEntity)handle.Target;
	}
	/// <summary>
	/// The target must be a List&lt;QBVendorEntity&gt;.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe List<QBVendorEntity> GetVendorList(VendorListHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (List<QBVendorEntity>)handle.Target;
	}
	/// <summary>
	/// Frees and zeroes the vendor list handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeVendorListHandle(VendorListHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// The target must be a List&lt;QBSelect1099VendorEntity&gt;.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe List<QBSelect1099VendorEntity> GetSelectVendorList(SelectVendorListHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		return (List<QBSelect1099VendorEntity>)handle.Target;
	}
	/// <summary>
	/// Frees and zeroes the select-vendor list handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeSelectVendorListHandle(SelectVendorListHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// Returns e unchanged and ignores A_0; nothing is copied between the two view models.
	/// </summary>
	internal static unsafe QB1099ViewModel* PassThroughViewModel(QB1099ViewModel* e, QB1099ViewModel* A_0)
	{
		return e;
	}
	internal static unsafe QB1099ViewModel* GetViewModel(QB1099ViewModel* e)
	{
		return e;
	}
	internal static unsafe void ClearViewModel(QB1099ViewModel* e)
	{
	}
	/// <summary>
	/// Any exception from the refresh call is caught and dropped, including one from a null
	/// Instance or controller, so the caller never sees a failure.
	/// </summary>
	internal static unsafe void NotifyReportRefresh(QB1099ViewModel* e)
	{
		try
		{
			QB1099DataRepository.Instance.QBWizardController.NotifyReportDataRefresh();
		}
		catch (Exception)
		{
		}
	}
	/// <summary>
	/// A null slot skips release. Otherwise the event handle is freed before its wrapper is
	/// deleted, and the slot in e is left holding the old address.
	/// </summary>
	internal static unsafe void ReleaseModelEventWrapper(QB1099ModelEventWrapper* e)
	{
		QB1099ViewModelEventWrapper* pQB1099ViewModelEventWrapperNonZero = (QB1099ViewModelEventWrapper*)(*(long*)e);
		if (pQB1099ViewModelEventWrapperNonZero != null)
		{
			FreeViewModelEventHandle((ViewModelEventHandle*)pQB1099ViewModelEventWrapperNonZero);
			delete((void*)pQB1099ViewModelEventWrapperNonZero, 8uL);
		}
	}
	/// <summary>
	/// Always frees the event handle; deletes the wrapper only when bit 0 of A_0 is set.
	/// </summary>
	internal static unsafe void* DestroyViewModelEventWrapper(QB1099ViewModelEventWrapper* e, uint A_0)
	{
		FreeViewModelEventHandle((ViewModelEventHandle*)e);
		if ((A_0 & 1u) != 0u)
		{
			delete((void*)e, 8uL);
		}
		return (void*)e;
	}
	internal static unsafe void ReleaseViewModelEventWrapper(QB1099ViewModelEventWrapper* e)
	{
		FreeViewModelEventHandle((ViewModelEventHandle*)e);
	}
	/// <summary>
	/// e is not used; recNum is widened to long and passed through unchanged, negative values
	/// included.
	/// </summary>
	internal static unsafe void DeleteVendorRecord(QB1099ViewModel* e, int recNum)
	{
		QB1099EntityFactory.QB1099VendorEntityData.DeleteVendorEntity((long)recNum);
	}
	/// <summary>
	/// Deletes through the select-vendor data set rather than the 1099 vendor data set.
	/// </summary>
	internal static unsafe void DeleteSelectVendorRecord(QB1099ViewModel* e, int recNum)
	{
		QB1099EntityFactory.QB1099SelectVendorEntityData.DeleteQBVendorEntity((long)recNum);
	}
	/// <summary>
	/// Deletes from the 1099 account data; DeleteAccountRecordQB below uses QBAccountEntityData
	/// instead.
	/// </summary>
	internal static unsafe void DeleteAccountRecord(QB1099ViewModel* e, int recNum)
	{
		QB1099EntityFactory.QB1099AccountEntityData.DeleteAccountEntity((long)recNum);
	}
	internal static unsafe void ReloadAccount1099Data(QB1099ViewModel* e)
	{
		// Reloads the 1099 account data; e is ignored.
		QB1099EntityFactory.QB1099AccountEntityData.Reload1099AccountData();
	}
	internal static unsafe void DeleteAccountRecordQB(QB1099ViewModel* e, int recNum)
	{
		QB1099EntityFactory.QBAccountEntityData.DeleteAccountEntity((long)recNum);
	}
	/// <summary>
	/// Calls Reload1099AccountData on QBAccountEntityData rather than on the 1099 account data used
	/// above.
	/// </summary>
	internal static unsafe void ReloadAccountData(QB1099ViewModel* e)
	{
		QB1099EntityFactory.QBAccountEntityData.Reload1099AccountData();
	}
	/// <summary>
	/// Retargets the view-model event handle in place, so wrappers sharing its value see the new
	/// event object.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ViewModelEventHandle* SetViewModelEvent(ViewModelEventHandle* e, QB1099ViewModelEvent t)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return e;
	}
	/// <summary>
	/// Frees and zeroes the event handle; a repeated call throws.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeViewModelEventHandle(ViewModelEventHandle* e)
	{
		IntPtr value = new IntPtr(*(long*)e);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)e = 0L;
	}
	/// <summary>
	/// Allocates an empty event handle; SetViewModelEvent must give it a target before the event is
	/// used through it.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ViewModelEventHandle* AllocViewModelEventHandle(ViewModelEventHandle* e)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)e = (long)value.ToPointer();
		return e;
	}
	/// <summary>
	/// Returns e and ignores A_0; ReturnWizardWindow below has the same body.
	/// </summary>
	internal static unsafe QB1099WizardWindow* PassThroughWizardWindow(QB1099WizardWindow* e, QB1099WizardWindow* A_0)
	{
		return e;
	}
	internal static unsafe QB1099WizardWindow* ReturnWizardWindow(QB1099WizardWindow* e, QB1099WizardWindow* A_0)
	{
		return e;
	}
	/// <summary>
	/// Forwards to the select-vendor data set's status restore; it takes no arguments and returns
	/// nothing.
	/// </summary>
	internal static void RestoreVendorStatus()
	{
		QB1099EntityFactory.QB1099SelectVendorEntityData.RestoreVendorEntity1099Status();
	}
	/// <summary>
	/// Stores the flag in the shared static dsf; IsRunning3 reads the same field.
	/// </summary>
	internal static void SetRunningFlag([MarshalAs(UnmanagedType.U1)] bool isRunning)
	{
		dsf = isRunning;
	}
	/// <summary>
	/// Returns the value last set by SetRunningFlag as a one-byte bool for native callers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsRunning3()
	{
		return dsf;
	}
}
